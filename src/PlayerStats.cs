/*
 * Holds save data that outlives scene changes: the active world, the static Language, stars and
 * tries for 100 levels, and the sound setting. Start fills defaults, then loads through ES2 when
 * an activeWorld key exists and marks NotFirstPlay; on a first run, a German system language
 * switches Language to 1. SaveGame and LoadGame use the same five keys.
 */
using UnityEngine;

public class PlayerStats : MonoBehaviour {

	private LanguageManager languageManager;

	/// <summary>
	/// Static so other scripts read it as PlayerStats.Language; 0 selects English texts elsewhere,
	/// and any other value selects German.
	/// </summary>
	public static int Language;

	public bool NotFirstPlay;
	public int ActiveWorld;

	public int[] LevelStars;
	public int[] LevelTries;
	public bool SoundOff;

	// Use this for initialization
	void Awake ()
	{
		DontDestroyOnLoad (gameObject);
	}

	void Start () 
	{
		languageManager = GetComponent<LanguageManager> ();

		Language = 0;

		ActiveWorld = 1;
		SoundOff = false;

		LevelStars = new int[100];
		LevelTries = new int[100];

		for(int i = 0; i < LevelStars.Length; ++i)
		{
			LevelStars[i] = 0;
			LevelTries[i] = 1;
		}

		if(ES2.Exists("activeWorld"))
		{
			LoadGame ();
			NotFirstPlay = true;
		}

		if(!NotFirstPlay)
		{
			if(Application.systemLanguage.ToString () == "German")
			{
				// ChangeLanguage also calls SaveGame, so a first run on a German system writes a
				// save at once.
				ChangeLanguage ();
				languageManager.GetTexts(Language);
			}
			else
			{
				languageManager.GetTexts(Language);
			}
		}

		if(SoundOff)
		{
			AudioListener.volume = 0.0f;
		}
		else
		{
			AudioListener.volume = 1.0f;
		}
	}

	public void ChangeLanguage()
	{
		if(Language == 0)
		{
			Language = 1;
		}
		else
		{
			Language = 0;
		}

		languageManager.GetTexts (Language);
		SaveGame ();
	}

	public void SaveGame()
	{
		ES2.Save (ActiveWorld, "activeWorld");

		ES2.Save (Language, "language");

		ES2.Save (LevelStars, "levelStars");
		ES2.Save (LevelTries, "levelTries");

		ES2.Save (SoundOff, "soundOff");
	}

	public void LoadGame()
	{
		ActiveWorld = ES2.Load<int> ("activeWorld");

		Language = ES2.Load<int> ("language");

		LevelStars = ES2.LoadArray<int>("levelStars");
		LevelTries = ES2.LoadArray<int>("levelTries");

		SoundOff = ES2.Load<bool> ("soundOff");

		languageManager.GetTexts (Language);
	}
}
