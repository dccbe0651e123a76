/*
 * Keeps one copy of this object alive across scene loads. On the first launch it also writes
 * default level-lock flags and level times to PlayerPrefs. Awake removes duplicates before Start
 * runs, and OnDestroy clears the static reference so a later copy can register.
 */
using UnityEngine;

public class GlobalGameObject : MonoBehaviour {

	private static GlobalGameObject instance = null;

	void Awake()
	{
		// A second copy, such as one from reloading the scene that holds this object, is destroyed
		// at once and returns before replacing the stored instance.
		if (instance) 
		{
			DestroyImmediate (gameObject);
			return;
		} 
		else 
		{
			DontDestroyOnLoad (gameObject);
			instance = this;
		}
	}
	
	// Use this for initialization
	void Start () {
		// Defaults are written only while the marker key is absent, so later launches keep saved
		// progress.
		if (!PlayerPrefs.HasKey ("settingsDone1211"))
		{

			PlayerPrefs.SetInt ("settingsDone1211", 2000);

			// Level 1 starts at 0 and every other level at 1.
			PlayerPrefs.SetInt("level1Locked", 0);
			PlayerPrefs.SetInt("level2Locked", 1);
			PlayerPrefs.SetInt("level3Locked", 1);
			PlayerPrefs.SetInt("level4Locked", 1);
			PlayerPrefs.SetInt("level5Locked", 1);
			PlayerPrefs.SetInt("level6Locked", 1);
			PlayerPrefs.SetInt("level7Locked", 1);
			PlayerPrefs.SetInt("level8Locked", 1);
			PlayerPrefs.SetInt("level9Locked", 1);
			PlayerPrefs.SetInt("level10Locked", 1);

			PlayerPrefs.SetFloat ("level1Time", 300f);
			PlayerPrefs.SetFloat ("level2Time", 400f);
			PlayerPrefs.SetFloat ("level3Time", 600f);
			PlayerPrefs.SetFloat ("level4Time", 750f);
			PlayerPrefs.SetFloat ("level5Time", 900f);
			PlayerPrefs.SetFloat ("level6Time", 1100f);
			PlayerPrefs.SetFloat ("level7Time", 1300f);
			PlayerPrefs.SetFloat ("level8Time", 1600f);
			PlayerPrefs.SetFloat ("level9Time", 1500f);
			PlayerPrefs.SetFloat ("level10Time", 1600f);

			PlayerPrefs.Save ();
		}
		
		DontDestroyOnLoad (gameObject);
	}

	void OnDestroy()
	{
		// Destroyed duplicates are not the stored instance, so they leave the reference untouched.
		if (instance == this)
			instance = null;
	}
}
