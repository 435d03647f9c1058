using UnityEngine;

/* BlockControl controls the block's behavior when it's moved, destroyed
 * or even when it starts playing. It reads block's unique integer number
 * and sets its weight, subscribes and unsubscribes from the active events
 * and calls the correct methods depending on which event is triggered. */
public class BlockControl : MonoBehaviour
{
    private GameObject gameController;
    private CheckBlocks checkBlocks;
    private AudioManager audioManager;
    public LayerMask Blocks;
    public GameObject ZapPrefab;
    public GameObject PoofPrefab;

    /* Block Properties:
     * [3] = Ice Block
     * [4] = Exploding Block
     * [5] = Teleport Block
     * [6] = Acid/Gravity Block
     * 1xx = Weighted Block */

    public int BlockType;
    /// <summary>
    /// Compared against the block above in CheckWeight; a heavier block on top crushes this one.
    /// </summary>
    public int BlockWeight;

    public bool MarkedForDestruction;
    public bool Overweight;

    /* Variables necessary for the block's entry animation. */
    private bool startScaling;
    private int scaleCount;
    private bool scalingDown;
    private Vector3 upperScaleLimit;
    private Vector3 lowerScaleLimit;

    /* Setting the Go_Position sets the valid x and y integer values
     * for the new block position, but doesn't set it until the
     * method moveBlock is called. Also, keeps track of the blocks
     * falling through the screen for the weight count. */
    public Vector3 goPosition;
    public bool OnElevator;
    /// <summary>
    /// The setter truncates x and y toward zero, so (3.9, -0.5) becomes (3, 0); z is always forced
    /// to 0.
    /// </summary>
    public Vector3 GoPosition
    {
        get
        {
            return goPosition;
        }

        set
        {
            goPosition = new Vector3((int)value.x, (int)value.y, 0);
        }
    }

	// Method for block's initialization
	void Start ()
    {
        gameController = GameObject.FindGameObjectWithTag("GameController");
        checkBlocks = gameController.GetComponent<CheckBlocks>();
        audioManager = gameController.GetComponent<AudioManager>();

        // The field is written directly here, so the starting position keeps any fractional value
        // and is not truncated.
        goPosition = transform.position;

        startScaling = true;
        scaleCount = 0;
        upperScaleLimit = new Vector3(1.25f, 1.25f, 1.25f);
        lowerScaleLimit = new Vector3(0.75f, 0.75f, 0.75f);
	}

    void OnEnable()
    {
        EventManager.OnWeight += CheckWeight;
        EventManager.OnDestruction += DestroyBlock;
    }

    void OnDisable()
    {
        EventManager.OnWeight -= CheckWeight;
        EventManager.OnDestruction -= DestroyBlock;
    }

    void Update()
    {
        /* While the block has recently been created, it runs the scaling
         * animation for appearing in the scene. */
        if (startScaling)
        {
            /* Starting from the "Shrink" state (*3/4 scale), the block
             * grows (*5/4 scale) and shrinks back two more times. The code
             * cycles between three IFs depending on the current status.
             */
            if(!scalingDown && scaleCount < 3)
            {
                transform.localScale = Vector3.MoveTowards(transform.localScale, 
                    upperScaleLimit, 0.05f);

                // Threshold 0.1 with step 0.05 guarantees the limit is reached within two frames
                // of getting close.
                if(Vector3.Distance(transform.localScale, upperScaleLimit) <= 0.1)
                {
                    scaleCount++;
                    scalingDown = true;
                }
            }
            else if(scalingDown && scaleCount < 3)
            {
                transform.localScale = Vector3.MoveTowards(transform.localScale, 
                    lowerScaleLimit, 0.05f);

                if (Vector3.Distance(transform.localScale, lowerScaleLimit) <= 0.1)
                {
                    scaleCount++;
                    scalingDown = false;
                }
            }
            else
            {
                transform.localScale = Vector3.MoveTowards(transform.localScale,
                    new Vector3(1, 1, 1), 0.05f);

                /* The process ends when the block is back to its standard
                 * scale. */
                if (Vector3.Distance(transform.localScale, new Vector3(1, 1, 1)) <= 0.1)
                {
                    startScaling = false;
                    transform.localScale = new Vector3(1, 1, 1);
                }
            }
        }

        /* While the block is not on the valid position, it runs the movement
         * animation to slide it down. Besides, it checks if the block
         * landed on a button in order to run the gravity check again. */
        if (GoPosition.y != transform.position.y && !OnElevator)
        {
            transform.position = Vector3.MoveTowards(transform.position, 
                GoPosition, 0.25f);

            // Snapping at 0.125 with steps of 0.25 ensures the block lands exactly on the integer
            // cell.
            if(Vector3.Distance(transform.position, GoPosition) <= 0.125)
            {
                transform.position = GoPosition;
                // Each landing counts toward GravityCheckedBlocks, and the weight check starts
                // once every block is counted.
                checkBlocks.GravityCheckedBlocks++;

                // Rays start at z = -5 and cast forward so they hit colliders lying on the z = 0
                // board plane.
                Vector3 checkCell = new Vector3(transform.position.x,
                    transform.position.y - 1, -5);

                RaycastHit hit;
                if(Physics.Raycast(checkCell, Vector3.forward, out hit, 10, Blocks))
                {
                    if(hit.collider.gameObject.tag == "Button" && checkBlocks.GravityCheckedBlocks == 0)
                    {
                        // Landing on a button reruns the gravity pass so blocks settle after the
                        // button changes doors, once this landing has ended the pass.
                        checkBlocks.GravityCheck();
                    }
                }
            }
        }

        // Elevator blocks slide to their target but never add to GravityCheckedBlocks.
        if (GoPosition.y != transform.position.y && OnElevator)
        {
            transform.position = Vector3.MoveTowards(transform.position,
                GoPosition, 0.25f);

            if (Vector3.Distance(transform.position, GoPosition) <= 0.125)
            {
                transform.position = GoPosition;
            }
        }
    }

    public void MoveBlock()
    {
        /* Broadcasts EndTurnEvent, plays the movement sound and then
         * updates the systems to check its new board position.
         * SoundEffect 0 = MovementSound. */

        OnElevator = false;
        // EndTurnEvent fires before gravity so buttons and doors update before blocks fall.
        EventManager.EndTurnEvent();
        audioManager.PlaySound(0);
        checkBlocks.GravityCheck();
    }

    public void TeleportBlock(Vector3 portalPosition)
    {
        /* Teleports the block to a new portal and checks for space availability. */
        transform.position = portalPosition;
        // GoPosition is set through the property, so the portal position is truncated to whole
        // cells.
        GoPosition = portalPosition;

        /* Checks if there are any blocks in the Y column of the block,
         * and clear the way before "dropping" it.
         * If it finds a block, sets the next valid position as the new
         * position. If asn't found until Y = 0, that position is set. */
        for (int i = (int)transform.position.y; i >= 0; i--)
        {
            RaycastHit hit;
            Vector3 checkCell = new Vector3(transform.position.x, i, -5);

            if (Physics.Raycast(checkCell, Vector3.forward, out hit, 5, Blocks))
            {
                GoPosition = new Vector3(transform.position.x, i + 1, 0);
                break;
            }
            else if (i == 0)
            {
                GoPosition = new Vector3(transform.position.x, 0, 0);
            }
        }

        transform.position = GoPosition;
        checkBlocks.GravityCheck();
    }

    void CheckWeight()
    {
        /* Checks above or below the block, matching gravity direction. */
        Vector3 checkCell;
        // Under normal gravity the block bearing down on this one sits one cell above.
        if(!checkBlocks.ReversedGravity)
        {
            checkCell = new Vector3(transform.position.x,
                transform.position.y + 1, -5);
        }
        else
        {
            checkCell = new Vector3(transform.position.x,
                transform.position.y - 1, -5);
        }
            
        // An empty cell or a non-block object leaves the weight at 0, which can never crush.
        int blockWeight = 0;

        /* The blocks is checking its weight against other blocks. */
        RaycastHit hit;
        if(Physics.Raycast(checkCell, Vector3.forward, out hit, 5, Blocks))
        {
            if(hit.collider.gameObject.tag == "Block")
            {
                blockWeight = hit.collider.gameObject.
                    GetComponent<BlockControl>().BlockWeight;
            }
        }

        /* If it finds an heavier block it marks it overweight and warns 
         * the manager about it.*/
        if(blockWeight > BlockWeight)
        {
            // Overweight picks the poof effect and merging sound in DestroyBlock instead of the
            // zap.
            Overweight = true;
            MarkedForDestruction = true;
            checkBlocks.BlockHasOverweight = true;
        }

        /* After checking, warns the board manager that this block has
         * finished checking its weight. */
        checkBlocks.WeightCheckedBlocks++;
    }

    public void DestroyBlock()
    {
        /* Destroys the block if it's been marked for destruction, either by
         * the ice block destroying it or by other block, in which case it
         * pops like a soap bubble. */
        if (MarkedForDestruction)
        {
            if (Overweight)
            {
                audioManager.PlaySound(1);
                Instantiate(PoofPrefab, transform.position, Quaternion.identity);
            }
            else
            {
                audioManager.PlaySound(2);
                Instantiate(ZapPrefab, transform.position, Quaternion.identity);
            }

            /* Upgrades the number of blocks and cleans it from the scene. */
            checkBlocks.TotalBlocks--;
            gameObject.SetActive(false);
            Destroy(gameObject);
        }
    }
}
