/*
 * Runs one duck target. When it reaches a collider tagged "Finish", it removes itself and, in
 * endless mode, spends one life from the static duckvalue. When an arrow hits it, it spawns
 * short-lived hit and feather objects. In both cases it raises the DuckGenerator flag for its
 * duckpos slot. Each duck's Update watches duckvalue, and once it reaches zero, restores it and
 * raises DuckGenerator.lfail.
 */
using UnityEngine;

public class DuckAI : MonoBehaviour {

		/// <summary>
		/// Holds the last duck to run Awake, because each new duck overwrites it.
		/// </summary>
		private static DuckAI instance;




		/// <summary>
		/// Must be exactly "pos1" to "pos5" for a slot flag to be set; any other value sets none.
		/// </summary>
		public string duckpos;

		public bowAndArrow bow;
		public static bool hit;
		public GameObject duckshoted;
		public GameObject feathereffect;
		public int score;
		/// <summary>
		/// Static, so all ducks share it, and it is not reset when a duck is destroyed.
		/// </summary>
		public static int duckvalue = 10;
		public static bool ducksound;








		public static DuckAI Instance
		{
				get
				{
						return instance;
				}
		}
		void Awake()
		{
				instance = this;
		}





	void Start () {






	}
	
	// Update is called once per frame
	void Update () {





		// Example: starting from 10, ten escapes in endless mode bring it to 0. The first duck
		// Update after that resets it to 10 and raises lfail once.
		if (duckvalue <= 0) {
						duckvalue = 10;
			DuckGenerator.lfail = true;
				} 


	}






	void OnTriggerEnter (Collider col)
	{
				Debug.Log ("duck");
						// When the object touches the walls, it is instantly destroyed

				if (col.gameObject.tag == "Finish") {

					
						
						
			// Destroy is deferred to the end of the frame, so the remaining lines still run.
			Destroy (this.gameObject);
			Debug.Log(duckvalue);
				// Ducks tagged red or gold escape without costing a life.
				if(GuiMAnager.endless && this.gameObject.tag != "red"&&this.gameObject.tag!="gold" )
					{
						duckvalue--;
					}
			if (duckpos == "pos1" && col.gameObject.tag!="red" && col.gameObject.tag!="gold" ) {
						DuckGenerator.Pos1 = true;
				} else if (duckpos == "pos2" && col.gameObject.tag!="red" && col.gameObject.tag!="gold") {
						DuckGenerator.Pos2 = true;
				} else if (duckpos == "pos3" && col.gameObject.tag!="red" && col.gameObject.tag!="gold") {
						DuckGenerator.Pos3 = true;
				}
				else if (duckpos == "pos4" && col.gameObject.tag!="red" && col.gameObject.tag!="gold") {
						DuckGenerator.Pos4 = true;
				}
				else if (duckpos == "pos5" && col.gameObject.tag!="red" && col.gameObject.tag!="gold") {
						DuckGenerator.Pos5 = true;
				}
						
				}

		// The duck itself is not destroyed here; only the spawned effect copies are removed.
		if (col.gameObject.tag == "arrow") {
			
			ducksound = true;
			if (duckpos == "pos1" &&col.gameObject.tag!="red"&& col.gameObject.tag!="gold") {
				
						DuckGenerator.Pos1 = true;
				GameObject shotDuck = Instantiate (duckshoted, transform.position, transform.rotation);
				GameObject feathers = Instantiate (feathereffect, transform.position, transform.rotation);
				// Each effect copy is removed one second after it is spawned.
				Destroy(shotDuck,1f);
				Destroy(feathers,1f);
				} else if (duckpos == "pos2" && col.gameObject.tag!="red"&& col.gameObject.tag!="gold") {
						
						DuckGenerator.Pos2 = true;
				GameObject shotDuck = Instantiate (duckshoted, transform.position, transform.rotation);
				GameObject feathers = Instantiate (feathereffect, transform.position, transform.rotation);
				Destroy(shotDuck,1f);
				Destroy(feathers,1f);
				} else if (duckpos == "pos3" && col.gameObject.tag!="red"&& col.gameObject.tag!="gold") {
						
						DuckGenerator.Pos3 = true;
				GameObject shotDuck = Instantiate (duckshoted, transform.position, transform.rotation);
				GameObject feathers = Instantiate (feathereffect, transform.position, transform.rotation);
				Destroy(shotDuck,1f);
				Destroy(feathers,1f);
				} 
				else if (duckpos == "pos4" && col.gameObject.tag!="red"&& col.gameObject.tag!="gold") {
						
						DuckGenerator.Pos4 = true;
				GameObject shotDuck = Instantiate (duckshoted, transform.position, transform.rotation);
				GameObject feathers = Instantiate (feathereffect, transform.position, transform.rotation);
				Destroy(shotDuck,1f);
				Destroy(feathers,1f);
				}
				else if (duckpos == "pos5" && col.gameObject.tag!="red"&& col.gameObject.tag!="gold") {
						
						DuckGenerator.Pos5 = true;
				GameObject shotDuck = Instantiate (duckshoted, transform.position, transform.rotation);
				GameObject feathers = Instantiate (feathereffect, transform.position, transform.rotation);
				Destroy(shotDuck,1f);
				Destroy(feathers,1f);
				}
				
		}


	}
}
