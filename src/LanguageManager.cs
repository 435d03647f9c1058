using UnityEngine;

public class LanguageManager : MonoBehaviour
{
	// Manages the Languages that are shown ingame (tutorial text boxes and pop-up boxes)
	// Prevents the spreading of dozens of unnecessary variables across the code and makes work on different languages easier

	public static string[] TutorialTexts;									// TutorialTexts is a static String array that saves all of the texts for the displayed texts

	void Awake ()
	{
		// Every slot starts empty so unused indices show nothing rather than null.
		TutorialTexts = new string [102];									// Initializes the TutorialTexts array with empty strings first
		for (int i=0; i<TutorialTexts.Length; i++){
			TutorialTexts[i] = string.Empty;
		}
		// English is loaded at startup whatever the saved language; GetTexts must be called again
		// to switch.
		GetTexts(0);														// Loads the English texts

	}
	
	/// <summary>
	/// Only 0 and 1 are handled; any other value leaves the current texts unchanged.
	/// </summary>
	public void GetTexts (int language)
	{
		// Sets all the text for the speech pop-ups and tutorial boxes
	
		if (language == 0){													// English language pack
			//Tutorial 1 (01 - 07)
			TutorialTexts[2] = "Touch and drag a block to move it! Match at least two blocks of the same type!";
			TutorialTexts[3] = "If you make a mistake, hit the curly icon in the upper left to retry the level!";
			TutorialTexts[4] = "The less turns you need, the more stars you get. It's that simple!";
			TutorialTexts[5] = "Want to undo your last turn? Hit the arrow in the upper left!";
			
			//Tutorial 2 (11 - 18)
			TutorialTexts[12] = "Sometimes there are three of a kind. Move the upper block into the gap!";
			
			//Tutorial 3 (21 - 28)
			TutorialTexts[22] = "Hey, those blocks look heavier than the other ones. Let's find out what happens...";
			TutorialTexts[24] = "Maybe we can just destroy a few blocks to makes things easier? I don't care!";
			TutorialTexts[27] = "These blocks look lighter...";
			
			//Tutorial 4 (31 - 38)
			TutorialTexts[32] = "Hey, a button! Can I push it? Pleeease!";
			TutorialTexts[33] = "I wonder what the numbers mean...";
			
			//Tutorial 5 (41 - 48)
			TutorialTexts[42] = "Is that an elevator?! Weeeeeeee!";
			TutorialTexts[43] = "I wonder if we can control the elevator somehow...";
			
			//Tutorial 6 (51)
			TutorialTexts[51] = "New levels coming soon. Promise!";
			
		}
		else if (language == 1){											// German language pack
			//Tutorial 1 (01 - 07)
			TutorialTexts[2] = "Berühr und zieh einen Block, um ihn zu bewegen! Schieb zwei gleiche Blöcke zusammen!";
			TutorialTexts[3] = "Falls Du einen Fehler machst, drück den Kringel links oben, um's nochmal zu versuchen!";
			TutorialTexts[4] = "Wenn Du wenige Züge brauchst, bekommst Du mehr Sterne. Also überleg gut!";
			TutorialTexts[5] = "Willst Du den letzten Zug wiederholen? Dann drück den Pfeil oben links!";
			
			//Tutorial 2 (11 - 18)
			TutorialTexts[12] = "Manchmal gibt es mehr als drei Blöcke. Schieb den oberen Block in die Lücke!";
			
			//Tutorial 3 (21 - 28)
			TutorialTexts[22] = "Komisch, diese Kisten sehen schwerer aus. Probier mal aus, was passiert...";
			TutorialTexts[24] = "Vielleicht ist es manchmal einfacher, ein paar Kisten kaputt zu machen?!";
			TutorialTexts[27] = "Die Kisten sehen ja leicht aus...";
			
			//Tutorial 4 (31 - 38)
			TutorialTexts[32] = "Hey, guck mal, ein Knopf! Darf ich den drücken? Bitte!";
			TutorialTexts[33] = "Was wohl die Zahlen bedeuten?";
			
			//Tutorial 5 (41 - 48)
			TutorialTexts[42] = "Ist das ein Aufzug? Huuuuuiiiiii!";
			TutorialTexts[43] = "Ob wir den Aufzug wohl irgendwie steuern können?";
			
			//Tutorial 6 (51)
			TutorialTexts[51] = "Neue Levels kommen bald. Versprochen!";
		}
	}
}
