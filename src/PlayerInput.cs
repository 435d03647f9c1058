/*
 * Lets the player drag a block one grid cell left or right, but only while PlayerTurn is true. A
 * press raycasts from the screen point against the Blocks layer: a Block hit becomes ActiveBlock,
 * with its start positions saved and its neighbour cells probed, while an Elevator hit reverses
 * that MovingBlock. While held, the block previews one cell per 50 pixels of horizontal drag,
 * capped at one cell. On release, 50 pixels toward an allowed side ends the turn, counts it on
 * LevelManager and hands the move to BlockControl; otherwise the block goes back. Touch and mouse
 * each run their own copy of these steps.
 */
using UnityEngine;

public class PlayerInput : MonoBehaviour {

	/// <summary>
	/// Layer mask for every raycast here, both for picking a block and for probing the cells beside
	/// it.
	/// </summary>
	public LayerMask Blocks;

	private LevelManager levelManager;
	public GameObject ActiveBlock;
	/// <summary>
	/// World position of ActiveBlock at the press; preview and committed moves are offsets from it,
	/// and a cancelled drag restores it.
	/// </summary>
	private Vector3 originalPosition;
	public bool PlayerTurn;
	public bool CrushingCalled;
	/// <summary>
	/// Set at press time from the grid edge and the neighbour probe; a drag toward a side whose
	/// flag is false neither previews nor commits.
	/// </summary>
	private bool canMoveLeft;
	private bool canMoveRight;

	/// <summary>
	/// Screen position of the press, in pixels; drag distance is measured from its x.
	/// </summary>
	private Vector2 startPosition;
	private Vector2 endPosition;

	// Use this for initialization
	void Start () 
	{
		levelManager = GetComponent<LevelManager> ();
		PlayerTurn = true;
	}
	
	// Update is called once per frame
	void Update () 
	{
		//Checking if there are 2 finger taps. Better resolution on mobile, that's why it's here.
		if(PlayerTurn)
		{
			// A press here registers only while more than one touch is down, and it reads touch 0.
			if(Input.touchCount > 1)
			{
				if(Input.GetTouch(0).phase == TouchPhase.Began)
				{
					Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch (0).position);
					RaycastHit hit;
					
					if (Physics.Raycast (ray, out hit, 50.0f, Blocks)) {
						
						if (hit.collider.gameObject.tag == "Block") {
							startPosition = Input.GetTouch (0).position;
							ActiveBlock = hit.collider.gameObject;
							originalPosition = ActiveBlock.transform.position;
							
							// A right move needs a column to the right: with GridWidth 11, x 9
							// still qualifies but x 10 does not.
							if (originalPosition.x < (levelManager.GridWidth - 1)) {
								// Starts one cell right and one unit nearer the camera (z minus
								// 1), then casts 5 units along +z, so any Blocks-layer collider in
								// that cell blocks the move.
								Vector3 checkForward = originalPosition + Vector3.right - Vector3.forward;
								if (!Physics.Raycast (checkForward, Vector3.forward, 5.0f, Blocks)) {
									canMoveRight = true;
								} else {
									canMoveRight = false;
								}
							} else {
								canMoveRight = false;
							}
							
							// Column 0 is the left edge, so only x above 0 gets the left-side
							// probe.
							if (originalPosition.x > 0) {
								Vector3 checkForward = originalPosition + Vector3.left - Vector3.forward;
								if (!Physics.Raycast (checkForward, Vector3.forward, 5.0f, Blocks)) {
									canMoveLeft = true;
								} else {
									canMoveLeft = false;
								}
							} else {
								canMoveLeft = false;
							}
						}
						else if(hit.collider.gameObject.tag == "Elevator")
						{
							// Elevators are not dragged; a press only tells their MovingBlock to
							// change direction.
							hit.collider.gameObject.GetComponent<MovingBlock>().ChangeDirection ();
						}
					}
				}
			}
	
			//Checking if there is a mouse click. For editor only.
			if(Input.GetKeyDown(KeyCode.Mouse0))
			{
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
				
				if (Physics.Raycast (ray, out hit, 50.0f, Blocks)) {
					
					if (hit.collider.gameObject.tag == "Block") {
						startPosition = Input.mousePosition;
						ActiveBlock = hit.collider.gameObject;
						originalPosition = ActiveBlock.transform.position;
						
						if (originalPosition.x < (levelManager.GridWidth - 1)) {
							Vector3 checkForward = originalPosition + Vector3.right - Vector3.forward;
							if (!Physics.Raycast (checkForward, Vector3.forward, 5.0f, Blocks)) {
								canMoveRight = true;
							} else {
								canMoveRight = false;
							}
						} else {
							canMoveRight = false;
						}
						
						if (originalPosition.x > 0) {
							Vector3 checkForward = originalPosition + Vector3.left - Vector3.forward;
							if (!Physics.Raycast (checkForward, Vector3.forward, 5.0f, Blocks)) {
								canMoveLeft = true;
							} else {
								canMoveLeft = false;
							}
						} else {
							canMoveLeft = false;
						}
					}
					else if(hit.collider.gameObject.tag == "Elevator")
					{
						hit.collider.gameObject.GetComponent<MovingBlock>().ChangeDirection ();
					}
				}
			}
			
			//Moving the block with the touch getting the x of the position and calculating the difference. Also setting boundaries.
			if(Input.touchCount > 0)
			{
				if(Input.GetTouch(0).phase == TouchPhase.Moved)
				{
					if(ActiveBlock != null)
					{
						Vector3 movingTouch = Input.GetTouch(0).position;
						float xDif = movingTouch.x - startPosition.x;
						
						if(xDif > 0)
						{
							if(canMoveRight)
							{
								// The preview moves a fraction of a cell: 25 pixels right gives
								// 0.5 cells, and 50 or more is clamped to exactly one.
								Vector3 blockShift = Vector3.right * (xDif/50);
								
								if(xDif >= 50)
								{
									blockShift = Vector3.right;
								}
								
								ActiveBlock.transform.position = originalPosition + blockShift;
							}
						}
						else if(xDif < 0)
						{
							if(canMoveLeft)
							{
								// xDif is negative here, so multiplying Vector3.right moves left:
								// -25 pixels gives -0.5 cells, clamped to one cell at -50.
								Vector3 blockShift = Vector3.right * (xDif/50);
								
								if(xDif <= -50)
								{
									blockShift = Vector3.left;
								}
								
								ActiveBlock.transform.position = originalPosition + blockShift;
							}
						}
					}
				}
			}
			
			//Moving the block with the mouse. For editor only.
			if(Input.GetKey(KeyCode.Mouse0))
			{
				if(ActiveBlock != null)
				{
					Vector3 movingTouch = Input.mousePosition;
					float xDif = movingTouch.x - startPosition.x;
					
					if(xDif > 0)
					{
						if(canMoveRight)
						{
							Vector3 blockShift = Vector3.right * (xDif/50);
							
							if(xDif >= 50)
							{
								blockShift = Vector3.right;
							}
							
							ActiveBlock.transform.position = originalPosition + blockShift;
						}
					}
					else if(xDif < 0)
					{
						if(canMoveLeft)
						{
							Vector3 blockShift = Vector3.right * (xDif/50);
							
							if(xDif <= -50)
							{
								blockShift = Vector3.left;
							}
							
							ActiveBlock.transform.position = originalPosition + blockShift;
						}
					}
				}
			}
			
			//When the touch ends check if the touch was far enough and then send it.
			if(Input.touchCount > 0)
			{
				if(Input.GetTouch(0).phase == TouchPhase.Ended)
				{
					if(ActiveBlock != null)
					{
						endPosition = Input.GetTouch (0).position;
						// A refused move must not leave the block where the preview put it.
						ActiveBlock.transform.position = originalPosition;
						
						// The commit threshold matches the preview cap, 50 pixels of horizontal
						// drag.
						if(endPosition.x - startPosition.x >= 50)
						{
							if(canMoveRight)
							{
								// Clearing PlayerTurn stops all input handling in Update; this
								// class sets it true only in Start.
								PlayerTurn = false;
								levelManager.TurnCount++;
								// The target cell goes into GoPosition before MoveBlock is called,
								// and the transform is snapped there as well.
								ActiveBlock.GetComponent<BlockControl>().GoPosition = originalPosition+Vector3.right;
								ActiveBlock.transform.position = originalPosition + Vector3.right;
								ActiveBlock.GetComponent<BlockControl>().MoveBlock();
							}
						}
						else if(endPosition.x - startPosition.x <= -50)
						{
							if(canMoveLeft)
							{
								PlayerTurn = false;
								levelManager.TurnCount++;
								ActiveBlock.GetComponent<BlockControl>().GoPosition = originalPosition+Vector3.left;
								ActiveBlock.transform.position = originalPosition + Vector3.left;
								ActiveBlock.GetComponent<BlockControl>().MoveBlock();
							}
						}
						else
						{
							ActiveBlock.transform.position = originalPosition;
						}
						
						// Every drag and release step requires a non-null ActiveBlock, so clearing
						// it ends this drag whether or not the block moved.
						ActiveBlock = null;
					}
				}
			}

			//When the touch ends check if the touch was far enough and then send it. For editor only.
			if(Input.GetKeyUp(KeyCode.Mouse0))
			{
				if(ActiveBlock != null)
				{
					endPosition = Input.mousePosition;
					ActiveBlock.transform.position = originalPosition;
					
					if(endPosition.x - startPosition.x >= 50)
					{
						if(canMoveRight)
						{
							PlayerTurn = false;
							levelManager.TurnCount++;
							ActiveBlock.GetComponent<BlockControl>().GoPosition = originalPosition+Vector3.right;
							ActiveBlock.transform.position = originalPosition + Vector3.right;
							ActiveBlock.GetComponent<BlockControl>().MoveBlock();
						}
					}
					else if(endPosition.x - startPosition.x <= -50)
					{
						if(canMoveLeft)
						{
							PlayerTurn = false;
							levelManager.TurnCount++;
							ActiveBlock.GetComponent<BlockControl>().GoPosition = originalPosition+Vector3.left;
							ActiveBlock.transform.position = originalPosition + Vector3.left;
							ActiveBlock.GetComponent<BlockControl>().MoveBlock();
						}
					}
					else
					{
						ActiveBlock.transform.position = originalPosition;
					}
					
					ActiveBlock = null;
				}
			}
		}
	}
}
