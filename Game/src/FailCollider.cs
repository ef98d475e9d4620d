/*
 * Ends the level once when an object tagged Player enters: shows game over and disables the bike
 * camera.
 */
using UnityEngine;

public class FailCollider : MonoBehaviour {

	bool isfail;
	// Use this for initialization
	void Start () {
		print(isfail+"hflahfl");
		isfail=false;
	}
	
	void OnTriggerEnter(Collider col){
		if(col.gameObject.tag=="Player" && !isfail){
			FindObjectOfType<GameplayScript>().ShowGameOver();
			FindObjectOfType<BikeCamera>().enabled=false;
			isfail=true;
			print(isfail);

		}
	}
}
