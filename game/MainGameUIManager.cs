/*
 * Runs the in-level countdown and pause menu. Start pauses music and reads the time limit stored
 * under the selected level's "level{N}Time" key. Update then counts down, records elapsed time for
 * the failure screen, and starts GameLogic.LoseGame once the timer drops below zero. Pausing by
 * Escape or button freezes time with timeScale 0 and requests an interstitial.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainGameUIManager : MonoBehaviour {

	public GameObject pauseContainer;
	public Text timeRemaining;

	/// <summary>
	/// Both counters advance by scaled deltaTime, so neither moves while timeScale is 0.
	/// </summary>
	private float timer;
	private float timeSpend;

	// Use this for initialization
	void Start () {
		GameObject.Find ("MusicManager").GetComponent<MusicManager>().pauseMusic ();

		// A stored level time of 90 shows as "01:30".
		string minutes = Mathf.Abs(Mathf.Floor(PlayerPrefs.GetFloat ("level" + PlayerPrefs.GetInt ("levelSelected") + "Time")  / 60)).ToString("00"); 
		string seconds = Mathf.Abs(Mathf.Floor(PlayerPrefs.GetFloat ("level" + PlayerPrefs.GetInt ("levelSelected") + "Time")  % 60)).ToString("00");
		string displayTime = minutes+ ":" + seconds;
		timeRemaining.text = displayTime;
		timer = PlayerPrefs.GetFloat ("level" + PlayerPrefs.GetInt ("levelSelected") + "Time");
	}
	// Update is called once per frame
	void Update () {

		//Update timer
		timer -= Time.deltaTime;
		timeSpend += Time.deltaTime;
		// Saved every frame so LevelFailed can read it after the scene changes.
		PlayerPrefs.SetFloat("timeSpentInGame",timeSpend);
		PlayerPrefs.Save ();
		// A timer of 75.4 shows as "01:15".
		string minutes = Mathf.Abs(Mathf.Floor(timer / 60)).ToString("00"); 
		string seconds = Mathf.Abs(Mathf.Floor(timer % 60)).ToString("00");
		string displayTime = minutes+ ":" + seconds;
		timeRemaining.text = displayTime;

		//Call Lose Game from Game logic Script 
		if (timer < 0) {
			StartCoroutine (GetComponent<GameLogic>().LoseGame());
		}

		//Pause Game
		if (!pauseContainer.activeInHierarchy) {
			// Escape only pauses while the panel is hidden, so pressing it again does not request
			// another ad.
			if (Input.GetKeyDown (KeyCode.Escape)) {
				pauseContainer.gameObject.SetActive (true);
				Time.timeScale = 0;
				
				//Show Ads
				GameObject.Find ("AdsInAppManager").GetComponent<AdsInappManager> ().showInterstitialAd ();
			}
		}



	}

	public void PauseClicked(){
		pauseContainer.gameObject.SetActive (true);

		//Show Ads
		GameObject.Find ("AdsInAppManager").GetComponent<AdsInappManager> ().showInterstitialAd ();
		Time.timeScale = 0;
	}

	public void ResumeClicked(){
		pauseContainer.gameObject.SetActive (false);
		Time.timeScale = 1;
	}

	public void ReplayClicked(){
		Application.LoadLevel (1);
	}
	public void MainMenuClicked(){
		// Music was disabled in Start, so it is turned back on before leaving.
		GameObject.Find ("MusicManager").GetComponent<MusicManager>().resumeMusic ();
		Application.LoadLevel (0);
	}
	
}
