/*
 * Sets up a duck-hunting scene on start by enabling one random ShashkayGame entry, hiding ads,
 * applying the saved sound setting, and showing the endless or level layout according to the
 * GuiMAnager flags. Instructions hides both instruction panels and enables the duck generator.
 */
using UnityEngine;
using UnityEngine.UI;
public class Shashkay : MonoBehaviour {
	public GameObject Duckgenerator;
	public GameObject[] backgrounds;
	public GameObject instructions;
	public GameObject instructions2;
	public Text targetD;
	public int target=5;

	public GameObject slider;
	public Slider duckslider;

	private static Shashkay instance;
	public GameObject[] ShashkayGame;

	public static Shashkay Instance {
		get { return instance; }
	}
	void Awake(){
		instance = this;
	}
	// Use this for initialization
	void Start () {
		Time.timeScale = 1f;
		// The integer Range excludes its maximum, so this picks index 0 to 6, and the array needs
		// at least seven entries.
		ShashkayGame [UnityEngine.Random.Range (0,7)].SetActive (true);
		AdsManager.Instance.HideBanner ();
		AdsManager.Instance.Nativealargedestroy ();
		if (PlayerPrefs.GetInt ("sound", 0) == 0) {
			AudioListener.pause = false;
		}
		// Only a value of 2 mutes; values 0 and 3 unmute, and any other value leaves the pause
		// state unchanged.
		if (PlayerPrefs.GetInt ("sound", 0) == 2) {
			AudioListener.pause = true;
		}
		if (PlayerPrefs.GetInt ("sound", 0) == 3) {
			AudioListener.pause = false;
		}
		if(GuiMAnager.endless){
			backgrounds [0].SetActive (true);
			instructions2.SetActive (true);
			slider.SetActive (true);

		}
		if(GuiMAnager.levelsCheck){
			// Picks background index 1 to 3, since index 0 is reserved for endless mode.
			backgrounds [UnityEngine.Random.Range(1,4)].SetActive (true);
			// The goal scales with the level, so a base of 5 on level 3 gives 15 ducks.
			target = target *GuiMAnager.levels;
			targetD.text = "Hunt Down: " + target.ToString () + " Ducks ";
			instructions.SetActive (true);
		}
	}
	// Update is called once per frame
	void Update () {
		// The slider is only activated in endless mode, so only that mode tracks the duck value
		// each frame.
		if(slider.activeSelf){
			duckslider.value = DuckAI.duckvalue;
		}
	}
	public void Instructions(){
		Duckgenerator.SetActive (true);
		instructions.SetActive (false);
		instructions2.SetActive (false);
		Time.timeScale = 1f;

	}

}
