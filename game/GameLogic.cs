/*
 * Sets up the chosen level when the scene starts and keeps the on-screen counters current. Start
 * reads the saved level number, activates the matching child of levelsContainer, counts its
 * Enemies children, places and turns the helicopter at the level's SpawnPoint, passes the count to
 * the Player component, then starts the helicopter along its spline. Update shows kills over
 * total, and health as a slider value. WinGame and LoseGame load scene 3 or 4 after three seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameLogic : MonoBehaviour
{
    public GameObject helicopter;
    public GameObject Player;
    public GameObject mainPlayer;
    public Slider healthSlider;
    public GameObject levelsContainer;
    GameObject currentLevelGameObject;
    int level;
    public Text enemyCount;
    [HideInInspector]
    public int enemiesKilled;
    int enemiesToKill;
    //add initial y rotation based on level, so in level 2 for example the helicopter spawn will be turned 180 degrees on the y axis
    public float[] yAngles;
    // Use this for initialization
    void Start()
    {

        // The level should be 1 or higher, because yAngles is indexed with level - 1. If no child
        // is named Level_<level>, currentLevelGameObject stays null and the next loop fails.
        level = PlayerPrefs.GetInt("levelSelected");
        foreach (Transform child in levelsContainer.transform)
        {
            if (child.name == "Level_" + level)
            {
                child.gameObject.SetActive(true);
                currentLevelGameObject = child.gameObject;
            }
        }

        foreach (Transform t in currentLevelGameObject.transform)
        {
            if (t.name == "Enemies")
            {
                // Only the direct children of Enemies are counted.
                enemiesToKill = t.childCount;
            }
        }

        foreach (Transform t in currentLevelGameObject.transform)
        {
            if (t.name == "SpawnPoint")
            {

                helicopter.transform.localPosition = t.position;
                // Only the y angle comes from yAngles, while x and z keep the spawn point's own
                // rotation. For example, level 2 uses yAngles[1].
                helicopter.transform.localEulerAngles = new Vector3(t.localEulerAngles.x, yAngles[level - 1], t.localEulerAngles.z);

            }
        }


        GetComponent<Player>().totalEnemiesToKill = enemiesToKill;

        SetStartWaypoint();
    }


    // Update is called once per frame
    void Update()
    {

        enemyCount.text = "" + enemiesKilled + "/" + enemiesToKill;
        // Health is divided by 100f, so a health of 75 fills the slider to 0.75.
        healthSlider.value = GetComponent<Player>().health / 100f;
    }

    public void MovePlayer()
    {
        mainPlayer.GetComponent<SWS.splineMove>().StartMove();
    }

    /// <summary>
    /// Callers must run this with StartCoroutine, because calling it directly runs none of its
    /// body.
    /// </summary>
    public IEnumerator WinGame()
    {
        yield return new WaitForSeconds(3);
        Application.LoadLevel(3);
    }

    public IEnumerator LoseGame()
    {
        yield return new WaitForSeconds(3);
        Application.LoadLevel(4);
    }

    public void SetStartWaypoint()
    {
        // Levels outside 1 to 10 keep whatever startPoint the helicopter already had.
        if (level == 1)
        {
            helicopter.GetComponent<SWS.splineMove>().startPoint = 0;
        }
        else if (level == 2)
        {
            helicopter.GetComponent<SWS.splineMove>().startPoint = 0;
        }
        else if (level == 3)
        {
            helicopter.GetComponent<SWS.splineMove>().startPoint = 0;
        }
        else if (level == 4)
        {
            helicopter.GetComponent<SWS.splineMove>().startPoint = 8;
        }
        else if (level == 5)
        {
            helicopter.GetComponent<SWS.splineMove>().startPoint = 8;
        }
        else if (level == 6)
        {
            helicopter.GetComponent<SWS.splineMove>().startPoint = 0;
        }
        else if (level == 7)
        {
            helicopter.GetComponent<SWS.splineMove>().startPoint = 16;
        }
        else if (level == 8)
        {

            helicopter.GetComponent<SWS.splineMove>().startPoint = 23;
        }
        else if (level == 9)
        {
            helicopter.GetComponent<SWS.splineMove>().startPoint = 31;

        }
        else if (level == 10)
        {

            Debug.Log("level10");
            helicopter.GetComponent<SWS.splineMove>().startPoint = 23;
        }

        // The move starts only after startPoint is set, so the chosen waypoint takes effect.
        helicopter.GetComponent<SWS.splineMove>().StartMove();

    }

}
