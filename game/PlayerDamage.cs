/*
 * Lowers the player's health when an enemy bullet enters this trigger, then fades a damage image
 * in and back out.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerDamage : MonoBehaviour {

	public Image damageImage;



	// Use this for initialization
	void Start () {
		fadeStart ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnTriggerEnter(Collider col)
	{
		string colliderTag = col.gameObject.tag;

		if (colliderTag == "Enemy_bullet")
		{
			GameObject.Find("ScriptManager").GetComponent<Player> ().health -= 1;
			fadeinHeadshot ();
		}
	}

	void fadeinHeadshot()
	{
		damageImage.CrossFadeAlpha (1.0f, 0.65f, true);
		// Fade-out begins one second later, after the 0.65-second fade-in has finished.
		Invoke ("fadeoutHeadshot", 1.0f);
	}

	void fadeoutHeadshot()
	{
		damageImage.CrossFadeAlpha (0.0f, 0.65f, true);
	}

	void fadeStart()
	{
		damageImage.CrossFadeAlpha (0.0f, 0.0f, false);
	}
		
}
