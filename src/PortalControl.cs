/*
 * Each frame, while ConnectedPortal is set, casts a 5-unit ray along +z from z -5, one unit above
 * the portal, and teleports any Block it hits to the linked portal's position.
 */
using UnityEngine;

public class PortalControl : MonoBehaviour {

	public GameObject ConnectedPortal;

	// Update is called once per frame
	void Update () 
	{
		if(ConnectedPortal != null)
		{
			RaycastHit hit;
			Vector3 rayOrigin = new Vector3 (transform.position.x, transform.position.y + 1, -5);
	
			if (Physics.Raycast (rayOrigin, Vector3.forward, out hit, 5.0f))
			{
				if(hit.collider.gameObject.tag == "Block")
				{
					hit.collider.gameObject.GetComponent<BlockControl>().TeleportBlock(ConnectedPortal.transform.position);
				}
			}
		}
	}
}
