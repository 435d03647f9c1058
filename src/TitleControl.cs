/*
 * On any key press or touch, leaves the title: it loads scene 1, which other scripts load as level
 * select, when an earlier save exists, and scene 2 otherwise.
 */
using UnityEngine;

public class TitleControl : MonoBehaviour {

	private GameObject gameManager;
	private PlayerStats playerStats;

	// Use this for initialization
	void Start ()
	{
		gameManager = GameObject.Find ("GameManager");
		playerStats = gameManager.GetComponent<PlayerStats> ();
	}

	void Update () 
	{
		if(Input.anyKeyDown || Input.touchCount > 0)
		{
			if(playerStats.NotFirstPlay)
			{
				Application.LoadLevel (1);
			}
			else
			{
				Application.LoadLevel (2);
			}
		}
	}
}
