using UnityEngine;

/* ButtonBlock controls the actions of the blocks that are not able to
 * change their positions by the player input and are set as the triggers
 * to the doors animation. */
public class ButtonBlock : MonoBehaviour
{
    /* References to other game objects. */
    private GameObject gameController;
    private LevelManager levelManager;
    private CheckBlocks checkBlocks;
    public GameObject ButtonChild;
    private SpriteRenderer spriteRenderer;
    public GameObject CounterChild;
    private SpriteRenderer counterRenderer;
    public LayerMask Blocks;

    private bool buttonPressed;

    /* The button needs a number of weighted blocks to trigger it. (1-6) */
    public int RequiredWeight;

    /* The button can be set to actuate on one or more connected objects. */
    public GameObject[] ConnectedObject;

    /* Self-explanatory Sprites. */
    public Sprite ButtonUp;
    public Sprite ButtonDown;
    public Sprite[] CounterSprites;

    // Use this for initialization
    void Start ()
    {
        gameController = GameObject.FindGameObjectWithTag("GameController");
        levelManager = gameController.GetComponent<LevelManager>();
        checkBlocks = gameController.GetComponent<CheckBlocks>();
        spriteRenderer = ButtonChild.GetComponent<SpriteRenderer>();
        counterRenderer = CounterChild.GetComponent<SpriteRenderer>();

        // Start runs the check once so buttons already loaded at level start show the right state.
        CheckWeight();
    }

    void OnEnable()
    {
        EventManager.OnEndTurn += CheckWeight;
        EventManager.OnNewTurn += CheckWeight;
    }

    void OnDisable()
    {
        EventManager.OnEndTurn -= CheckWeight;
        EventManager.OnNewTurn -= CheckWeight;
    }

    void CheckWeight()
    {
        /* The button checks for weighted blocks for the number of available
         * weight points. It checks depending on gravity direction.
         * The code is redundant, repeated it for a cleaner code. */

        int weightCount = 0;
        bool weightedBlock = false;

        if (!checkBlocks.ReversedGravity)
        {
            // The scan stops at the first empty cell, so only a contiguous stack directly on the
            // button counts.
            for (int i = (int)transform.position.y + 1; i < levelManager.GridHeight; i++)
            {
                RaycastHit hit;
                Vector3 checkCell = new Vector3(transform.position.x, i, -5);

                /* If the center of the cell has a block, it analyses it's
                 * weight. When it reaches a empty cell, breaks the loop. */
                if (Physics.Raycast(checkCell, Vector3.forward, out hit, 5, Blocks))
                {
                    if(hit.collider.gameObject.tag == "Block")
                    {
                        // Each block adds 1 whatever its BlockWeight; non-block objects in the
                        // stack are passed over without being counted.
                        weightCount++;
                        weightedBlock = true;
                    }
                }
                else
                {
                    break;
                }
            }
        }
        else
        {
            for (int i = (int)transform.position.y - 1; i >= 0; i--)
            {
                RaycastHit hit;
                Vector3 checkCell = new Vector3(transform.position.x, i, -5);

                if (Physics.Raycast(checkCell, Vector3.forward, out hit, 5, Blocks))
                {
                    if (hit.collider.gameObject.tag == "Block")
                    {
                        weightCount++;
                        weightedBlock = true;
                    }
                }
                else
                {
                    break;
                }
            }
        }

        /* The counter on the button subtracts the weight of the blocks from
         * the total weight the button needs to be pressed. */
        int updatedCounter = RequiredWeight - weightCount;

        /* If the counter is lower than zero, it is set to zero to prevent
         * undesired behaviors. In the case of a 1-weight counter and a
         * weighted block on top of it, it is also set to zero. */
        if (updatedCounter < 0 || ( RequiredWeight == 1 && weightedBlock))
        {
            updatedCounter = 0;
        }

        /* The counter sprite changes to show the remaining weight. */
        counterRenderer.sprite = CounterSprites[updatedCounter];

        /* Depending of the number, changes the bool activation of the object
         * and changes its own sprite and the sprites of the activated objects.*/ 
        if (updatedCounter == 0 && !buttonPressed && weightedBlock)
        {
            buttonPressed = true;
            spriteRenderer.sprite = ButtonDown;
            foreach (GameObject door in ConnectedObject)
            {
                door.GetComponent<DoorControl>().ButtonsPressed++;
            }
        }
        else if((updatedCounter > 0 && buttonPressed) || 
            (!weightedBlock && buttonPressed))
        {
            buttonPressed = false;
            spriteRenderer.sprite = ButtonUp;
            foreach (GameObject door in ConnectedObject)
            {
                door.GetComponent<DoorControl>().ButtonsPressed--;
            }
        }
    }
}
