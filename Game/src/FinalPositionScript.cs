/*
 * When the player reaches this trigger, stops the vehicle camera, shows finish particles and
 * reports completion 2 s later.
 */
using UnityEngine;

public class FinalPositionScript : MonoBehaviour {

	public GameObject finishParticles;
	void OnTriggerEnter(Collider col){
		if(col.gameObject.tag=="Player"){
			FindObjectOfType<EVP.VehicleCameraController>().enabled=false;
			finishParticles.SetActive(true);
			Invoke("CompCall",2.0f);
		}
	}

	void CompCall(){
		FindObjectOfType<GameplayScript>().ShowGameComplete();
	}

}
