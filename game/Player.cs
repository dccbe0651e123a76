using UnityEngine;

/// <summary>
/// Fires while the screen is held: an enemy under the pointer is destroyed and counted. Starts the
/// win once every enemy is down, and the loss once health is gone.
/// </summary>
public class Player : MonoBehaviour {

	public int health = 100;
	[HideInInspector]
	public int totalEnemiesToKill;
	[HideInInspector]
	public bool isFireOpen;
	private bool gameOver;

	// Update is called once per frame
	void Update () {
		isFireOpen = Input.GetMouseButton (0);
		RaycastHit hit;
		if (isFireOpen && Physics.Raycast (Camera.main.ScreenPointToRay (Input.mousePosition), out hit)) {
			// Enemies are the children of the level's "Enemies" object, as GameLogic counts them.
			if (hit.transform.parent != null && hit.transform.parent.name == "Enemies") {
				Destroy (hit.transform.gameObject);
				GetComponent<GameLogic> ().enemiesKilled++;
			}
		}

		if (gameOver) {
			return;
		}
		if (GetComponent<GameLogic> ().enemiesKilled >= totalEnemiesToKill) {
			gameOver = true;
			StartCoroutine (GetComponent<GameLogic> ().WinGame ());
		} else if (health <= 0) {
			gameOver = true;
			StartCoroutine (GetComponent<GameLogic> ().LoseGame ());
		}
	}
}
