using UnityEngine;

/// <summary>
/// Single persistent click player. Each playSound restarts the clip, cutting off a click that is
/// still playing.
/// </summary>
public class SoundManager : MonoBehaviour {

	public AudioClip soundToPlay;
	private static SoundManager instance = null;

	void Awake(){
		// A copy from a reloaded scene destroys itself, leaving one click source.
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

	}
	
	void OnDestroy(){
		// Manage the singleton
		if (instance == this)
			instance = null;
	}

	public void playSound(){
		GetComponent<AudioSource> ().clip = soundToPlay;
		GetComponent<AudioSource> ().Play ();
	}
}
