using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/* CheckBlocks controls the gravity, weight and destruction checks via the
 * active events. Also Checks if the player has lost, and if he's arrived 
 * at the end of level and tells the UIManager in each case. */
public class CheckBlocks : MonoBehaviour
{
    public LayerMask Blocks;
    public bool ReversedGravity { get; set; }

    /* References to other GameObjects. */
    private GameObject uiCanvas;
    private UIManager uiManager;
    private LevelManager levelManager;
    private PlayerInput playerInput;
    private GameObject beaver;
    private BeaverControl beaverControl;

    public bool BlocksToDestroy;
    private int totalBlocks;
    private int gravityCheckedBlocks;
    public bool BlockHasOverweight;
    private int weightCheckedBlocks;
    public List<GameObject> BlocksToMerge;
    public bool[,] OverweightedBlocks;

    /* When no blocks are left, the level is won. */
    public int TotalBlocks
    {
        get
        {
            return totalBlocks;
        }

        set
        {
            totalBlocks = value;

            // Any assignment of 0 starts the victory wait, including the count taken in Start for
            // a level with no blocks.
            if(value == 0)
            {
                StartCoroutine(Wait(0.5f, true));
            }
        }
    }

    /* Condition for beginning the weight check. */
    public int GravityCheckedBlocks
    {
        get
        {
            return gravityCheckedBlocks;
        }

        set
        {
            gravityCheckedBlocks = value;
            // When the last block reports, the counter resets and the weight phase starts.
            if (gravityCheckedBlocks == TotalBlocks)
            {
                gravityCheckedBlocks = 0;
                EventManager.WeightCheckEvent();
            }
        }
    }

    /* Condition for continuing with destruction/merging or beginning
     * the gravity check again. This check is executed until there is 
     * no overweight or mergeable blocks left.
     */
    public int WeightCheckedBlocks
    {
        get
        {
            return weightCheckedBlocks;
        }

        set
        {
            weightCheckedBlocks = value;
            // Every block must report a weight check, or the pass stalls here.
            if (weightCheckedBlocks == TotalBlocks)
            {
                weightCheckedBlocks = 0;
                if (BlockHasOverweight)
                {
                    BlockHasOverweight = false;
                    // Crushed blocks are removed first, then gravity reruns; the cycle repeats
                    // until no overweight remains.
                    EventManager.DestructionEvent();
                    GravityCheck();
                }
                else
                {
                    // With no crushing, the match check runs; false lets a new turn begin if
                    // nothing matches.
                    DestroyBlocks(false);
                }
            }
        }
    }

	// Method for initialization.
	void Start ()
    {
        uiCanvas = GameObject.FindGameObjectWithTag("UI");
        uiManager = uiCanvas.GetComponent<UIManager>();
        levelManager = this.GetComponent<LevelManager>();
        playerInput = this.GetComponent<PlayerInput>();

        /* Instantiate the 2D array that checks overweight blocks.
         * It has the same width and height as the level. */
        OverweightedBlocks = new bool[levelManager.GridWidth, levelManager.GridHeight];

        /* Count all the block GameObjects. */
        TotalBlocks = GameObject.FindGameObjectsWithTag("Block").Length;

        /* Finds the beaver to call its animations. */
        beaver = GameObject.FindGameObjectWithTag("Player");
        beaverControl = beaver.GetComponent<BeaverControl>();
        ClearArrays();
    }

    public void GravityCheck()
    {
        /* Finds all the block GameObjects and works out how far each one
         * has to fall. It checks all the blocks, including off-screen
         * ones. */
        GameObject[] Bloques = GameObject.FindGameObjectsWithTag("Block");
        foreach (GameObject bloque in Bloques)
        {
            /* If a block is at zero, it doesn't moves. */
            if (bloque.transform.position.y == 0)
            {
                // Blocks already at row 0 are counted straight away because they cannot fall.
                GravityCheckedBlocks++;
            }
            else
            {
                /* Checks the cells below the block in its column.
                 * It can find:
                 * 1. Empty cells or blocks marked for destruction = Spaces available
                 * 2. Non-block Objects (Doors, Buttons, Portals, Elevators. */

                int blockSpaces = 0;

                // Scans from row 0 up to just below the block, counting free cells in the segment
                // since the last obstacle.
                for (int i = 0; i < bloque.transform.position.y; i++)
                {
                    Vector3 checkCell = new Vector3((int)bloque.transform.position.x,
                        i, -5);
                    RaycastHit hit;
                    if (Physics.Raycast(checkCell, Vector3.forward, out hit, 10,
                        Blocks))
                    {
                        if (hit.collider.gameObject.tag == "Block")
                        {
                            /* We don't break the loop in order to check more
                             * spaces to move. */
                            if (hit.collider.gameObject.GetComponent<BlockControl>()
                                .MarkedForDestruction)
                            {
                                // A block marked for destruction counts as space, because the
                                // destruction event runs before this check.
                                blockSpaces++;
                            }
                        }
                        else
                        {
                            /* If the found object is not a block, resets the
                             * count of spaces below it. */
                            blockSpaces = 0;
                        }
                    }
                    else
                    {
                        blockSpaces++;
                    }
                }

                /* Depending of the value, moves the block. Updates its "movement"
                 * value (GoPosition), and the block slides there on its own. */
                if (blockSpaces > 0)
                {
                    // Moving blocks report only when they land in BlockControl.Update, which keeps
                    // the count in step.
                    bloque.GetComponent<BlockControl>().GoPosition += Vector3.down 
                        * blockSpaces;
                    bloque.GetComponent<BlockControl>().OnElevator = false;
                }
                else
                {
                    GravityCheckedBlocks++;
                }
            }
        }
    }

    public void DestroyBlocks(bool external)
    {
        /* Finds block GameObjects as in the GravityCheck method. */
        GameObject[] blockObjects = GameObject.FindGameObjectsWithTag("Block");
        foreach (GameObject block in blockObjects)
        {
            int blockNumber = block.GetComponent<BlockControl>().BlockType;

            /* Checks right and up to see if there are blocks to destroy
             * or not.
             */
            RaycastHit hit;
            // Each block compares only right and up, so every adjacent pair is checked exactly
            // once.
            Vector3 checkCell = new Vector3(block.transform.position.x + 1,
                block.transform.position.y, -5);
            if(Physics.Raycast(checkCell, Vector3.forward, out hit, 10,
                Blocks))
            {
                if(hit.collider.gameObject.tag == "Block")
                {
                    GameObject blockToTest = hit.collider.gameObject;
                    int blockTestNumber = blockToTest.
                        GetComponent<BlockControl>().BlockType;

                    /* Compares the blocks numbers, if they're equal, marks
                     * both of them for destruction. */ 
                    if(blockNumber == blockTestNumber)
                    {
                        block.GetComponent<BlockControl>().MarkedForDestruction 
                            = true;
                        blockToTest.GetComponent<BlockControl>()
                            .MarkedForDestruction = true;
                        BlocksToDestroy = true;
                    }
                }
            }

            checkCell = new Vector3(block.transform.position.x,
                block.transform.position.y + 1, -5);
            if (Physics.Raycast(checkCell, Vector3.forward, out hit, 10,
                Blocks))
            {
                if (hit.collider.gameObject.tag == "Block")
                {
                    GameObject blockToTest = hit.collider.gameObject;
                    int blockTestNumber = blockToTest.
                        GetComponent<BlockControl>().BlockType;

                    if (blockNumber == blockTestNumber)
                    {
                        block.GetComponent<BlockControl>().MarkedForDestruction
                            = true;
                        blockToTest.GetComponent<BlockControl>()
                            .MarkedForDestruction = true;
                        BlocksToDestroy = true;
                    }
                }
            }
        }

        /* If no blocks were marked on the whole check, the game begins a
         * new turn. If not, warns the beaver to play the jump animation. */
        if(BlocksToDestroy)
        {
            // The flag is cleared before the destruction event, so the next pass starts fresh.
            BlocksToDestroy = false;

            beaverControl.PlayJumpAnimation();

            EventManager.DestructionEvent();
            GravityCheck();
        }
        else
        {
            // The counter is reset so the next move starts its gravity pass from zero; before the
            // new turn, so a pass that the new turn starts keeps its reports.
            GravityCheckedBlocks = 0;

            if (!external)
            {
                // external = true skips NewTurnEvent, so buttons and doors are not rechecked by
                // that call.
                EventManager.NewTurnEvent();
            }

            if(CheckAlive())
            {
                playerInput.PlayerTurn = true;
            }
        }
    }

    /* Resets the 2D array that checks overweight blocks. */
    void ClearArrays()
    {
        for (int i = 0; i < levelManager.GridWidth; i++)
        {
            for (int j = 0; j < levelManager.GridHeight; j++)
            {
                OverweightedBlocks[i, j] = false;
            }
        }
    }

    bool CheckAlive()
    {
        /* Checks if the beaver has no way to finish or clear the level. */
        bool alive = true;

        /* This also validates some special cases of weighted blocks. */
        int weightedBlocks = 0;
        // Index n counts blocks of type 100 + n; types above 106 raise weightedBlocks but no color
        // slot.
        int[] weightedBlockColor = new int[7];

        /* The method checks on a different loop for the current available
         * blocks (quantity and color). */
        GameObject[] Bloques = GameObject.FindGameObjectsWithTag("Block");
        foreach (GameObject bloque in Bloques)
        {
            int blockNumber = bloque.GetComponent<BlockControl>().BlockType;
            if(blockNumber >= 100)
            {
                weightedBlocks++;
            }

            switch(blockNumber)
            {
                case 100:
                    weightedBlockColor[0]++;
                    break;
                case 101:
                    weightedBlockColor[1]++;
                    break;
                case 102:
                    weightedBlockColor[2]++;
                    break;
                case 103:
                    weightedBlockColor[3]++;
                    break;
                case 104:
                    weightedBlockColor[4]++;
                    break;
                case 105:
                    weightedBlockColor[5]++;
                    break;
                case 106:
                    weightedBlockColor[6]++;
                    break;
            }
        }

        /* First case, a single weighted block is left. */
        if(weightedBlocks == 1)
        {
            alive = false;
        }
        /* Second case, detects if there is a block left on a level with
         * different color weighted blocks. */
        else if (weightedBlocks > 1)
        {
            for (int i = 0; i < weightedBlockColor.Length; i++)
            {
                // One block of some weighted color has no partner, unless the level has
                // WeightedBlocks set.
                if (weightedBlockColor[i] == 1 && !levelManager.WeightedBlocks)
                {
                    /* But if one of this cases happen, the level is lost. */
                    alive = false;
                    break;
                }
            }
        }

        if (!alive)
        {
            beaverControl.PlayDeadAnimation();

            /* The wait before showing the menu with the options, so the
             * sad animation can play.
             */
            StartCoroutine(Wait(0.75f, false));
            // Returning false keeps PlayerTurn off, so no further input is accepted.
            return false;
        }
        else
        {
            return true;
        }
    }

    private IEnumerator Wait (float waitTime, bool victory)
    {
        /* The wait before the show the UI elements that offer ther player
         * the menu with different options. */
        yield return new WaitForSeconds(waitTime);

        if (victory)
        {
            uiManager.CallPostLevel();
        }
        else
        {
            uiManager.CallFailedLevel();
        }
    }
}
