using UnityEngine;
using UnityEngine.UI;

public class FailedLevelManager : MonoBehaviour
{
	// Manages the fail screen, which shows after the timer runs out
	
	private GameObject gameManager;					// The GameManager holds the PlayerStats script
	private PlayerStats playerStats;
	
	public GameObject LevelFailed;					// The LevelFailed object that will display the Image
	private Image levelFailedImage;					// The LevelFailed image that will be displayed
	
	public Sprite LevelFailedEnglish;				// The LevelFailed image in English
	public Sprite LevelFailedGerman;				// The LevelFailed image in German
	
	private int myLevelNumber;						// The number of the current level
	
	private Vector3 goPosition;						// The position where the screen will move to
													// Currently it is just (4.0, 4.65, 0.0)

	void Start ()
	{
		gameManager = GameObject.Find("GameManager");
		playerStats = gameManager.GetComponent<PlayerStats>();
		
		// Inits the variables, locates the required objects etc.
	
		levelFailedImage = LevelFailed.GetComponent<Image>();
		// Assumes scene index 2 is the first level, so LevelTries and other per-level arrays are
		// indexed by scene index minus 2.
		myLevelNumber = Application.loadedLevel;
		goPosition = new Vector3(4f, 4.65f, 0f);
		
		// Shows the window in the right language
		
		if (PlayerStats.Language == 0){
			levelFailedImage.sprite = LevelFailedEnglish;
		}
		else
		{
			levelFailedImage.sprite = LevelFailedGerman;
		}
	}
	
	void Update ()
	{
		if (transform.position != goPosition){																		// Slowly moves the panel to its goal position
			transform.position = Vector3.MoveTowards(transform.position, goPosition, 0.5f);
			// Snaps to the goal once within 0.05 so the panel stops exactly on it instead of
			// creeping.
			if (Vector3.Distance(transform.position, goPosition) <= 0.05f){
				transform.position = goPosition;
			}
		}	
	}
	
	public void LoadLevelSelect ()
	{
		// Loads the level select screen
	
		Application.LoadLevel(1);
	}
	
	/// <summary>
	/// Tries are saved before the reload because the scene change drops this object and its state.
	/// </summary>
	public void RetryLevel ()
	{
		// Reloads the level and increments the tries counter by 1
		playerStats.LevelTries[myLevelNumber - 2]++;
		playerStats.SaveGame();
		Application.LoadLevel(myLevelNumber);
	}
}
