using UnityEngine;

public class ZapControl : MonoBehaviour {

	float startTime;
	public float EndTime;

	// Use this for initialization
	void Start () 
	{
		startTime = Time.time;
	}

	// Update is called once per frame
	void Update ()
	{
		// Destroys the effect once EndTime seconds have passed since Start.
		if(Time.time - startTime >= EndTime)
		{
			gameObject.SetActive(false);
			Destroy(gameObject);
		}
	}
}
