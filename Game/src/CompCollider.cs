/*
 * Reports level completion to GameplayScript the first time an object tagged Player enters this
 * trigger.
 */
using UnityEngine;

public class CompCollider : MonoBehaviour {

	bool iscomp;
	// Use this for initialization
	void Start () {
		iscomp=false;
	}
	
	void OnTriggerEnter(Collider col){
		if(col.gameObject.CompareTag("Player") && !iscomp){
			FindObjectOfType<GameplayScript>().ShowGameComplete();
			iscomp=true;
		}
	}
}
