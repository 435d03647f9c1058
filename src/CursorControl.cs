using UnityEngine;

/* Controls the playe cursor movement and its activation. */
public class CursorControl : MonoBehaviour
{
    private GameObject gameController;
    private PlayerInput playerInput;

    // Use this for initialization
    void Start ()
    {
        gameController = GameObject.FindGameObjectWithTag("GameController");
        playerInput = gameController.GetComponent<PlayerInput>();
    }
	
	// Update is called once per frame
	void Update ()
    {
        /* If it has an acting block, it builds around it, if not, it stays
         * outside of the scene. */
        if(playerInput.ActiveBlock != null)
        {
            // Sits one unit toward the camera so the cursor draws in front of the block.
            transform.position = playerInput.ActiveBlock.transform.position 
                - Vector3.forward;
        }
        else
        {
            // Parked at (50, 50), away from the board, when no block is selected.
            transform.position = new Vector3(50, 50, 0);
        }
    }
}
