using UnityEngine;
using UnityEngine.UI;

public class LevelButtonControl : MonoBehaviour
{
	// Attatched to the 20 level selection buttons
	// Stores references to the level star images
	
	private GameObject starOne;											// The three star child objects of the button
	private GameObject starTwo;
	private GameObject starThree;
	
	public Image StarOneImage;											// Save the image that the star will show
	public Image StarTwoImage;
	public Image StarThreeImage;

	void Awake ()
	{
		// Locates the three star children and their images
	
		starOne = transform.FindChild("Level Star 1").gameObject;
		starTwo = transform.FindChild("Level Star 2").gameObject;
		starThree = transform.FindChild("Level Star 3").gameObject;
		
		// Runs in Awake so the images are ready before LevelMenuManager.Start reads them.
		StarOneImage = starOne.GetComponent<Image>();
		StarTwoImage = starTwo.GetComponent<Image>();
		StarThreeImage = starThree.GetComponent<Image>();
	}
}
