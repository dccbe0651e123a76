using UnityEngine;
[System.Serializable]

/// <summary>
/// This script spawns effects based on raycast hit and changes them with button press.
/// Attach this script as a parent object to a couple of empty game objects where effects should spawn. This script handles their positioning.
/// </summary>
public class MGE_effectCaster : MonoBehaviour
{
    /// <summary>
    /// The impact effect takes this object's position and rotation.
    /// </summary>
    public GameObject moveThis;//a game object with this script attached that is used to generate impact effect at a certain point using raycast.
    RaycastHit hit;
    float cooldown = 0;//the cooldown between spawning new effects.
    float changeCooldown = 0;//the cooldown for changing effects to avoid many changes at once, when button is pressed.
    float rndNr;

    //used for effect spawning places different for different types of effects. Parent should be this object.
    public GameObject muzzleEffectPlace;
    public GameObject cartridgeEffectPlace;

    //flash effects show the discharge of bullet from the gun (light,sparks,smoke... whatever you think)
    public GameObject[] muzzleEffect;
    int muzzleEffectSelected = 0;

    //eject effect shows the remain of a cartridge being disposed as bullet forces its way out
    public GameObject[] cartridgeEffect;
    int cartridgeEffectSelected = 0;

    //impact effect shows the collision point at which bullet hit the object/character. 
    public GameObject[] impactEffect;
    int impactEffectSelected = 0;

    public virtual void Start()
    {
    }

    public virtual void Update()
    {

        //decrease cooldowns over time.
        if (cooldown > 0) cooldown -= Time.deltaTime;
        // Cooldowns only count down while positive, so they settle at zero or just below it.
        if (changeCooldown > 0) changeCooldown -= Time.deltaTime;
        //raycast
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(ray, out hit))
        {

        }
		// The scene needs an object named "ScriptManager" that carries a Player component. It is
		// looked up again on every frame.
		Player player = GameObject.Find ("ScriptManager").GetComponent<Player> ();        //spawning new effects.
        // Effects spawn only once the cooldown has run out. Adding 0.3 instead of setting it keeps
        // the time overshot in the last frame, so -0.02 becomes 0.28 and the average rate stays
        // near one volley per 0.3 seconds.
        if (player.isFireOpen && cooldown <= 0)
        {
            //attach a muzzle effect to the parent of this object...
            GameObject muzzleClone = (GameObject)Instantiate(muzzleEffect[muzzleEffectSelected], muzzleEffectPlace.transform.position, muzzleEffectPlace.transform.rotation);
            // Parenting keeps the muzzle effect on the barrel as it moves. The impact and
            // cartridge clones have no parent, so they stay where they spawned in world space.
            muzzleClone.transform.parent = muzzleEffectPlace.transform;
            //spawn impact effect on the point of raycast impact.            
            Instantiate(impactEffect[impactEffectSelected], moveThis.transform.position, moveThis.transform.rotation);
            //spawn a cartridge effect at its place, left in world space.
            Instantiate(cartridgeEffect[cartridgeEffectSelected], cartridgeEffectPlace.transform.position, cartridgeEffectPlace.transform.rotation);

            //set cooldown after effects are spawned.
            cooldown += 0.3f;
        }

        //effect change controls that also act as examples of effect changing.
        if (Input.GetKeyDown("w") && changeCooldown <= 0)
        {
            muzzleEffectSelected++;
            // Stepping past the last effect wraps to the first; with 3 effects, index 2 goes to 0.
            // Each effect array needs at least one entry, because the selected index is used
            // directly when spawning.
            if (muzzleEffectSelected > muzzleEffect.Length - 1) muzzleEffectSelected = 0;
            // All six keys share this 0.1 second cooldown, so a change ignores any other key
            // pressed within that time.
            changeCooldown = 0.1f;
        }
        if (Input.GetKeyDown("s") && changeCooldown <= 0)
        {
            muzzleEffectSelected--;
            // Stepping back from the first effect wraps to the last.
            if (muzzleEffectSelected < 0) muzzleEffectSelected = muzzleEffect.Length - 1;
            changeCooldown = 0.1f;
        }
        if (Input.GetKeyDown("e") && changeCooldown <= 0)
        {
            impactEffectSelected++;
            if (impactEffectSelected > impactEffect.Length - 1) impactEffectSelected = 0;
            changeCooldown = 0.1f;
        }
        if (Input.GetKeyDown("d") && changeCooldown <= 0)
        {
            impactEffectSelected--;
            if (impactEffectSelected < 0) impactEffectSelected = impactEffect.Length - 1;
            changeCooldown = 0.1f;
        }
        if (Input.GetKeyDown("r") && changeCooldown <= 0)
        {
            cartridgeEffectSelected++;
            if (cartridgeEffectSelected > cartridgeEffect.Length - 1) cartridgeEffectSelected = 0;
            changeCooldown = 0.1f;
        }
        if (Input.GetKeyDown("f") && changeCooldown <= 0)
        {
            cartridgeEffectSelected--;
            if (cartridgeEffectSelected < 0) cartridgeEffectSelected = cartridgeEffect.Length - 1;
            changeCooldown = 0.1f;
        }
        
    }
}
