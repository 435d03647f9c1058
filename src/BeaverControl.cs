using UnityEngine;

/* BeaverControl controls the beaver's idle and animated states, and sets
 * the proper trigger to its animator when the specific events happen. */
public class BeaverControl : MonoBehaviour
{
    private bool gameOver;
    private Animator animator;
    private float startTime;

	// Use this for initialization
	void Start ()
    {
        animator = this.GetComponent<Animator>();
        /* Setting the startTime now guarantees that the idle animation
         * doesn't play when the level begins. */
        startTime = Time.time + Random.Range(5, 11);
	}
	
	// Update is called once per frame
	void Update ()
    {
		/* The idle animation plays after waiting a random interval of time,
         * so it doesn's look too repetitve. */
        if(!gameOver && Time.time > startTime)
        {
            // The next idle is scheduled before playing, so it falls 5 to 10 seconds after this
            // one.
            startTime = Time.time + Random.Range(5, 11);
            PlayAnimation();
        }
	}

    void PlayAnimation()
    {
        /* Choosing an idle animation at random. */
        int animationNumber = Random.Range(1, 4);

        switch (animationNumber)
        {
            case 1:
                animator.Play("Beaver Eye Movement");
                break;
            case 2:
                animator.Play("Beaver Hand Movement");
                break;
            case 3:
                animator.Play("Beaver Tail Movement");
                break;
            default:
                animator.Play("Beaver Eye Movement");
                break;
        }
    }

    public void PlayJumpAnimation()
    {
        /* Stops whatever animation is playing and plays the jump animation. */
        animator.StopPlayback();
        animator.Play("Beaver Jump");
    }

    public void PlayDeadAnimation()
    {
        /* Stops whatever animation is playing, plays the dead animation, 
         * and sets the gameOver flag. */
        gameOver = true;
        // Once gameOver is set, Update never schedules an idle animation again, so the sad pose
        // stays.
        animator.StopPlayback();
        animator.Play("Beaver Sad");
    }
}
