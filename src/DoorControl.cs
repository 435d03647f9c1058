using UnityEngine;

/* DoorControl reads the connected buttons and activates the animation when
 * they require it. */
public class DoorControl : MonoBehaviour
{
    private BoxCollider boxCollider;
    private SpriteRenderer spriteRenderer;
    public LayerMask Blocks;
    private Color myColor;
    private Vector3 startPosition;

    /* Each one of this items has a set amount of buttons needed to change
     * from open to close. */
    public int RequiredButtons;
    private bool alreadyPressed;

    /* When the buttons call it, changes its status. */
    private int buttonsPressed;
    public int ButtonsPressed
    {
        get
        {
            return buttonsPressed;
        }
        set
        {
            buttonsPressed = value;
            if(buttonsPressed >= RequiredButtons && !alreadyPressed)
            {
                // alreadyPressed stops repeated opening while the count stays at or above
                // RequiredButtons.
                OpenDoor();
            }
            else if(buttonsPressed < RequiredButtons && alreadyPressed)
            {
                CloseDoor();
            }
        }
    }

    // Use this for initialization
    void Start ()
    {
        boxCollider = this.GetComponent<BoxCollider>();
        spriteRenderer = this.GetComponent<SpriteRenderer>();
        myColor = spriteRenderer.color;
        startPosition = transform.position;
    }

    void OnEnable()
    {
        EventManager.OnEndTurn += CheckStatus;
        EventManager.OnNewTurn += CheckStatus;
    }

    void OnDisable()
    {
        EventManager.OnEndTurn -= CheckStatus;
        EventManager.OnNewTurn -= CheckStatus;
    }

    void CheckStatus()
    {
        /* Consistently checks if the "door" is open, but there is no buttons
         * pressed to keep it open, it closes. */
        if(alreadyPressed && buttonsPressed < RequiredButtons)
        {
            CloseDoor();
        }
    }

    void OpenDoor()
    {
        /* Animation for the doors when they're no longer blocked by other
         * blocks. */
        boxCollider.enabled = false;
        alreadyPressed = true;
        // The door fades to alpha 0.25 and its collider is turned off so blocks fall through.
        myColor.a = 0.25f;
        spriteRenderer.color = myColor;
    }

    void CloseDoor()
    {
        /* If there is a block in the door, the animation won't play. */
        RaycastHit hit;
        Vector3 checkCell = new Vector3(startPosition.x, startPosition.y, -5);

        // The door stays open while a block occupies its original cell; the end-turn or new-turn
        // check retries later.
        if(!Physics.Raycast(checkCell,Vector3.forward,out hit, 5,
            Blocks))
        {
            boxCollider.enabled = true;
            myColor.a = 1f;
            spriteRenderer.color = myColor;
            alreadyPressed = false;
        }
    }
}
