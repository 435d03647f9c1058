using UnityEngine;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour
{
	// Main object that keeps track of the level parameters
	// It keeps track of the move counter and holds important variables that other scripts need
	
	private GameObject uiCanvas;													// All in-game info is displayed on the UI canvas
	private UIManager uiManager;
	private GameObject turnCounter;
	private Text turnCounterText;
	private GameObject timeCounter;
	private Text timeCounterText;
	
	public int GridWidth;															// Level width
	public int GridHeight;															// Level height
	public bool WeightedBlocks;														// Does the "falling blocks move faster than other blocks" mechanic exist in this level?
	public bool GameFinished;														// If the game is finished, no more inputs are accepted
	public int MaxTurns2Stars;														// How many turns are allowed to get at least 2 stars
	public int MaxTurns3Stars;														// How many turns are allowed to get 3 stars
	
	private int turnCount;															// The current number of turns that have already gone by
	
	public int TurnCount															// The public TurnCount variable reads and writes to the private turnCount variable
	{
		get
		{
			return turnCount;
		}
		// The setter also refreshes the UI, so assign through TurnCount rather than turnCount.
		set
		{
			turnCount = value;
			uiManager.ChangeTurns (turnCount);
			// Fires only on the exact turn past each limit, e.g. MaxTurns3Stars 5 drops the third
			// star at turn 6; a jump past it skips the removal.
			if (value == (MaxTurns3Stars + 1)){										// Removes the 3rd star if the player can't complete the level with 3 stars
				uiManager.RemoveStars (3);
			}
			else if (value == (MaxTurns2Stars + 1)){								// Removes the 2nd star if the player can't complete the level with 2 stars
				uiManager.RemoveStars (2);
			}
		}
	}
	
	/// <summary>
	/// uiManager is found in Start, so setting TurnCount before then would throw.
	/// </summary>
	void Start ()
	{
		uiCanvas = GameObject.FindGameObjectWithTag ("UI");
		uiManager = uiCanvas.GetComponent<UIManager>();
	}
}
