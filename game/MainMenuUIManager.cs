using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// levelIndex is a zero-based index into levelSprites, while lock keys and levelSelected are
/// one-based. Index 0 checks "level1Locked" and stores levelSelected 1.
/// </summary>
public class MainMenuUIManager : MonoBehaviour {

	public GameObject  mainMenu, selectLevel;
	public Image levelImage;
	public Sprite[] levelSprites;
	private int levelIndex;
	public GameObject levelNextArrow,levelPreviousArrow;
	public Text levelNumber,lockStatus;

	// Use this for initialization

	void Start () {
		mainMenu.gameObject.SetActive (true);

		//Show Cross promotion icon im main menu
		GameObject.Find ("CrossPromotion").GetComponent<CrossPromotion> ().showCPIcon ();
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			// Escape opens the quit popup only from the main menu panel, never from level select.
			if (mainMenu.activeInHierarchy) {
				//Show quit popup
				GameObject.Find ("PopupManager").GetComponent<PopUpManager> ().displayApplicationQuitPopup ();
			}

		}
			
		// This only clears the lock text; "LOCKED" is set only in the arrow handlers. A level
		// unlocked while this scene is open shows as unlocked on the next frame.
		if (PlayerPrefs.GetInt ("level" + (levelIndex +  1) + "Locked") == 0) {
			lockStatus.text = string.Empty;
		}

		// The arrows keep levelIndex between 0 and 9, so levelSprites needs at least 10 entries.
		// The arrow handlers do no bounds check of their own.
		if (levelIndex == 0) {
			levelPreviousArrow.gameObject.SetActive (false);
			levelNextArrow.gameObject.SetActive (true);
		}
		if (levelIndex > 0 && levelIndex < 9) {
			levelPreviousArrow.gameObject.SetActive (true);
			levelNextArrow.gameObject.SetActive (true);
		} 
		if (levelIndex == 9) {
			levelPreviousArrow.gameObject.SetActive (true);
			levelNextArrow.gameObject.SetActive (false);
		}
	}

	//Main Menu UI button Functions 
	public void PlayPressed(){
		mainMenu.gameObject.SetActive (false);
		selectLevel.gameObject.SetActive (true);

		//Hide Cross promotion icon when going to level select scene
		GameObject.Find ("CrossPromotion").GetComponent<CrossPromotion> ().hideCPIcon ();

		//Show Ads
		GameObject.Find ("AdsInAppManager").GetComponent<AdsInappManager> ().showInterstitialAd ();
		GameObject.Find ("SoundManager").GetComponent<SoundManager> ().playSound ();
	}	

	public void MoreGamesPressed(){
		GameObject.Find ("AdsInAppManager").GetComponent<AdsInappManager> ().showMoreApps ();
		GameObject.Find ("SoundManager").GetComponent<SoundManager> ().playSound ();
	}	

	public void AppOfTheDayPressed(){
		GameObject.Find ("SoundManager").GetComponent<SoundManager> ().playSound ();
	}	

	public void RateUsPressed(){
		GameObject.Find ("AdsInAppManager").GetComponent<AdsInappManager> ().showRateUs ();
		GameObject.Find ("SoundManager").GetComponent<SoundManager> ().playSound ();
	}	



	//Select Level UI button Functions 
	public void SelectLevelNextArrowPressed(){

		levelIndex += 1;
		levelImage.sprite = levelSprites [levelIndex];
		levelNumber.text = "LEVEL: " + (levelIndex+ 1 );

		// Any value other than 1, including a missing key (read as 0), shows as unlocked.
		if (PlayerPrefs.GetInt ("level" + (levelIndex + 1) + "Locked") == 1) {
			lockStatus.text = "LOCKED";
		} else {
			lockStatus.text = string.Empty;
		}
	}

	public void SelectLevelPreviousArrowPressed(){
		levelIndex -= 1;		
		levelImage.sprite = levelSprites [levelIndex];
		levelNumber.text = "LEVEL: " + (levelIndex + 1 );

		if (PlayerPrefs.GetInt ("level" + (levelIndex + 1 )+ "Locked") == 1) {
			lockStatus.text = "LOCKED";
		} else {
			lockStatus.text = string.Empty;
		}
	}


	public void SelectLevelBackPressed(){


		selectLevel.gameObject.SetActive (false);
		mainMenu.gameObject.SetActive (true);

		//Show Cross promotion icon im main menu
		GameObject.Find ("CrossPromotion").GetComponent<CrossPromotion> ().showCPIcon ();
		GameObject.Find ("SoundManager").GetComponent<SoundManager> ().playSound ();
	}	

	public void SelectLevelNextButtonPressed(){
		// A missing key reads as 0, so a level with no stored lock entry is playable. Only an
		// explicit 1 shows the popup; any other value does nothing.
		if (PlayerPrefs.GetInt ("level" + (levelIndex + 1) + "Locked") == 0) {
			PlayerPrefs.SetInt ("levelSelected", (levelIndex + 1));
			PlayerPrefs.Save ();
			Application.LoadLevel (1);
		} else if (PlayerPrefs.GetInt ("level" + (levelIndex + 1) + "Locked") == 1) {
			// Heading and message are set after DisplayPopUp on the same PopUpManager.
			GameObject.Find ("PopupManager").GetComponent<PopUpManager> ().DisplayPopUp ();
			GameObject.Find ("PopupManager").GetComponent<PopUpManager> ().popUpHeadingText.text = "Sorry";
			GameObject.Find ("PopupManager").GetComponent<PopUpManager> ().popUpMessageText.text = "Unlock this level by playing the previous levels first";
			GameObject.Find ("SoundManager").GetComponent<SoundManager> ().playSound ();
			GameObject.Find ("SoundManager").GetComponent<SoundManager> ().playSound ();
		}
	}

	public void PrivacyClick(){
		GameObject.Find ("AdsInAppManager").GetComponent<AdsInappManager>().ShowPrivacyPolicy();
	}

  
}
