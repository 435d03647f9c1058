using UnityEngine;

/* AcidBlock uses the collider set to IsTrigger to update the block stats
 * when it passes over or destroys another block. */
public class AcidBlock : MonoBehaviour
{
    private GameObject gameController;
    private CheckBlocks checkBlocks;

    // Use this for initialization
    void Start ()
    {
        gameController = GameObject.FindGameObjectWithTag("GameController");
        checkBlocks = gameController.GetComponent<CheckBlocks>();
    }

    void OnTriggerEnter (Collider collider)
    {
        /* If the collider is a block, its stats are updated and it is
         * destroyed. */
        if(collider.gameObject.tag == "Block")
        {
            // The counter is lowered before the object is disabled, so reaching zero here starts
            // the win check just as a normal block destruction does.
            checkBlocks.TotalBlocks--;
            // The block is disabled first so FindGameObjectsWithTag stops returning it this frame,
            // since Destroy only takes effect at the end of the frame.
            collider.gameObject.SetActive(false);
            Destroy(collider.gameObject);
            // The taken block never reports its landing, so the count is compared again with the
            // new total, or the settle pass would never end.
            checkBlocks.GravityCheckedBlocks = checkBlocks.GravityCheckedBlocks;
        }
    }
}
