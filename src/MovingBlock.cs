using UnityEngine;
using System.Collections;

public class MovingBlock : MonoBehaviour
{
	// MovingBlock is the elevator object that can carry the blocks stacked on top of it up and down
	// Whenever it reaches a new position, it checks all blocks for matching neighbours and destroys them

	public LayerMask Blocks;															// The physics layer the blocks are placed on
	
	private GameObject gameController;													// The GameController holds the LevelManager and CheckBlocks scripts
	private LevelManager levelManager;
	private CheckBlocks checkBlocks;
	
	private SpriteRenderer spriteRenderer;												// The Sprite Renderer shows which sprite is currently active
	public Sprite UpSprite;																// The sprite shown when the button moves up
	public Sprite DownSprite;															// The sprite shown when the button moves down
	public Sprite PauseSprite;															// The sprite shown when the button is stationary
	
	private int direction;																// 0 = paused, 1 = up, 2 = down
	private Vector3 goPosition;															// Holds the Vector3 of the target position as defined by 'direction'
	private bool waitFinished;															// needed to sync the Coroutine with the actual position (so there are no shifts while waitings)
	private bool skipNextTurn;															// If blocks were destroyed after a movement, the next turn does not move the elevator,
																						// so the falling blocks are not bounced into the air by the next movement

	void Start ()
	{
		gameController = GameObject.FindGameObjectWithTag("GameController");
		levelManager = gameController.GetComponent<LevelManager>();
		checkBlocks = gameController.GetComponent<CheckBlocks>();
		
		spriteRenderer = GetComponent<SpriteRenderer>();
		
		goPosition = transform.position;
		// Starts moving up; ChangeDirection can later pause it.
		direction = 1;					// move up first (north)
	}
	
	/// <summary>
	/// Subscribed in OnEnable; the short Wait in CallWait is what puts the move after the blocks'
	/// own moves.
	/// </summary>
	void OnEnable()										// This needs to be synced with the other blocks, so it is triggered after they've moved, not before!
	{
		EventManager.OnNewTurn += CallWait;
	}

	void OnDisable()
	{
		EventManager.OnNewTurn -= CallWait;
	}
	
	void Update ()										// This is managing the movement itself. After the wait has finished, the next movement is calculated,
														// and Update moves the block a small piece every frame until it reaches the target position
	{
		// The flag hands the move from the coroutine to Update so it starts on a frame boundary.
		if (waitFinished){
			waitFinished = false;
			CallMovement();
		}
		// Only y is compared, since the elevator moves only vertically.
		if (transform.position.y != goPosition.y){
			transform.position = Vector3.MoveTowards(transform.position, goPosition, 0.25f);					
			if (Vector3.Distance(transform.position, goPosition) <= 0.125f){
				transform.position = goPosition;
				// Exact comparisons work because the position was just snapped to goPosition; 8
				// and 0 are the fixed top and bottom rows.
				if (transform.position.y == 8f){										// Change direction when reaching the highest position
					direction = 2;
					spriteRenderer.sprite = DownSprite;
				}
				else if (transform.position.y == 0f){									// Change direction when reaching the lowest position
					direction = 1;
					spriteRenderer.sprite = UpSprite;
				}
				// Matches are checked on each arrival, so they cannot clear mid-move.
				DestroyBlocks();
			}
		}
	}
	
	void DestroyBlocks()																// This checks every block for a block of the same type to its right or above it, and if so, marks both for destruction
	{
		bool destroyed = false;
		// Every block is scanned, not only the stack, since any neighbour may have come into line.
		GameObject[] allBlocks = GameObject.FindGameObjectsWithTag("Block");		// thus we need to look for all GameObjects tagged "Block" and afterwards check if there are any of matching type
		foreach (GameObject block in allBlocks){
			int blockType = block.GetComponent<BlockControl>().BlockType;
			RaycastHit checkForBlock;
			// The first probe is one unit to the right; the ray is cast from z -5 along +z through
			// the block layer.
			Vector3 checkSpot = new Vector3 (block.transform.position.x + 1f, block.transform.position.y, -5f);
			if (Physics.Raycast(checkSpot, Vector3.forward, out checkForBlock, 10f, Blocks)){
				if (checkForBlock.collider.gameObject.tag == "Block"){
					GameObject detectedBlock = checkForBlock.collider.gameObject;
					int detectedBlockType = detectedBlock.GetComponent<BlockControl>().BlockType;
					// Only right and upper neighbours are checked; each pair is still found once
					// from its left or lower block.
					if (blockType == detectedBlockType){
						block.GetComponent<BlockControl>().MarkedForDestruction = true;
						detectedBlock.GetComponent<BlockControl>().MarkedForDestruction = true;
						destroyed = true;
					}
				}
			}
			// The second probe is one unit above the block.
			checkSpot = new Vector3 (block.transform.position.x, block.transform.position.y + 1f, -5f);
			if (Physics.Raycast(checkSpot, Vector3.forward, out checkForBlock, 10f, Blocks)){
				if (checkForBlock.collider.gameObject.tag == "Block"){
					GameObject detectedBlock = checkForBlock.collider.gameObject;
					int detectedBlockType = detectedBlock.GetComponent<BlockControl>().BlockType;
					if (blockType == detectedBlockType){
						block.GetComponent<BlockControl>().MarkedForDestruction = true;
						detectedBlock.GetComponent<BlockControl>().MarkedForDestruction = true;
						destroyed = true;
					}
				}
			}
		}
		if (destroyed){
			// The next turn's move is skipped so blocks falling after the clear are not pushed up
			// by the elevator.
			skipNextTurn = true;
			// Destruction is raised before GravityCheck so the marked blocks are gone before
			// falling is worked out.
			EventManager.DestructionEvent();
			checkBlocks.GravityCheck();
		}
	}
	
	void CallWait ()											// needed because block movement and block destruction need to happen in sync - not doing this can lead to glitches where a block
	{															// gets destroyed in the exact same frame it started falling
		// A skip lasts one turn only, then is cleared.
		if (!skipNextTurn){
			StartCoroutine (Wait(0.125f));
		}
		else
		{
			skipNextTurn = false;
		}
	}
	
	public void ChangeDirection ()
	{
		// Changes the direction of the block to the next direction in the list (0 = paused -> 1 = up -> 2 = down -> 0 = paused...)
		// Direction 1 and 2 are automatcally in effect when the block is at the lowest/highest possible position, so it is skipped in that case
	
		if (direction == 0){
			// At the top there is no move up, so pause goes straight to down.
			if (transform.position.y != 8f){
				direction = 1;
				spriteRenderer.sprite = UpSprite;
			}
			else
			{
				direction = 2;
				spriteRenderer.sprite = DownSprite;
			}
		}
		else if (direction == 1){
			// At the bottom there is no move down, so up goes straight to pause.
			if (transform.position.y != 0f){
				direction = 2;
				spriteRenderer.sprite = DownSprite;
			}
			else
			{
				direction = 0;
				spriteRenderer.sprite = PauseSprite;
			}
		}
		else if (direction == 2){
			direction = 0;
			spriteRenderer.sprite = PauseSprite;
		}
	}
	
	void CallMovement ()														// Called from Update after the wait following a new turn
	{
		// if direction equals DOWN (2): if the spot below is free, all blocks stacked above move down with the elevator,
		// otherwise the direction changes to UP
		// if direction equals UP (1): if there is a free slot above the stack, all blocks stacked above move up with the elevator,
		// otherwise the direction changes to DOWN
		
		if (direction == 2){
			// Moves down only above the bottom row and if the cell below holds nothing on the block layer.
			Vector3 checkSpot = new Vector3 (transform.position.x, transform.position.y - 1, -5f);
			if (transform.position.y > 0 && !Physics.Raycast(checkSpot, Vector3.forward, 5f, Blocks)){
				// Walks up the stack and moves each Block down, stopping at the first empty cell
				// or non-Block hit.
				for (int i=(int)(transform.position.y + 1f); i< levelManager.GridHeight; i++){
					checkSpot = new Vector3 (transform.position.x, i, -5f);
					RaycastHit checkForBlock;
					if (Physics.Raycast(checkSpot, Vector3.forward, out checkForBlock, 5f, Blocks)){
						if (checkForBlock.collider.gameObject.tag == "Block"){
							checkForBlock.collider.gameObject.GetComponent<BlockControl>().OnElevator = true;
							checkForBlock.collider.gameObject.GetComponent<BlockControl>().GoPosition += Vector3.down;
						}
						else
						{
							// Setting i to GridHeight ends the loop.
							i = levelManager.GridHeight;

						}
					}
					else
					{
						i = levelManager.GridHeight;
					}
				}
				goPosition += Vector3.down;
			}
			else{
				direction = 1;
				spriteRenderer.sprite = UpSprite;
			}
		}
		else if (direction == 1){
			bool freeSlot = false;
			// Any empty cell above the elevator before a non-Block counts as room, even if it sits
			// above a gap.
			for (int i=(int)(transform.position.y + 1f); i< levelManager.GridHeight; i++){
				RaycastHit checkForBlock;
				Vector3 checkSpot = new Vector3 (transform.position.x, i, -5f);
				if (!Physics.Raycast(checkSpot, Vector3.forward, out checkForBlock, 5f, Blocks)){
					freeSlot = true;
				}
				else if (checkForBlock.collider.gameObject.tag != "Block"){
					i = levelManager.GridHeight;
				}
			}
			if (freeSlot){
				// Same stack walk as going down, but moving each block up one cell.
				for (int i=(int)(transform.position.y + 1f); i< levelManager.GridHeight; i++){
					RaycastHit checkForBlock;
					Vector3 checkSpot = new Vector3 (transform.position.x, i, -5f);
					if (Physics.Raycast(checkSpot, Vector3.forward, out checkForBlock, 5f, Blocks)){
						if (checkForBlock.collider.gameObject.tag == "Block"){
							checkForBlock.collider.gameObject.GetComponent<BlockControl>().OnElevator = true;
							checkForBlock.collider.gameObject.GetComponent<BlockControl>().GoPosition += Vector3.up;
						}
						else
						{
							i = levelManager.GridHeight;
						}
					}
					else
					{
						i = levelManager.GridHeight;
					}
				}
				// The elevator goes up with the blocks; it carries nothing if the cell right above
				// is empty.
				goPosition += Vector3.up;
			}
			else{
				direction = 2;
				spriteRenderer.sprite = DownSprite;
				CallMovement ();
			}
		}
	}
	
	IEnumerator Wait (float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		waitFinished = true;
	}
}
