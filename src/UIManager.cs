/*
 * Runs the in-level HUD and undo. Start caches components, shows this scene's tutorial text, the
 * language labels, the level number and the star thresholds, then takes a first board snapshot.
 * Each OnNewTurn event moves the current 11 by 9 snapshot of block types and weights into the
 * last-turn arrays and rescans the board, and LoadBlocksImage rebuilds the board from the
 * last-turn arrays. RemoveStars lowers the star score that CallPostLevel saves, and each overlay
 * method spawns its canvas only once, guarded by a flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour {

	private GameObject gameManager;
	private PlayerStats playerStats;
	private GameObject gameController;
	private LevelManager levelManager;
	private CheckBlocks checkBlocks;

	public GameObject IngameMenuCanvas;
	public GameObject PostLevelCanvas;
	public GameObject FailedLevelCanvas;

	public bool PauseActive;
	public bool PostLevelActive;
	public bool FailedLevelActive;
	
	public GameObject TutorialText;
	private Text tutorialText;

	public GameObject LevelCounter;
	private Text levelCounterText;

	public GameObject TurnText;
	private Text turnText;

	public GameObject TurnCounter;
	private Text turnCounterText;

	public GameObject GoalText;
	private Text goalText;

	public GameObject[] Star3Objects;
	private Image[] star3Images;
	public GameObject[] Star2Objects;
	private Image[] star2Images;

	public GameObject Star3Text;
	private Text star3Text;
	public GameObject Star2Text;
	private Text star2Text;

	private int stars;

	private int myLevelNumber;

	public LayerMask Blocks;

	public GameObject[] BlockPrefabs;

	public GameObject UndoButton;
	private Button undoButton;

	/// <summary>
	/// Indexed [x, y] with x 0..10 and y 0..8, matching the world cell at (x, y); 0 marks a cell
	/// without a Block.
	/// </summary>
	private int[,] thisTurnsImage = new int[11,9];
	private int[,] thisTurnsWeightImage = new int[11,9];
	/// <summary>
	/// Snapshot of the previous turn; undo rebuilds the board from these two arrays.
	/// </summary>
	private int[,] lastTurnsImage = new int[11,9];
	private int[,] lastTurnsWeightImage = new int[11,9];

	// Use this for initialization
	void Start () 
	{
		gameManager = GameObject.Find ("GameManager");
		playerStats = gameManager.GetComponent<PlayerStats> ();

		gameController = GameObject.FindGameObjectWithTag ("GameController");
		levelManager = gameController.GetComponent<LevelManager> ();
		checkBlocks = gameController.GetComponent<CheckBlocks>();

		tutorialText = TutorialText.GetComponent<Text> ();

		levelCounterText = LevelCounter.GetComponent<Text> ();

		turnText = TurnText.GetComponent<Text> ();
		turnCounterText = TurnCounter.GetComponent<Text> ();

		goalText = GoalText.GetComponent<Text> ();
		star3Text = Star3Text.GetComponent<Text> ();
		star2Text = Star2Text.GetComponent<Text> ();

		undoButton = UndoButton.GetComponent<Button> ();

		myLevelNumber = Application.loadedLevel;

		stars = 3;

		star3Images = new Image[3];
		star2Images = new Image[2];

		for(int i = 0; i < star3Images.Length; ++i)
		{
			star3Images[i] = Star3Objects[i].GetComponent<Image>();
		}

		for(int i = 0; i < star2Images.Length; ++i)
		{
			star2Images[i] = Star2Objects[i].GetComponent<Image>();
		}

		// Tutorial texts are indexed by scene number; a non-empty entry is shown, otherwise the
		// text object is hidden.
		if(LanguageManager.TutorialTexts[myLevelNumber] != string.Empty)
		{
			tutorialText.text = LanguageManager.TutorialTexts[myLevelNumber];
		}
		else
		{
			TutorialText.SetActive(false);
		}

		if(PlayerStats.Language == 0)
		{
			turnText.text = "TURNS";
			goalText.text = "GOAL";
		}
		else
		{
			turnText.text = "ZÜGE";
			goalText.text = "ZIEL";
		}

		// Scene 2 is shown as Level 1.
		levelCounterText.text = "Level " + (myLevelNumber - 1);

		star3Text.text = levelManager.MaxTurns3Stars.ToString ();
		star2Text.text = levelManager.MaxTurns2Stars.ToString ();

		SaveBlocksImage ();
	}

	//Event Stuff
	private void OnEnable()
	{
		EventManager.OnNewTurn += SaveBlocksImage;
	}
	
	private void OnDisable()
	{
		EventManager.OnNewTurn -= SaveBlocksImage;
	}

	public void ChangeTurns(int turnCount)
	{
		turnCounterText.text = turnCount.ToString ();

		// Only a count of exactly 2 enables undo, and this method never disables it.
		if(turnCount == 2)
		{
			undoButton.interactable = true;
		}
	}

	public void RemoveStars(int number)
	{
		// Argument 2 drops the score to 1 and dims the two-star icons, 3 drops it to 2 and dims
		// the three-star icons, and any other value does nothing.
		switch(number)
		{
		case 2:
			stars = 1;
			for(int i = 0; i < star2Images.Length; ++i)
			{
				Color color = star2Images[i].color;

				color.a = 0.2f;
				star2Images[i].color = color;
			}
			break;
		case 3:
			stars = 2;
			for(int i = 0; i < star3Images.Length; ++i)
			{
				Color color = star3Images[i].color;

				color.a = 0.2f;
				star3Images[i].color = color;
			}
			break;
		}


	}

	public void CallPostLevel()
	{
		if(!PostLevelActive)
		{
			PostLevelActive = true;
			levelManager.GameFinished = true;
 			// Stars and tries are stored at scene number minus 2, so the first level scene is 2; a
 			// replay keeps the best stars.
 			if(stars > playerStats.LevelStars[myLevelNumber - 2])
 			{
 				playerStats.LevelStars[myLevelNumber - 2] = stars;
 			}
 			playerStats.SaveGame();
 			// The canvas is spawned at y 13, and PostLevelManager then slides it down to y 4.65.
 			GameObject postLevelCanvas =  Instantiate(PostLevelCanvas, new Vector3 (4f, 13f, 0f), Quaternion.identity) as GameObject;
 			postLevelCanvas.GetComponent<PostLevelManager>().SetResults(levelManager.TurnCount, playerStats.LevelTries[myLevelNumber - 2], stars);
		}
	}

	public void CallFailedLevel()
	{
		if(!FailedLevelActive)
		{
			FailedLevelActive = true;
			levelManager.GameFinished = true;
			Instantiate(FailedLevelCanvas, new Vector3 (4f, 13f, 0f), Quaternion.identity);
		}
	}

	public void OpenIngameMenu()
	{
		if(!PauseActive)
		{
			PauseActive = true;
			Instantiate(IngameMenuCanvas, new Vector3 (4f, 13f, 0f), Quaternion.identity);
		}
	}

	public void LoadLevelSelect()
	{
		Application.LoadLevel (1);
	}

	public void RetryLevel()
	{
		// A retry adds one try for this level, which is saved before the scene reloads.
		playerStats.LevelTries [myLevelNumber - 2]++;
		playerStats.SaveGame ();
		Application.LoadLevel (myLevelNumber);
	}

	public void SaveBlocksImage()
	{
		// The current snapshot is shifted into the last-turn arrays first, so the rescan below
		// does not lose it.
		for(int x = 0; x < 11; ++x)
		{
			for(int y = 0; y < 9; ++y)
			{
				lastTurnsImage[x,y] = thisTurnsImage[x, y];
				lastTurnsWeightImage[x,y] = thisTurnsWeightImage[x, y];
			}
		}

		for(int x = 0; x < 11; ++x)
		{
			for(int y = 0; y < 9; ++y)
			{
				RaycastHit hit;
				// Each cell is probed by a 10-unit ray along +z from z -5; a hit on anything other
				// than a Block, or no hit, records 0.
				Vector3 rayOrigin = new Vector3 (x, y, -5);
				
				if (Physics.Raycast (rayOrigin, Vector3.forward, out hit, 10.0f, Blocks))
				{
					if(hit.collider.gameObject.tag == "Block")
					{
						thisTurnsImage[x,y] = hit.collider.gameObject.GetComponent<BlockControl>().BlockType;
						thisTurnsWeightImage[x,y] = hit.collider.gameObject.GetComponent<BlockControl>().BlockWeight;
					}
					else
					{
						thisTurnsImage[x,y] = 0;
						thisTurnsWeightImage[x,y] = 0;
					}
				}
				else
				{
					thisTurnsImage[x,y] = 0;
					thisTurnsWeightImage[x,y] = 0;
				}
			}
		}
	}

	public void LoadBlocksImage()
	{
		int blocks = 0;

		// Every Block found at a cell is destroyed before the rebuild; Unity removes them at the
		// end of the frame.
		for(int x = 0; x < 11; ++x)
		{
			for(int y = 0; y < 9; ++y)
			{
				RaycastHit hit;
				Vector3 rayOrigin = new Vector3 (x, y, -5);
			
				if (Physics.Raycast (rayOrigin, Vector3.forward, out hit, 10.0f, Blocks))
				{
					if(hit.collider.gameObject.tag == "Block")
					{
						Destroy(hit.collider.gameObject);
					}
				}
			}
		}

		for(int x = 0; x < 11; ++x)
		{
			for(int y = 0; y < 9; ++y)
			{
				// Prefab index is type - 100 plus 7 per weight unit, e.g. type 103 with weight 2
				// gives 3 + 14 = 17; an empty cell gives -100 and spawns nothing.
				int blockImageType = lastTurnsImage[x, y] - 100;
				int blockImageWeight = lastTurnsWeightImage[x, y];
				// The current snapshot becomes the restored board, so the next OnNewTurn moves it
				// into the last-turn slot.
				thisTurnsImage[x, y] = lastTurnsImage[x, y];
				thisTurnsWeightImage[x, y] = lastTurnsWeightImage[x, y];

				if(blockImageWeight > 0)
				{
					blockImageType = blockImageType + (blockImageWeight * 7);
				}
				
				if(blockImageType >= 0)
				{
					Instantiate(BlockPrefabs[blockImageType], new Vector3 (x, y, 0), Quaternion.identity);
					blocks = blocks + 1;
				}
			}
		}

		// CheckBlocks is told how many blocks the rebuild spawned.
		checkBlocks.TotalBlocks = blocks;
	}
}
