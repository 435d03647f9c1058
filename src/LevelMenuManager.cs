using UnityEngine;
using UnityEngine.UI;

public class LevelMenuManager : MonoBehaviour
{
	// Manages the level selection menu
	// Used for unlocking worlds, viewing stars achieved per level and opening the credits screen
	
	private GameObject gameManager;									// The GameManager holds the PlayerStats script
	private PlayerStats playerStats;
	
	public GameObject ButtonPanel;									// Reference to the button panel, which will be moved when a world is changed
	private ButtonPanelControl buttonPanelControl;					// The ButtonPanel holds the ButtonPanelControl scripts which manages the movement
	
	public GameObject World2Locked;									// Reference to the locked panel covering World 2
	public GameObject World3Locked;									// Reference to the locked panel covering World 3
	public GameObject World4Locked;									// Reference to the locked panel covering World 4
	public GameObject World5Locked;									// Reference to the locked panel covering World 5
	
	public GameObject[] Buttons;									// References to all the level selection buttons
	private LevelButtonControl[] levelButtonControls;				// All the level buttons hold LevelButtonControl scripts nested in Level (1-20)
	
	public GameObject BackButton;									// The two buttons used to change the world
	public GameObject ForwardButton;
	private Button backButtonScript;								// These will be disabled when the first or last world is reached
	private Button forwardButtonScript;
	
	public GameObject LanguageButton;								// Reference to the language button, which can toggle between English and German
	private Image languageButtonImage;								// The image of the language button
	
	public Sprite EnglishFlag;										// The two language flag images, which will be swapped between when that language is active
	public Sprite GermanFlag;
	
	public GameObject WorldText;									// The world text header can either read "World X" in English or "Welt X" in German
	private Text worldText;											// The Text of the World Text header
	
	public GameObject StarsText;									// The text that displays how many stars the user has so far (total number of stars achieved in all worlds)
	private Text starsText;											// The Text of the Stars Text
	
	public Sprite[] StarSprites;									// The two star images, which will be swapped between when that user hasn't gotten the stars yet (which will be displayed as empty or full outline)
	
	public GameObject CreditsCanvas;								// The Credits Panel, which is already finished when the game starts. It is hidden and removed manually after a button press

	void Start ()
	{
		// Loads all important variables and does some checks (which are nested in CheckProgress):
		// On which world we should start from and what star icons to show according to the player's progress
		
		gameManager = GameObject.Find("GameManager");
		playerStats = gameManager.GetComponent<PlayerStats>();
		
		buttonPanelControl = ButtonPanel.GetComponent<ButtonPanelControl>();
		// Buttons and LevelStars are paired by index, so LevelStars needs at least Buttons.Length
		// entries.
		levelButtonControls = new LevelButtonControl [Buttons.Length];
		for (int i=0; i<Buttons.Length; i++){
			levelButtonControls[i] = Buttons[i].GetComponent<LevelButtonControl>();
		}
		
		backButtonScript = BackButton.GetComponent<Button>();
		forwardButtonScript = ForwardButton.GetComponent<Button>();
		
		languageButtonImage = LanguageButton.GetComponent<Image>();
		
		worldText = WorldText.GetComponent<Text>();
		starsText = StarsText.GetComponent<Text>();
		
		CheckProgress();
		// A move of 0 only applies the saved ActiveWorld to the panel, buttons and header.
		ChangeWorldPanel(0);
	}
	
	public void ChangeWorldPanel (int move)
	{
		// Moves the button panel according to which button was pressed and updates the world header in the active language
		// The Back/Forward buttons are turned off if reaching the world edges, so you cannot accidentaly press them and get an error
		// Finally, the new World setting is saved
	
		playerStats.ActiveWorld += move;
		buttonPanelControl.MovePanel(playerStats.ActiveWorld);		// Calls the Button Panel to move
		// A world outside 1 to 5 leaves both buttons as they were.
		switch (playerStats.ActiveWorld){
			case 1:													// Turn off the back button and color it in grey because the player is in World 1
				backButtonScript.interactable = false;
				forwardButtonScript.interactable = true;
				break;
			case 2:
				backButtonScript.interactable = true;
				forwardButtonScript.interactable = true;
				break;
			case 3:
				backButtonScript.interactable = true;
				forwardButtonScript.interactable = true;
				break;
			case 4:
				backButtonScript.interactable = true;
				forwardButtonScript.interactable = true;
				break;
			case 5:													// Turn off the forward button and color it in grey because the player is in World 5
				backButtonScript.interactable = true;
				forwardButtonScript.interactable = false;
				break;
		}
		
		if (PlayerStats.Language == 0){
			worldText.text = "World " + playerStats.ActiveWorld;												// English World Header
		}
		else
		{
			worldText.text = "Welt " + playerStats.ActiveWorld;													// German World Header
		}
		// Saved on every call, including the 0 move made at startup.
		playerStats.SaveGame();
	}
	
	public void CheckProgress ()
	{
		// Shows the stars the player has collected on each level button
		//
		// The total sum of the stars is calculated and saved into the starCounter variable, then displayed as text
		// If a certain amount of stars was achieved, worlds will be unlocked and the Locked Panel will not display over the buttons
		// e.g. 20 stars unlock world 2, 40 stars unlock world 3, 60 stars unlock world 4 and 80 stars unlock world 5 
		//
		// Finally, the correct flag is shown on the Language Button according to the language setting
	
		int starCounter = 0;															// a temporary variable used to count the stars the player has collected so far
		for (int i=0; i<Buttons.Length; i++){											// Start at the first level (World 1-1 which is the first button)
			// A zero or negative entry counts as unplayed and adds nothing to the total.
			if (playerStats.LevelStars[i] > 0){											// if something was saved into that level (e.g. stars more than zero) then...
				starCounter += playerStats.LevelStars[i];								// ... add the save stars of that level to the star counter
				if (playerStats.LevelStars[i] == 1){																// star sprite lookup, 1 of 3 stars is displayed
					levelButtonControls[i].StarOneImage.sprite = StarSprites[1];
					levelButtonControls[i].StarTwoImage.sprite = StarSprites[0];	// StarSprites[0] is an unset (outline) star
					levelButtonControls[i].StarThreeImage.sprite = StarSprites[0];	// StarSprites[1] is a set (filled) star
				}
				else if (playerStats.LevelStars[i] == 2){														// star sprite lookup, 2 of 3 stars are displayed
					levelButtonControls[i].StarOneImage.sprite = StarSprites[1];
					levelButtonControls[i].StarTwoImage.sprite = StarSprites[1];
					levelButtonControls[i].StarThreeImage.sprite = StarSprites[0];
				}
				else if (playerStats.LevelStars[i] >= 3){														// star sprite lookup, all 3 stars are filled
					levelButtonControls[i].StarOneImage.sprite = StarSprites[1];
					levelButtonControls[i].StarTwoImage.sprite = StarSprites[1];
					levelButtonControls[i].StarThreeImage.sprite = StarSprites[1];
				}
			}
			else{																	// if the player has not beaten this level, it has not collected any stars...
				levelButtonControls[i].StarOneImage.sprite = StarSprites[0];		// ... thus all three stars are shown unset
				levelButtonControls[i].StarTwoImage.sprite = StarSprites[0];
				levelButtonControls[i].StarThreeImage.sprite = StarSprites[0];
			}
		}

		starsText.text = starCounter.ToString();								// Updates the starsText to show the player how many stars he has collected so far
		// The checks are independent, so e.g. 65 stars unlocks worlds 2, 3 and 4; nothing relocks
		// here.
		if (starCounter >= 80){													// Unlocks worlds if the player has enough stars
			World5Locked.SetActive(false);
		}
		if (starCounter >= 60){
			World4Locked.SetActive(false);
		}
		if (starCounter >= 40){
			World3Locked.SetActive(false);
		}
		if (starCounter >= 20){
			World2Locked.SetActive(false);
		}
		
		if (PlayerStats.Language == 0){											// Shows the English flag when English is the active language
			languageButtonImage.sprite = EnglishFlag;
		}
		else{																	// Shows the German flag when German is the active language
			languageButtonImage.sprite = GermanFlag;
		}
	}
	
	public void ShowCredits ()
	{
		// Displays the prerendered credits canvas, which is activated after the user presses the credits button
		
		CreditsCanvas.SetActive(true);
	}
	
	public void ChangeLanguage ()
	{
		// Calls the ChangeLanguage function in the PlayerStats class
	
		playerStats.ChangeLanguage();	
		
		if (PlayerStats.Language == 0){											// Shows the English flag after the language was changed to English
			languageButtonImage.sprite = EnglishFlag;
		}
		else{																	// Shows the German flag after the language was changed to German
			languageButtonImage.sprite = GermanFlag;
		}
		ChangeWorldPanel(0);													// A move of 0 rewrites the world header in the new language
	}
	
	public void LoadLevel (int levelNumber)
	{
		// Loads the next level by reading out the number of the button it was attatched to
	
		Application.LoadLevel(levelNumber);
	}
}
