using UnityEngine;

/* Just a script that disables the object as soon as any input is triggered. */
public class CreditsControl : MonoBehaviour
{
	// Update is called once per frame
	void Update ()
    {
        // Any key press or touch closes the credits.
        if (Input.anyKeyDown || Input.touchCount > 0)
        {
            gameObject.SetActive(false);
        }
    }
}
