using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;

public class rotateArrow : MonoBehaviour {

	bool collisionOccurred;
	public GameObject arrowHead;
	public GameObject risingText;
	public GameObject bow;
	public AudioClip targetHit;
	public Color color = Color.white;
	private float alpha;
	private float life_loss;
	/// <summary>
	/// Static, so all arrows share one count of hunted ducks.
	/// </summary>
	public static int hunted;
	void Start () {
		float k = 2f;
		// With k = 2, alpha drops 0.5 per second, so the fade from 1 to 0 takes 2 seconds.
		life_loss = 1f / k;
		alpha = 1f;
	}
	// Update is called once per frame
	void Update () {
		//rotate along flight direction
		if(transform.GetComponent<Rigidbody>() != null && GetComponent<Rigidbody>().velocity != Vector3.zero){
		// Pitch comes from vertical against x velocity, and yaw from z against x, both in degrees.
		float z = Mathf.Atan2(GetComponent<Rigidbody>().velocity.y,GetComponent<Rigidbody>().velocity.x) * Mathf.Rad2Deg;
		float y = Mathf.Atan2(GetComponent<Rigidbody>().velocity.z,GetComponent<Rigidbody>().velocity.x) * Mathf.Rad2Deg;
		transform.eulerAngles = new Vector3(0,-y,z);
		}
		//fade out if duck is removed
		if(collisionOccurred){
			alpha -= Time.deltaTime * life_loss;
			GetComponent<Renderer>().material.color = new Color(color.r, color.g, color.b, alpha);
			if (alpha <= 0.0f)
			{
				bow.GetComponent<bowAndArrow>().createArrow(true);
				Destroy(gameObject); // time the arrow shows after hitting duck
			}
		}
	}
	//AR bug ontrigger is sometimes called twice just ignore second call 
	void OnTriggerEnter(Collider other){
		int points = 0;
		// A repeated trigger only snaps the arrow's x to the target's x and returns, so scoring
		// runs once per arrow.
		if(collisionOccurred){
			transform.position =  new Vector3(other.transform.position.x,transform.position.y,transform.position.z);
			return;	
		}

		// The ground is matched by object name, so renaming it stops arrows being removed on
		// landing.
		if (other.transform.name == "Cube") {
					bow.GetComponent<bowAndArrow>().createArrow(false);
					Destroy(gameObject);
		} // if gameobject touches ground, destroy arrow; happens quite a bit

		if (other.gameObject.tag=="duck") 
		{
			

			DuckAI.hit = true;
			// destroys gameobject
			Destroy(other.gameObject);
			// club sound when arrow hits target
			GetComponent<AudioSource>().PlayOneShot(targetHit);
			// stops arrow rotation
			collisionOccurred = true;
			// removes arrow head from arrow so it doesnt shoot an invisible arrow
			arrowHead.SetActive(false);
			//remove arrow from your pool ot ammo because your target paid off
			bow.GetComponent<bowAndArrow>().createArrow(false);
			//destroys arrow
			Destroy(gameObject);
			//gain points
			bow.GetComponent<bowAndArrow>().setPoints(points);
			//adds one to the hunted counter
			hunted++;
			//add points on the scorecard
			PlayerPrefs.SetInt ("duck", PlayerPrefs.GetInt ("duck") + other.gameObject.GetComponent<DuckAI>().score);
			//adds points to score for daily goals
			DuckGenerator.LScore += other.gameObject.GetComponent<DuckAI>().score ;
			PlayerPrefs.SetInt ("LS", DuckGenerator.LScore);
		}
		// Red targets give no score and mark the daily goal as failed.
		if (other.gameObject.tag=="red") 
		{

			DuckAI.hit = true;
			// destroys gameobject
			Destroy(other.gameObject);
			// club sound when arrow hits target
			GetComponent<AudioSource>().PlayOneShot(targetHit);
			// stops arrow rotation
			collisionOccurred = true;
			// removes arrow head from arrow so it doesnt shoot an invisible arrow
			arrowHead.SetActive(false);
			//remove arrow from your pool ot ammo because your target paid off
			bow.GetComponent<bowAndArrow>().createArrow(false);
			//destroys arrow
			Destroy(gameObject);
			//gain points
			bow.GetComponent<bowAndArrow>().setPoints(points);
			//removes daily goal
			DuckGenerator.lfail = true;
		}




		// Gold targets add 5 arrows and goal value but leave the hunted count and LScore
		// unchanged.
		if (other.gameObject.tag=="gold") {
				
				DuckAI.hit = true;
				Destroy (other.gameObject);
				GetComponent<AudioSource> ().PlayOneShot (targetHit);
				collisionOccurred = true;
				arrowHead.SetActive (false);
				bow.GetComponent<bowAndArrow> ().createArrow (false);
				Destroy (gameObject);
				bow.GetComponent<bowAndArrow> ().setPoints (points);
				PlayerPrefs.SetInt ("duck", PlayerPrefs.GetInt ("duck") + other.gameObject.GetComponent<DuckAI>().score);
				//gain 5 arrows from golden ducks
				bowAndArrow.Instance.arrows+=5;
				//added value to reach daily goals
				DuckAI.duckvalue++;
		}
	}

	public void setBow(GameObject _bow){
		bow = _bow;
	}
}
