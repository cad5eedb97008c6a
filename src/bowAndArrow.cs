using UnityEngine;

/// <summary>
/// Sits on the BOW object of the Gameplay scene. It shows the bow picked in the menu, keeps the
/// count of arrows left, loads one arrow at a time and shoots it along the pull of the pointer.
/// </summary>
public class bowAndArrow : MonoBehaviour {

	public GameObject arrowPrefab;
	/// <summary>
	/// The five bow models, in the order of GuiMAnager.weaponNum (1 to 5).
	/// </summary>
	public GameObject[] bows;
	/// <summary>
	/// Arrows left, the loaded one included.
	/// </summary>
	public int arrows;
	private int points;
	private GameObject loadedArrow;
	private Vector3 pullStart;

	private static bowAndArrow instance;
	public static bowAndArrow Instance {
		get { return instance; }
	}
	void Awake () {
		instance = this;
	}

	public void startGame () {
		for (int i = 0; i < bows.Length; i++) {
			bows [i].SetActive (i == GuiMAnager.weaponNum - 1);
		}
		createArrow (false);
	}

	/// <summary>
	/// Called by an arrow when it is done: while arrows remain, the next one is loaded.
	/// </summary>
	public void createArrow (bool hitTarget) {
		if (arrows > 0) {
			loadedArrow = Instantiate (arrowPrefab, transform.position, Quaternion.identity);
			loadedArrow.transform.SetParent (transform);
			loadedArrow.GetComponent<rotateArrow> ().setBow (gameObject);
		}
	}

	// A press then a release shoots the loaded arrow, like a drawn string: it flies along the
	// press point minus the release point.
	void Update () {
		if (Input.GetMouseButtonDown (0)) {
			pullStart = Input.mousePosition;
		}
		if (Input.GetMouseButtonUp (0) && loadedArrow != null) {
			loadedArrow.transform.SetParent (null);
			loadedArrow.GetComponent<Rigidbody> ().velocity = pullStart - Input.mousePosition;
			loadedArrow = null;
			arrows--;
		}
	}

	public void setPoints (int points) {
		this.points += points;
	}
}
