using UnityEngine;

/* BreakBlock controls blocks that are destroyed while the player moves
 * around it. */
public class BreakBlock : MonoBehaviour
{
    private GameObject gameController;
    private CheckBlocks checkBlocks;
    private LevelManager levelManager;
    private SpriteRenderer spriteRenderer;
    public LayerMask Blocks;
    public Sprite[] brokenSprites;

    /* The block has a set number of moves, defined by "MovesAllowed". */
    private int movesAllowed;
    private int lastUsedTurn;
    public int TotalMovesAllowed;
    public bool MarkedForDestruction;

    /* Each time that block property is updated, this method changes
     * the block sprite. */
    public int MovesAllowed
    {
        get
        {
            return movesAllowed;
        }

        set
        {
            movesAllowed = value;
            // Only the values 2 and 1 change the sprite; other values keep the current sprite.
            if (movesAllowed == 2)
            {
                // The setter reads spriteRenderer, so it must not be assigned before Start sets
                // the renderer.
                spriteRenderer.sprite = brokenSprites[0];
            }
            else if (movesAllowed == 1)
            {
                spriteRenderer.sprite = brokenSprites[1];
            }
        }
    }

    // Method for block's initialization
    void Start()
    {
        gameController = GameObject.FindGameObjectWithTag("GameController");
        checkBlocks = gameController.GetComponent<CheckBlocks>();
        levelManager = gameController.GetComponent<LevelManager>();
        spriteRenderer = GetComponent<SpriteRenderer>();

        /* The starting sprite is the standard one. */
        MovesAllowed = TotalMovesAllowed;
    }

    void OnEnable()
    {
        EventManager.OnWeight += CheckAbove;
        EventManager.OnDestruction += DestroyBlock;
    }

    void OnDisable()
    {
        EventManager.OnWeight -= CheckAbove;
        EventManager.OnDestruction -= DestroyBlock;
    }

    void CheckAbove()
    {
        /* The block checks it position against other blocks above it. */

        RaycastHit hit;
        Vector3 checkCell = new Vector3(transform.position.x,
            transform.position.y + 1, -5f);

        /* If there is a block there, it reduces its health. If not,
         * it don't change anything. */
        if(Physics.Raycast(checkCell, Vector3.forward, out hit, 5, Blocks))
        {
            if(hit.collider.gameObject.tag == "Block" && levelManager.TurnCount != lastUsedTurn)
            {
                // One move is used for each player move that finds a block above, however many
                // weight passes that move runs.
                MovesAllowed--;
                lastUsedTurn = levelManager.TurnCount;
            }
        }

        /* When it's at zero health, marks the block for destruction and
         * warns the manager. */
        if (MovesAllowed == 0)
        {
            MarkedForDestruction = true;
            // It sets BlocksToDestroy but never calls TotalBlocks or WeightCheckedBlocks, so it
            // stays out of the block counts.
            checkBlocks.BlocksToDestroy = true;
        }
    }

    public void DestroyBlock()
    {
        /* Destroys the block if it's bee marked for destruction. */
        if (MarkedForDestruction)
        {
            gameObject.SetActive(false);
            Destroy(gameObject);
        }
    }
}
