/*
 * Pops a star into view frame by frame: its x and y scale start at -0.5 and grow by 0.1 each frame
 * until x reaches 1.3, then shrink by 0.1 each frame until x is no longer above 1.0.
 */
using UnityEngine;

public class StarControl : MonoBehaviour {

	bool scaleUp;

	// Use this for initialization
	void Awake () 
	{
		scaleUp = true;
		transform.localScale = new Vector3(-0.5f, -0.5f, 1.0f);
	}

	// Update is called once per frame
	void Update () 
	{
		if(transform.localScale.x < 1.3 && scaleUp)
		{
			transform.localScale += new Vector3(0.1f,0.1f,1.0f);
		}

		if(transform.localScale.x >= 1.3 && scaleUp)
		{
			scaleUp = false;
		}

		if(transform.localScale.x > 1.0f && !scaleUp)
		{
			transform.localScale -= new Vector3(0.1f,0.1f,1.0f);
		}
	}
}
