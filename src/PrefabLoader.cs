/*
 * Spawns the main camera, particles camera, background canvas and beaver prefabs at fixed
 * positions as the scene wakes, then disables its own component.
 */
using UnityEngine;

public class PrefabLoader : MonoBehaviour {

	public GameObject MainCameraPrefab;
	public GameObject ParticlesCameraPrefab;
	public GameObject BackgroundCanvasPrefab;
	public GameObject BeaverPrefab;

	void Awake()
	{
		Instantiate (MainCameraPrefab, new Vector3 (3.96f, 4.24f, -10.0f), Quaternion.identity);
		Instantiate (ParticlesCameraPrefab, new Vector3 (3.96f, 4.24f, -10.0f), Quaternion.identity);
		Instantiate(BackgroundCanvasPrefab, new Vector3(3.96f, 4.24f, 0.0f), Quaternion.identity);

		Instantiate (BeaverPrefab, new Vector3 (-2.65f, 0.6f, 0.0f), Quaternion.identity);

		enabled = false;
	}
}
