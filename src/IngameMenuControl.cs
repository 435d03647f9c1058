using UnityEngine;
using UnityEngine.UI;

public class IngameMenuControl : MonoBehaviour
{
	// Controls the Menu that appears when the pause button is pressed

	private GameObject gameManager;					// The GameManager holds the PlayerStats script
	private PlayerStats playerStats;
	
	public GameObject SoundButton;					// A reference to the sound toggle button
	private Image SoundButtonImage;					// The Image component of the sound toggle button
	
	public Sprite SoundOnButton;					// The SoundButton image to show when the sound is on
	public Sprite SoundOffButton;					// The SoundButton image to show when the sound is off
	
	private GameObject backgroundCanvas;			// The UI canvas in the background
	private UIManager uiManager;					// The UIManager script of the backgroundCanvas
	
	private Vector3 goPosition;						// The position that the panel should move to
	private bool exit;								// remove the panel? (only after it has moved to the goPosition)

	void Start ()
	{
		// Inits the Panel, locates the required objects and sets the right sprite for the sound button
	
		gameManager = GameObject.Find("GameManager");
		playerStats = gameManager.GetComponent<PlayerStats>();
		
		SoundButtonImage = SoundButton.GetComponent<Image>();
		
		backgroundCanvas = GameObject.FindGameObjectWithTag("UI");
		uiManager = backgroundCanvas.GetComponent<UIManager>();

		goPosition = new Vector3(4f, 4.65f, 0f);
		
		if (playerStats.SoundOff){
			SoundButtonImage.sprite = SoundOffButton;
		}
		else
		{
			SoundButtonImage.sprite = SoundOnButton;
		}
	}
	
	void Update ()
	{
		if (transform.position != goPosition){																		// Slowly moves the panel onto the screen
			transform.position = Vector3.MoveTowards(transform.position, goPosition, 0.5f);					
			// Snaps once within 0.05 so the exact-position check above stops firing.
			if (Vector3.Distance(transform.position, goPosition) <= 0.05f){											// Prevents slipping past the goal
				transform.position = goPosition;
				// The game is frozen only after the panel has arrived, so Update keeps running
				// while it slides in with timeScale still 1.
				Time.timeScale = 0f;
				// On exit, time resumes and the pause flag clears before the panel is destroyed,
				// otherwise the game would stay frozen.
				if (exit){																								// if exit: remove window, continue game
					Time.timeScale = 1f;
					uiManager.PauseActive = false;
					this.gameObject.SetActive(false);
					Destroy(this.gameObject);
				}
			}
		}
	}
	
	public void ToggleSound ()
	{
		// Toggles the sound and switches the Sound Button's sprite accordingly
	
		if (playerStats.SoundOff){
			// The global listener volume mutes every audio source, not only this scene's.
			AudioListener.volume = 1f;
			playerStats.SoundOff = false;
			SoundButtonImage.sprite = SoundOnButton;
		}
		else
		{
			AudioListener.volume = 0f;
			playerStats.SoundOff = true;
			SoundButtonImage.sprite = SoundOffButton;
		}
		playerStats.SaveGame();
	}
	
	public void LoadLevelSelect ()
	{
		// Loads the levelSelect scene
	
		Time.timeScale = 1f;
		Application.LoadLevel(1);
	}
	
	public void DeactivateMenu ()
	{
		// Removes the in-game menu panel from the screen
	
		exit = true;
		// A goal above the screen makes Update slide the panel out and then run the exit branch.
		goPosition = new Vector3(4f, 13f, 0f);
	}
}
