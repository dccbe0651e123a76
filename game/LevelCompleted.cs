using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Win screen: unlocks the next level, resumes the menu music and shows cross-promotion and an
/// interstitial.
/// </summary>
public class LevelCompleted : MonoBehaviour {

	public Text rewardText;
	private int levelCleared;

	// Use this for initialization
	void Start () {

		GameObject.Find ("MusicManager").GetComponent<MusicManager> ().resumeMusic ();
		levelCleared = PlayerPrefs.GetInt ("levelSelected");
		rewardText.text = "LEVEL " + (levelCleared + 1);


		// With levelSelected 3, the text reads "LEVEL 4" and key "level4Locked" is
		// set to 0.
		levelCleared +=1;
		PlayerPrefs.SetInt ("level" + levelCleared + "Locked", 0);
		PlayerPrefs.Save ();

		//Show cross Promotion
		GameObject.Find ("CrossPromotion").GetComponent<CrossPromotion> ().showCPInterstatial ();

		//Show Ads
		GameObject.Find ("AdsInAppManager").GetComponent<AdsInappManager> ().showInterstitialAd ();

	}

	public void mainMenuClicked(){
		// Scene 0 is the main menu; scene 1 is the loading scene that leads into play.
		Application.LoadLevel (0);
		GameObject.Find ("SoundManager").GetComponent<SoundManager> ().playSound ();
	}	

	public void replayClicked(){
		Application.LoadLevel (1);
		GameObject.Find ("SoundManager").GetComponent<SoundManager> ().playSound ();
	}	

	public void moreAppsClicked(){
		GameObject.Find ("AdsInAppManager").GetComponent<AdsInappManager> ().showMoreApps ();
		GameObject.Find ("SoundManager").GetComponent<SoundManager> ().playSound ();
	}	

	public void nextMissionClicked(){
		// levelSelected 10, the last level, becomes 11 above and is capped back to 10
		// here, so Next reloads that level.
		if (levelCleared > 10) {
			levelCleared = 10;
		}

		PlayerPrefs.SetInt ("levelSelected", levelCleared);
		PlayerPrefs.Save ();
		Application.LoadLevel (1);
		GameObject.Find ("SoundManager").GetComponent<SoundManager> ().playSound ();
	}	





}
