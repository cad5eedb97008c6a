/*
 * Drives the menu scene's panels for a bow-and-duck shooting game: switching screens, browsing and
 * buying bows, picking a mode or level, toggling sound and loading the gameplay scene. All of it
 * runs through button callbacks on one MonoBehaviour that share the `bownum` cursor and the
 * `Panels` array, with each index standing for one screen. Progress lives in PlayerPrefs under the
 * keys "duck" (score), "levels", "sound" and "W1" to "W4" (bow ownership). The static fields carry
 * the chosen mode, level and weapon across the scene load, because statics outlive a Unity scene
 * change.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GuiMAnager : MonoBehaviour
{
    private static GuiMAnager instance;
    /// <summary>
    /// One-based index of the bow on display, from 1 to 5; `ArrowBow[bownum - 1]` is the visible
    /// model, and bows 2 to 5 map to PlayerPrefs "W1" to "W4" and to `BuyBtn[0]` to `BuyBtn[3]`.
    /// </summary>
    public int bownum = 1;
    public GameObject[] Panels;
    public static int levels;
    public static bool levelsCheck;
    public static bool endless;
    public GameObject[] ArrowBow;
    public GameObject[] Selectionbtn;
    /// <summary>
    /// Copied from `bownum` when a bow is confirmed, so it is one-based as well.
    /// </summary>
    public static int weaponNum;
    public GameObject Camera;
    public GameObject weaponbtn;
    public Text DuckScore;
    public GameObject[] BuyBtn;
    public GameObject LevelsPanels;
    public GameObject[] SoundBtn;
    /// <summary>
    /// Set just before a rewarded video is requested; this class only ever sets it to true.
    /// </summary>
    public static bool Free;
    public GameObject NetworkError;
    public static GuiMAnager Instance
    {
        get
        {
            return instance;
        }
    }
    private void Start()
    {
        AdsManager.Instance.ShowBannerAtTopRight();
        // Restores normal time, since a time scale of 0 left over from an earlier scene would also
        // stop the delayed `Invoke("loadlevel", 3)` calls from firing.
        Time.timeScale = 1;
        DuckScore.text = PlayerPrefs.GetInt("duck").ToString();
        Panels[0].SetActive(true);
        // When the static `DuckGenerator.next` flag is raised, the menu opens on the level list
        // (panel 2) instead of panel 0, and the flag is cleared so this happens once per raise.
        if (DuckGenerator.next == true)
        {
            DuckGenerator.next = false;
            Panels[0].SetActive(false);
            Panels[2].SetActive(true);
        }
        Selectionbtn[0].SetActive(false);
        if (bownum == 1)
        {
            Selectionbtn[0].SetActive(false);

            weaponbtn.GetComponent<Button>().interactable = true;

        }
        Debug.Log(PlayerPrefs.GetInt("levels"));
        // The loop is inclusive, so the stored "levels" value is the index of the highest unlocked
        // level: a value of 2 enables buttons 0, 1 and 2 and shows each one's first child. With no
        // saved value, `GetInt` returns 0 and only the first level opens.
        for (int i = 0; i <= PlayerPrefs.GetInt("levels"); i++)
        {
            Debug.Log(i);
            LevelsPanels.transform.GetChild(i).GetComponent<Button>().interactable = true;
            LevelsPanels.transform.GetChild(i).transform.GetChild(0).gameObject.SetActive(true);
        }

    }
    public void Rewardedvideo()
    {
        // The flag is raised before the ad request, so it is already set whatever the ad call
        // does.
        Free = true;
        AdsManager.Instance.Rewardedvideo();
    }
    public void sound(string btn)
    {
        // The names describe the button's current state, so pressing "Soundon" mutes. The stored
        // codes are 2 for muted and 3 for unmuted, and `Update` reapplies them every frame.
        if (btn == "Soundon")
        {
            AudioListener.pause = true;
            SoundBtn[0].SetActive(false);
            SoundBtn[1].SetActive(true);
            PlayerPrefs.SetInt("sound", 2);
        }
        else if (btn == "Soundoff")
        {
            AudioListener.pause = false;

            SoundBtn[1].SetActive(false);
            SoundBtn[0].SetActive(true);
            PlayerPrefs.SetInt("sound", 3);

        }
    }
    /// <summary>
    /// Each code steps back one screen: 1 goes from bow selection (3) to panel 0, 2 goes from the
    /// mode panel (1) to bow selection, and 3 goes from the level list (2) to the mode panel. Any
    /// code also hides the network error popup.
    /// </summary>
    public void BackBtn(int btn)
    {
        if (btn == 1)
        {
            Panels[3].SetActive(false);
            Panels[0].SetActive(true);
            Camera.SetActive(true);
            DuckScore.text = PlayerPrefs.GetInt("duck").ToString();

        }
        else if (btn == 2)
        {
            // Leaving the mode panel back to bow selection restarts the count and the view at the
            // first bow.
            ArrowBow[bownum - 1].SetActive(false);
            bownum = 1;
            ArrowBow[0].SetActive(true);
            Selectionbtn[0].SetActive(false);
            Selectionbtn[1].SetActive(true);
            Panels[1].SetActive(false);
            Panels[3].SetActive(true);
            Camera.SetActive(false);
            DuckScore.text = PlayerPrefs.GetInt("duck").ToString();

        }
        else if (btn == 3)
        {
            Panels[2].SetActive(false);
            Panels[1].SetActive(true);
            DuckScore.text = PlayerPrefs.GetInt("duck").ToString();

        }
        NetworkError.SetActive(false);
    }

    public void SelectionButton(string btn)
    {
        if (btn == "play")
        {
            Panels[0].SetActive(false);
            Panels[3].SetActive(true);
            // bownum was just set to 1, so the block below always runs. It resets the bow view to
            // the first bow with the right arrow shown and every buy button hidden.
            bownum = 1;
            Camera.SetActive(false);
            if (bownum == 1)
            {
                ArrowBow[0].SetActive(true);
                ArrowBow[1].SetActive(false);
                ArrowBow[2].SetActive(false);
                ArrowBow[3].SetActive(false);
                ArrowBow[4].SetActive(false);
                BuyBtn[0].SetActive(false);
                BuyBtn[1].SetActive(false);
                BuyBtn[2].SetActive(false);
                BuyBtn[3].SetActive(false);
                Selectionbtn[0].SetActive(false);
                Selectionbtn[1].SetActive(true);

                weaponbtn.GetComponent<Button>().interactable = true;


            }

        }
        else if (btn == "endless")
        {
            // Endless and levels are exclusive modes; both flags are static, so they are still set
            // after the Gameplay scene loads.
            endless = true;
            levelsCheck = false;
            Panels[6].SetActive(true);
            // The string must match the `loadlevel` method name exactly. Panel 6 stays up for the
            // three seconds before the scene switch.
            Invoke("loadlevel", 3);
            AdsManager.Instance.ShowBannerAtTopRight();
            AdsManager.Instance.ShowInterstitial();
        }
        else if (btn == "levels")
        {
            Panels[2].SetActive(true);
            Panels[1].SetActive(false);
            Camera.SetActive(true);
            levelsCheck = true;
            endless = false;
        }
        else if (btn == "rateus")
        {
           
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.duckhunting.duckshooting");
        }
        else if (btn == "bubble")
        {
         
                 Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.hillclimbracing");
        }
        else if (btn == "quit")
        {
            // Panel 5 is a quit confirmation, answered by the "yes" and "no" branches below.
            Panels[5].SetActive(true);
            Panels[0].SetActive(false);
            AdsManager.Instance.ShowBannerAtTopRight();
            AdsManager.Instance.LevelQuittt();
        }
        else if (btn == "setting")
        {
            Panels[4].SetActive(true);
            Panels[0].SetActive(false);
        }
        else if (btn == "yes")
        {
            Application.Quit();
        }
        else if (btn == "no")
        {
            Panels[0].SetActive(true);
            Panels[5].SetActive(false);
            AdsManager.Instance.Nativealargedestroy();
        }
    }
    void loadlevel()
    {
        SceneManager.LoadScene("Gameplay");
        
    }
    /// <summary>
    /// Starts a numbered level with the same three-second delayed load as endless mode, and records
    /// the number in the static `levels` field.
    /// </summary>
    public void levelload(int levelnum)
    {
        AdsManager.Instance.ShowBannerAtTopRight();
        AdsManager.Instance.ShowInterstitial();
        levelsCheck = true;
        endless = false;
        levels = levelnum;
        Panels[6].SetActive(true);
        Invoke("loadlevel", 3);

    }
    /// <summary>
    /// Confirms the bow on display by copying `bownum` to `weaponNum`, then moves on to the mode
    /// panel.
    /// </summary>
    public void bowselected()
    {
        Panels[1].SetActive(true);
        Panels[3].SetActive(false);
        weaponNum = bownum;
        Camera.SetActive(true);
        NetworkError.SetActive(false);
        Debug.Log(weaponNum);
    }
    /// <summary>
    /// Steps through the five bows. The method does no bounds check, so it relies on the arrow
    /// buttons being hidden at the ends: the right button at bow 5 and the left button at bow 1.
    /// After each move, the lock checks pick the buy button to show.
    /// </summary>
    public void bowMove(string btn)
    {
        if (btn == "right")
        {
            bownum += 1;
            // After the increment, `bownum - 1` is the new bow's array index and `bownum - 2` is
            // the one being left; for example, going from 2 to 3 shows `ArrowBow[2]` and hides
            // `ArrowBow[1]`.
            ArrowBow[bownum - 1].SetActive(true);
            ArrowBow[bownum - 2].SetActive(false);
            Selectionbtn[0].SetActive(true);
            if (bownum == 5)
            {
                Selectionbtn[1].SetActive(false);

            }

            checkunlocks();
            checklocks();

        }

        else if (btn == "left")
        {
            bownum -= 1;
            // After the decrement, `bownum` is the index of the bow being left and `bownum - 1` is
            // the new one.
            ArrowBow[bownum].SetActive(false);
            ArrowBow[bownum - 1].SetActive(true);
            Selectionbtn[1].SetActive(true);
            // Bow 1 needs no purchase and neither lock check covers it, so its weapon button and
            // buy buttons are set here.
            if (bownum == 1)
            {
                Selectionbtn[0].SetActive(false);
                weaponbtn.GetComponent<Button>().interactable = true;
                BuyBtn[0].SetActive(false);
                BuyBtn[1].SetActive(false);
                BuyBtn[2].SetActive(false);
                BuyBtn[3].SetActive(false);
            }

            checkunlocks();
            checklocks();

        }
        NetworkError.SetActive(false);

    }
 
    private void Update()
    {
        // Re-reads the sound setting every frame, so sound button states and the audio pause
        // always follow PlayerPrefs. An unset key (0) counts as sound on, the same as 3.
        if (PlayerPrefs.GetInt("sound",0) == 0)
        {
            AudioListener.pause = false;
            SoundBtn[1].SetActive(false);
            SoundBtn[0].SetActive(true);
        }
        if (PlayerPrefs.GetInt("sound",0) == 2)
        {
            AudioListener.pause = true;
            SoundBtn[0].SetActive(false);
            SoundBtn[1].SetActive(true);
        }
        if (PlayerPrefs.GetInt("sound",0) == 3)
        {
            AudioListener.pause = false;
            SoundBtn[1].SetActive(false);
            SoundBtn[0].SetActive(true);
        }
        // The camera is tied to the bow-selection panel every frame, which overrides any
        // `Camera.SetActive` call made by a button handler during the same frame.
        if (Panels[3].activeInHierarchy)
        {
            Camera.SetActive(false);
        }
        else
        {
            Camera.SetActive(true);
        }
    }
    /// <summary>
    /// `checkunlocks` and `checklocks` test opposite conditions for the same bow, so for bows 2 to
    /// 5 exactly one of them acts. For example, at bow 3 with "W2" set to 2, this method enables
    /// the weapon button and hides all buy buttons.
    /// </summary>
    void checkunlocks()
    {
        if (PlayerPrefs.GetInt("W1") >= 2)
        {
            if (bownum == 2)
            {
                weaponbtn.GetComponent<Button>().interactable = true;
                BuyBtn[0].SetActive(false);
                BuyBtn[1].SetActive(false);
                BuyBtn[2].SetActive(false);
                BuyBtn[3].SetActive(false);
            }
        }
        if (PlayerPrefs.GetInt("W2") >= 2)
        {
            if (bownum == 3)
            {
                weaponbtn.GetComponent<Button>().interactable = true;
                BuyBtn[0].SetActive(false);
                BuyBtn[1].SetActive(false);
                BuyBtn[2].SetActive(false);
                BuyBtn[3].SetActive(false);
            }
        }
        if (PlayerPrefs.GetInt("W3") >= 2)
        {
            if (bownum == 4)
            {
                weaponbtn.GetComponent<Button>().interactable = true;
                BuyBtn[0].SetActive(false);
                BuyBtn[1].SetActive(false);
                BuyBtn[2].SetActive(false);
                BuyBtn[3].SetActive(false);
            }
        }
        if (PlayerPrefs.GetInt("W4") >= 2)
        {
            if (bownum == 5)
            {
                weaponbtn.GetComponent<Button>().interactable = true;
                BuyBtn[0].SetActive(false);
                BuyBtn[1].SetActive(false);
                BuyBtn[2].SetActive(false);
                BuyBtn[3].SetActive(false);
            }
        }
    }
    /// <summary>
    /// A locked bow disables the confirm button and shows only its own buy button. For example, at
    /// bow 4 with "W3" below 2, `BuyBtn[2]` is shown.
    /// </summary>
    void checklocks()
    {
        if (PlayerPrefs.GetInt("W1") < 2)
        {
            if (bownum == 2)
            {
                weaponbtn.GetComponent<Button>().interactable = false;
                BuyBtn[0].SetActive(true);
                BuyBtn[1].SetActive(false);
                BuyBtn[2].SetActive(false);
                BuyBtn[3].SetActive(false);
            }
        }
        if (PlayerPrefs.GetInt("W2") < 2)
        {
            if (bownum == 3)
            {
                weaponbtn.GetComponent<Button>().interactable = false;
                BuyBtn[0].SetActive(false);
                BuyBtn[1].SetActive(true);
                BuyBtn[2].SetActive(false);
                BuyBtn[3].SetActive(false);
            }
        }
        if (PlayerPrefs.GetInt("W3") < 2)
        {
            if (bownum == 4)
            {
                weaponbtn.GetComponent<Button>().interactable = false;
                BuyBtn[0].SetActive(false);
                BuyBtn[1].SetActive(false);
                BuyBtn[2].SetActive(true);
                BuyBtn[3].SetActive(false);
            }
        }
        if (PlayerPrefs.GetInt("W4") < 2)
        {
            if (bownum == 5)
            {
                weaponbtn.GetComponent<Button>().interactable = false;
                BuyBtn[0].SetActive(false);
                BuyBtn[1].SetActive(false);
                BuyBtn[2].SetActive(false);
                BuyBtn[3].SetActive(true);
            }
        }
    }
    /// <summary>
    /// Prices for codes 1 to 4 are 50000, 75000, 100000 and 150000 ducks. For example, a score of
    /// 80000 with code 2 leaves 5000 and sets "W2" to 2. With too low a score, nothing changes. A
    /// stored value of 2 is what `checkunlocks` treats as owned.
    /// </summary>
    public void unlocklocks(int btn)
    {
        int score = PlayerPrefs.GetInt("duck");
        if (btn == 1)
        {
            if (score >= 50000)
            {
              
                score -= 50000;
                PlayerPrefs.SetInt("duck", score);
                DuckScore.text = "TotalScore: " + PlayerPrefs.GetInt("duck").ToString();
                weaponbtn.GetComponent<Button>().interactable = true;
                PlayerPrefs.SetInt("W1",2);
                BuyBtn[0].SetActive(false);
            }
        }
        if (btn == 2)
        {
            if (score >= 75000)
            {
                
                score -= 75000;
                PlayerPrefs.SetInt("duck", score);
                DuckScore.text = "TotalScore: " + PlayerPrefs.GetInt("duck").ToString();
                weaponbtn.GetComponent<Button>().interactable = true;
                PlayerPrefs.SetInt("W2", 2);

                BuyBtn[1].SetActive(false);

            }
        }
        if (btn == 3)
        {
            if (score >= 100000)
            {
               
                score -= 100000;
                PlayerPrefs.SetInt("duck", score);
                DuckScore.text = "TotalScore: " + PlayerPrefs.GetInt("duck").ToString();
                weaponbtn.GetComponent<Button>().interactable = true;
                PlayerPrefs.SetInt("W3", 2);
                BuyBtn[2].SetActive(false);
            }
        }
        if (btn == 4)
        {
            if (score >= 150000)
            {
               
                score -= 150000;
                PlayerPrefs.SetInt("duck", score);
                DuckScore.text = "TotalScore: " + PlayerPrefs.GetInt("duck").ToString();
                weaponbtn.GetComponent<Button>().interactable = true;
                PlayerPrefs.SetInt("W4", 2);
                BuyBtn[3].SetActive(false);
            }
        }
    }
}
