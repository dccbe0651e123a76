using UnityEngine;

/// <summary>
/// Single music player that survives scene loads; copies from reloaded scenes destroy themselves.
/// </summary>
public class MusicManager : MonoBehaviour {

	public AudioClip[] songs;
	public int currentSong;

	private static MusicManager instance = null;

	void Awake(){
		if(instance){
			DestroyImmediate(gameObject); 
		}else{
			DontDestroyOnLoad(gameObject);
			instance = this;
		}

	}
	// Use this for initialization
	void Start () {
		DontDestroyOnLoad(gameObject);
	}
	
	// Update is called once per frame
	void Update () {
		// Restarts playback whenever the source stops, replaying the same index. Wrapping first
		// keeps the index in range: 5 with 3 songs plays songs[2].
		if (!GetComponent<AudioSource> ().isPlaying) {
			currentSong=currentSong%(songs.Length);
			GetComponent<AudioSource>().clip = songs[currentSong];
			GetComponent<AudioSource>().Play();
		}
	}

	void OnDestroy(){
		// Manage the singleton
		if (instance == this)
			instance = null;
	}

	public void pauseMusic(){
		gameObject.GetComponent<AudioSource>().enabled = false;
	}
	
	public void resumeMusic(){
		gameObject.GetComponent<AudioSource>().enabled = true;
	}

	public void changeMusic(){
		GetComponent<AudioSource>().Stop ();
		// Advances and wraps, so with 3 songs index 2 goes back to 0.
		if (currentSong < songs.Length -1) {
			currentSong++;
		} else {
			currentSong = 0;
		}
		GetComponent<AudioSource>().clip = songs[currentSong];
		GetComponent<AudioSource>().Play();
	}
}
