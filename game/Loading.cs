using UnityEngine;

public class Loading : MonoBehaviour {
	
	// Update is called once per frame
	void Update () {
		// Loads scene 2 only once it is fully streamed (progress 1).
		if (Application.GetStreamProgressForLevel(2) == 1) {
			// Pause leaves timeScale at 0, and Replay routes through this scene, so the reset must
			// happen before gameplay loads.
			Time.timeScale = 1;
			Application.LoadLevel (2);
		}
	}
}
