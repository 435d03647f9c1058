using UnityEngine;

/* The script controls the movement between panels for slide menu. */
public class ButtonPanelControl : MonoBehaviour
{
    private GameObject gameManager;
    private PlayerStats playerStats;
    private Vector3 goPosition;

    // Use this for initialization
    void Start()
    {
        gameManager = GameObject.Find("GameManager");
        playerStats = gameManager.GetComponent<PlayerStats>(); 

        MovePanel(playerStats.ActiveWorld);
        transform.localPosition = goPosition;
    }

    // Update is called once per frame
    void Update()
    {
        // This compares with world position while the motion uses localPosition, so the two may
        // differ when parented.
        if (goPosition != transform.position)
        {
            transform.localPosition =
                Vector3.MoveTowards(transform.localPosition, goPosition, 128);
        }
    }

    public void MovePanel(int world)
    {
        /* Sets the new position for the panel based on the world number. */
        goPosition = new Vector3(2048 * -(world - 1), 0, 0);
    }
}
