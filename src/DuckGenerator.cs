/*
 * Runs the duck-hunting scene: it spawns ducks at five transform points, updates the score labels,
 * and switches the game's UI panels between play, pause, level complete and level failed. Start
 * carries the last score into the saved high score, arms the bow for endless or level mode, and
 * places three opening ducks. Each frame, Update consumes static flags (Pos1–Pos5, lfail,
 * DuckAI.ducksound) that other scripts raise, clearing each flag before acting so every request is
 * handled once. Two countdown timers add special ducks at Point2, and GameMenu handles button
 * presses by string.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
/// <summary>
/// This Class Generates the The ducks at 5 different Positiona 
/// He Also control the gui options Of the Game ....  
/// </summary>
public class DuckGenerator : MonoBehaviour
{
    /// <summary>
    /// Seconds left until the next duck from Lduck spawns at Point2; Update resets it to 30 after
    /// each spawn.
    /// </summary>
    public float LDuckTimer = 30f;

    /// <summary>
    /// Same countdown as LDuckTimer, but for the Gduck prefabs, on a 60-second cycle.
    /// </summary>
    public float GDuckTimer = 60f;
    public Transform Point1;
    /// <summary>
    /// Each PointNDucks array is indexed with Random.Range(0, 3), so it needs at least three
    /// prefabs.
    /// </summary>
    public GameObject[] Point1Ducks;
    public Transform Point2;
    public GameObject[] Point2Ducks;
    public Transform Point3;
    public GameObject[] Point3Ducks;
    public Transform Point4;
    public GameObject[] Point4Ducks;
    public Transform Point5;
    public GameObject[] Point5Ducks;
    /// <summary>
    /// Gduck and Lduck are indexed with Random.Range(0, 5), so each needs at least five prefabs.
    /// </summary>
    public GameObject[] Gduck;
    public GameObject[] Lduck;
    /// <summary>
    /// Static spawn requests set from outside; each one is cleared in Update as soon as it has been
    /// read.
    /// </summary>
    public static bool Pos1, Pos2, Pos3, Pos4, Pos5;

   

    public Text DuckScore;
    public Text LevelsScore;
    public static int LScore;

    public Text shoot;
    public static bool next;

    /// <summary>
    /// Indices used here: 0 level complete, 1 level failed, 2 pause, 3 the panel shown during play,
    /// and 4 is hidden when a mode starts.
    /// </summary>
    public GameObject[] Panels;
    public static bool lfail, lcom;

    public GameObject BOW;

    public AudioClip duck;

    /// <summary>
    /// This is never assigned, so Instance returns null.
    /// </summary>
    private static DuckGenerator instance = null;
    public static DuckGenerator Instance
    {
        get
        {
            return instance;
        }
    }
   
    void Start()
    {
        AdsManager.Instance.HideBanner();


        // Promotes the last run's score "LS" to "HS" when it is higher, e.g. LS 12 and HS 8 give
        // HS 12. LS is then zeroed so the same score is not compared again.
        if(PlayerPrefs.GetInt("LS")>PlayerPrefs.GetInt("HS"))
        {
            PlayerPrefs.SetInt("HS", PlayerPrefs.GetInt("LS"));
            Debug.Log(PlayerPrefs.GetInt("LS"));
        }

        DuckScore.text = "HighScore: " + PlayerPrefs.GetInt("HS");

        PlayerPrefs.SetInt("LS", 0);

        if(GuiMAnager.endless)
        {
            
            Panels[4].SetActive(false);
            Panels[3].SetActive(true);
            BOW.SetActive(true);
            // Endless mode adds a flat 200 arrows to whatever the bow already holds.
            bowAndArrow.Instance.arrows += 200;
            bowAndArrow.Instance.startGame();
        }

        if(GuiMAnager.levelsCheck)
        {
            BOW.SetActive(true);
            // Level mode gives five arrows more than the kill target, e.g. target 5 gives 10 extra
            // arrows.
            bowAndArrow.Instance.arrows += Shashkay.Instance.target + 5;
            bowAndArrow.Instance.startGame();
            Panels[4].SetActive(false);
            Panels[3].SetActive(true);
           

            Time.timeScale = 1;
          

        }




        // Random.Range with int bounds excludes the upper bound, so only prefabs 0–2 are chosen.
        Instantiate(Point1Ducks[Random.Range(0, 3)], Point1.transform.position, Quaternion.identity);
        Instantiate(Point3Ducks[Random.Range(0, 3)], Point3.transform.position, Quaternion.identity);
        Instantiate(Point4Ducks[Random.Range(0, 3)], Point4.transform.position, Quaternion.identity);
    }

    /// <summary>
    /// Any string other than the five handled here does nothing.
    /// </summary>
    public void GameMenu(string btn)
    {
        if (btn == "pause")
        {
            // A timeScale of 0 also freezes the Time.deltaTime countdowns in Update, so no timed
            // ducks spawn while paused.
            Time.timeScale = 0f;
            Panels[2].SetActive(true);
            Panels[3].SetActive(false);
            BOW.SetActive(false);
            AdsManager.Instance.ShowBannerAtTopRight();
            AdsManager.Instance.ShowUnityAddAndAdmob();


        }
        else if (btn == "resume")
        {
           
            Time.timeScale = 1f;
            Panels[2].SetActive(false);
            Panels[3].SetActive(true);
            BOW.SetActive(true);
            AdsManager.Instance.HideBanner();
        }
        else if (btn == "home")
        {
            SceneManager.LoadScene("mainmenu");
            Time.timeScale = 1;
            Panels[2].SetActive(false);
            GuiMAnager.levelsCheck = false;
            GuiMAnager.endless = false;
            // Static counters outlive the scene load, so they are reset here by hand.
            rotateArrow.hunted = 0;
            LScore = 0;
            DuckAI.duckvalue = 10;
            AdsManager.Instance.ShowBannerAtTopRight();

        }
        else if (btn == "restart")
        {
            rotateArrow.hunted = 0;
            LScore = 0;
            DuckAI.duckvalue = 10;
            Application.LoadLevel(Application.loadedLevel);
            Time.timeScale = 1f;
            Panels[0].SetActive(false);
            Panels[1].SetActive(false);
            Panels[2].SetActive(false);
            Panels[3].SetActive(true);
            BOW.SetActive(true);
            AdsManager.Instance.HideBanner();
        }
        else if (btn == "next")
        {
            SceneManager.LoadScene("mainmenu");
            Time.timeScale = 1;
            Panels[0].SetActive(false);
            Panels[1].SetActive(false);
            Panels[2].SetActive(false);
            BOW.SetActive(false);
            GuiMAnager.levelsCheck = false;
            GuiMAnager.endless = false;
            rotateArrow.hunted = 0;
            LScore = 0;
            DuckAI.duckvalue = 10;
            AdsManager.Instance.HideBanner();
            AdsManager.Instance.Nativealargedestroy();
        }

    }
    void Update()
    {
        LevelsScore.text = "Score: " + LScore;


        shoot.text = "Hunted: " + rotateArrow.hunted;

        if(DuckAI.ducksound)
        {
           
            DuckAI.ducksound = false;
            GetComponent<AudioSource>().PlayOneShot(duck);
        }

        // Resetting hunted to 0 below makes this check false on the next frame, so the
        // level-complete steps run only once.
        if (rotateArrow.hunted >= Shashkay.Instance.target && GuiMAnager.levelsCheck)
        {

            AdsManager.Instance.ShowBannerAtTopRight();
            AdsManager.Instance.ShowUnityAddAndAdmob();
            Shashkay.Instance.target = 5;
            rotateArrow.hunted = 0;
            Debug.Log("sjsfghsdfgfhdghfgsdhfshgdhsfgdhsf");
            Time.timeScale = 0f;
            Panels[0].SetActive(true);
            Panels[3].SetActive(false);
            BOW.SetActive(false);
            DuckAI.duckvalue = 10;

            next = true;

            // Saves the current level as the furthest reached only when it is higher than the
            // stored value.
            if (GuiMAnager.levels > PlayerPrefs.GetInt("levels"))
            {
                PlayerPrefs.SetInt("levels", GuiMAnager.levels);
            }


        }


        // Raised by other code when a level is lost; it is cleared first so the fail panel and ads
        // are triggered once.
        if (lfail)
        {
            lfail = false;
            AdsManager.Instance.ShowBannerAtTopRight();
            AdsManager.Instance.ShowUnityAddAndAdmob();
            Panels[1].SetActive(true);
            Panels[3].SetActive(false);
            BOW.SetActive(false);
            Time.timeScale = 0f;

        }

       
        if (Pos1)
        {
            Pos1 = false;
            // Each flag spawns at a point that differs from its own number, e.g. Pos1 spawns at
            // Point4. The duck's animation speed is randomised between 0.5 and 1.5.
            GameObject newDuck = Instantiate(Point4Ducks[Random.Range(0, 3)], Point4.transform.position, Quaternion.identity);
            newDuck.GetComponent<Animator>().speed = Random.Range(0.5f, 1.5f);
        }
        if (Pos2)
        {
            Pos2 = false;

            GameObject newDuck = Instantiate(Point5Ducks[Random.Range(0, 3)], Point5.transform.position, Quaternion.identity);
            // Pos2 is the only flag that spawns two ducks; this second one keeps its prefab's
            // default animator speed.
            Instantiate(Point3Ducks[Random.Range(0, 3)], Point3.transform.position, Quaternion.identity);

            newDuck.GetComponent<Animator>().speed = Random.Range(0.5f, 1.5f);

        }
        if (Pos3)
        {
            Pos3 = false;
            GameObject newDuck = Instantiate(Point2Ducks[Random.Range(0, 3)], Point2.transform.position, Quaternion.identity);
            
            newDuck.GetComponent<Animator>().speed = Random.Range(0.5f, 1.5f);
        }
        if (Pos4)
        {
            Pos4 = false;
            GameObject newDuck = Instantiate(Point1Ducks[Random.Range(0, 3)], Point1.transform.position, Quaternion.identity);
            
            
            newDuck.GetComponent<Animator>().speed = Random.Range(0.5f, 1.5f);
        }
        if (Pos5)
        {
            Pos5 = false;
            GameObject newDuck = Instantiate(Point3Ducks[Random.Range(0, 3)], Point3.transform.position, Quaternion.identity);
            newDuck.GetComponent<Animator>().speed = Random.Range(0.5f, 1.5f);
        }
        // Counts down while the timer is between 0 and 30. Once a frame's subtraction drives it
        // below 0, the next frame spawns a duck and resets the timer to 30.
        if(LDuckTimer>=0&&LDuckTimer<=30)
         {
            LDuckTimer -= Time.deltaTime;

        }else if(LDuckTimer<0)
        {
            GameObject newDuck = Instantiate(Lduck[Random.Range(0, 5)], Point2.transform.position,Quaternion.identity);
            
            newDuck.GetComponent<Animator>().speed = Random.Range(0.5f, 1.5f);
            LDuckTimer = 30f;



        }
        // Same cycle as LDuckTimer, with a 60-second window for the Gduck prefabs.
        if (GDuckTimer >= 0 && GDuckTimer <= 60)
        {
            GDuckTimer -= Time.deltaTime;

        }
        else if (GDuckTimer < 0)
        {
            GameObject newDuck = Instantiate(Gduck[Random.Range(0, 5)], Point2.transform.position, Quaternion.identity);

            newDuck.GetComponent<Animator>().speed = Random.Range(0.5f, 1.5f);
            GDuckTimer = 60f;



        }
    }   
}
