/*
 * Drives the level-complete panel that UIManager spawns above the view. Awake caches the star
 * images, score text and title image, hides the next-level button on every tenth level, and picks
 * the title sprite by language. Update slides the panel 0.5 units per frame toward (4, 4.65, 0)
 * and snaps it there once within 0.05. SetResults fills the score line and blanks the stars that
 * were not earned.
 */
using UnityEngine;
using UnityEngine.UI;

public class PostLevelManager : MonoBehaviour {

	public GameObject SecondStar;
	public GameObject ThirdStar;
	public GameObject ScoreText;
	public GameObject LevelComplete;
	
	private Image secondStar;
	private Image thirdStar;
	private Text scoreText;
	private Image levelCompleteImage;
	
	public Sprite EmptyStar;
	public Sprite LevelCompleteEnglish;
	public Sprite LevelCompleteGerman;
	
	public GameObject NextLevelButton;
	
	private int myLevelNumber;
	private Vector3 goPosition;
	
	// Use this for initialization
	void Awake () 
	{
		ScoreText = GameObject.Find ("Score Text");
		thirdStar = ThirdStar.GetComponent<Image> ();
		secondStar = SecondStar.GetComponent<Image> ();
		scoreText = ScoreText.GetComponent<Text> ();
		levelCompleteImage = LevelComplete.GetComponent<Image> ();
		
		myLevelNumber = Application.loadedLevel;
		goPosition = new Vector3(4,4.65f,0);
		
		// The level number is the scene index minus 1, so scene 11 (level 10) gives 10 % 10 == 0
		// and hides the button.
		if((myLevelNumber - 1) % 10 == 0)
		{
			NextLevelButton.SetActive(false);
		}

		if(PlayerStats.Language == 0)
		{
			levelCompleteImage.sprite = LevelCompleteEnglish;
		}
		else
		{
			levelCompleteImage.sprite = LevelCompleteGerman;
		}
	}

	// Update is called once per frame
	void Update ()
	{
		if(transform.position != goPosition)
		{
			transform.position = Vector3.MoveTowards(transform.position, goPosition, 0.5f);
			
			if(Vector3.Distance(transform.position, goPosition) <= 0.05)
			{
				transform.position = goPosition;
			}
		}
	}
	
	public void SetResults(int turns, int tries, int stars)
	{
		if(PlayerStats.Language == 0)
		{
			scoreText.text = "TURNS: " + turns + "        TRIES: " + tries;
		}
		else
		{
			scoreText.text = "ZÜGE: " + turns + "     VERSUCHE: " + tries;
		}
		
		// Stars are only ever emptied here: 2 blanks the third star, 1 blanks the second and
		// third, and 3 leaves both.
		if(stars < 3)
		{
			thirdStar.sprite = EmptyStar;
		}
		
		if(stars < 2)
		{
			secondStar.sprite = EmptyStar;
		}
	}
	
	public void LoadLevelSelect()
	{
		Application.LoadLevel (1);
	}
	
	public void RetryLevel()
	{
		Application.LoadLevel (myLevelNumber);
	}
	
	public void NextLevel()
	{
		Application.LoadLevel (myLevelNumber + 1);
	}
}
