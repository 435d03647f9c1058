/*
 * Shows the English or German welcome text according to PlayerStats.Language, then deactivates and
 * destroys its own object on the first key press or touch.
 */
using UnityEngine;
using UnityEngine.UI;

public class WelcomeManager : MonoBehaviour {
	
	public GameObject WelcomeTextEn;
	public GameObject WelcomeTextDe;

	// Use this for initialization
	void Start () 
	{
		if(PlayerStats.Language == 0)
		{
			WelcomeTextEn.SetActive(true);
			WelcomeTextDe.SetActive(false);
		}
		else
		{
			WelcomeTextEn.SetActive(false);
			WelcomeTextDe.SetActive(true);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Input.anyKeyDown || Input.touchCount > 0)
		{
			gameObject.SetActive(false);
			Destroy(gameObject);	
		}	
	}
}
