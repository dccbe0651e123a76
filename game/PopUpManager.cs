using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The main menu's popups: a message popup whose texts the caller fills, and the quit popup.
/// </summary>
public class PopUpManager : MonoBehaviour {

	public GameObject messagePopUp, quitPopUp;
	public Text popUpHeadingText, popUpMessageText;

	public void DisplayPopUp () {
		messagePopUp.SetActive (true);
	}

	public void displayApplicationQuitPopup () {
		quitPopUp.SetActive (true);
	}

	public void closePopUpClicked () {
		messagePopUp.SetActive (false);
		quitPopUp.SetActive (false);
	}

	public void quitClicked () {
		Application.Quit ();
	}
}
