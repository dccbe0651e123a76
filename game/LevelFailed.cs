/*
 * Builds the level-failed screen: it turns music back on, shows the play time saved during the
 * level, and requests cross promotion and an interstitial. Each button then loads a scene or opens
 * more apps and plays the click sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelFailed : MonoBehaviour {

	public Text timeSpentText;
	// Use this for initialization
	void Start () {
		GameObject.Find ("MusicManager").GetComponent<MusicManager> ().resumeMusic ();
		// Rounds to whole seconds, so a saved 42.6 shows as "43 SEC".
		timeSpentText.text = ("" + Mathf.RoundToInt (PlayerPrefs.GetFloat ("timeSpentInGame"))) + " SEC";
		
		//Show cross Promotion
		GameObject.Find ("CrossPromotion").GetComponent<CrossPromotion> ().showCPInterstatial ();
		
		//Show Ads
		GameObject.Find ("AdsInAppManager").GetComponent<AdsInappManager> ().showInterstitialAd ();
	}
	public void mainMenuClicked(){
		Application.LoadLevel (0);
		GameObject.Find ("SoundManager").GetComponent<SoundManager>().playSound ();
	}	

	public void moreAppsClicked(){
		GameObject.Find ("AdsInAppManager").GetComponent<AdsInappManager> ().showMoreApps ();
		GameObject.Find ("SoundManager").GetComponent<SoundManager> ().playSound ();
	}

	public void replayClicked(){
		Application.LoadLevel (1);
		GameObject.Find ("SoundManager").GetComponent<SoundManager>().playSound ();
	}	

}
