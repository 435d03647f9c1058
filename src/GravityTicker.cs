using UnityEngine;

public class GravityTicker : MonoBehaviour
{
	// Every X turns, change the gravity
	// The player gets a warning about the change with an hourglass icon that changes its number from 0 to 3 with each turn

	private GameObject gameController;				// The GameController object holds the LevelManager and CheckBlocks scripts
	private LevelManager levelManager;
	private CheckBlocks checkBlocks;
	
	public GameObject CounterChild;					// The child of the Gravity Ticker object displays the remaining turns
	private SpriteRenderer counterRenderer;			// The Sprite Renderer of the child object
	public Sprite[] CounterSprites;					// All possible sprites that can be displayed
	
	public int TurnsBetweenChange;					// How many turns before the gravity changes again?
	private int lastChange;							// On which turn did the last change happen?
	private int turnDifference;						// The difference between the current turn count and the last change
	private int turnsRemaining;						// How many turns are still needed before the gravity changes again

	void Start ()
	{
		gameController = GameObject.FindGameObjectWithTag("GameController");
		levelManager = gameController.GetComponent<LevelManager>();
		checkBlocks = gameController.GetComponent<CheckBlocks>();
		
		counterRenderer = CounterChild.GetComponent<SpriteRenderer>();
		
		turnsRemaining = TurnsBetweenChange;
		CheckChange();
	}
	
	void OnEnable()
	{
		EventManager.OnNewTurn += CheckChange;
	}

	void OnDisable()
	{
		EventManager.OnNewTurn -= CheckChange;
	}
	
	void CheckChange ()
	{
		// Counts the new turns until the change triggers, updates the sprites accordingly
		// When a change happens, gravity is changed, the counters are updated and a check for falling blocks follows
	
		turnDifference = levelManager.TurnCount - lastChange;
		// Counts from the last flip, e.g. TurnsBetweenChange 3 and flips at turns 3, 6, 9.
		if (turnDifference == TurnsBetweenChange){
			// Gravity is flipped before GravityCheck so blocks fall in the new direction.
			checkBlocks.ReversedGravity = !checkBlocks.ReversedGravity;
			lastChange = levelManager.TurnCount;
			turnsRemaining = TurnsBetweenChange - 1;
			checkBlocks.GravityCheck();
		}
		else
		{
			// Start also runs this, so the first call already leaves TurnsBetweenChange minus 1
			// before any turn; a turn that raises more than one new-turn event counts once.
			turnsRemaining = TurnsBetweenChange - turnDifference - 1;
		}
		// The sprite index is offset by one, so CounterSprites needs at least TurnsBetweenChange
		// plus 1 entries; turnsRemaining goes down to 0 before a change, so slot 0 stays unused.
		counterRenderer.sprite = CounterSprites[turnsRemaining + 1];
	}
}
