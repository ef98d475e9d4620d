/*
 * Handles pickups hitting the player's trigger and the HUD they feed. Energy and time bars drain,
 * and refill for 1 s after an Energy or TimePicker pickup; coins add to a counter. Picked objects
 * hide and return later. The first CheckPoint starts the gate animation and a 90 s countdown on
 * the selected player; each Points pickup enables the next CheckPoints child.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class MiscellaneousScrpt : MonoBehaviour {
	
	public Image EnergyImg;
	public Image TimeImg;
	public Text coinCash;
	float energyValue ;
	float NewEnergyValue ;
	float TimeValue ;
	int coins;
	bool IsEnergy;
	bool IsTime;
	public static bool IsNitro;

	public GameObject c1trl;
	controlHub ctrl;

	GameObject CheckPoints;
	int nextPoint;
	bool PickTime;
	GameObject PlayerTime;
	TextMesh PlayerTimeText;
	float currentTime;
	void Start () {
		currentTime=90;
		// The countdown is drawn on the TextMesh of the first child of
		// MyVehicleManager.SelectedPlayer, which must be set before this Start.
		PlayerTime=MyVehicleManager.SelectedPlayer.transform.GetChild(0).gameObject;
		PlayerTimeText=PlayerTime.GetComponent<TextMesh>();
		PickTime=false;
		nextPoint=1;

		energyValue=EnergyImg.fillAmount;
		TimeValue=TimeImg.fillAmount;
		NewEnergyValue=0.0f;
		IsEnergy=true;
		IsTime=true;
		IsNitro=false;
		ctrl=c1trl.GetComponent<controlHub>();

		CheckPoints=GameObject.Find("CheckPoints");
	}
	
	void Update () {
		coinCash.text=string.Empty + coins;

		if(PickTime){
			currentTime-=Time.deltaTime;
			PlayerTimeText.text=ToMinuteSeconds(currentTime);
		}

		if(IsEnergy){
			// At 0.02 per second a full bar empties in 50 s; a pickup's 1 s of refill at 0.1 per
			// second adds 0.1.
			EnergyImg.fillAmount-=Time.deltaTime*0.02f;
		}
		
		else{
			EnergyImg.fillAmount+=Time.deltaTime*0.1f;
		}

		if(IsTime){
			TimeImg.fillAmount-=Time.deltaTime*0.02f;

		}
		
		else{
			TimeImg.fillAmount+=Time.deltaTime*0.1f;
		}
	}

	string ToMinuteSeconds(float time){
		int minutes=(int)time/60;
		int seconds=(int)time%60;
		
		if(seconds<10)
			return minutes+" : "+"0"+seconds;
		else
			return minutes+" : "+seconds;
	}

	void ActiveEnergyAgain(){
		IsEnergy=true;
	}
	void ActiveTimeAgain(){
		IsTime=true;
	}

	void OnTriggerEnter(Collider col){
		if(col.gameObject.tag=="Energy"){
			IsEnergy=false;
			Invoke("ActiveEnergyAgain",1f);
			col.gameObject.SetActive(false);
			// The picked object comes back 2 s later.
			StartCoroutine(ActiveObjectAgain(col.gameObject));
		}
		if(col.gameObject.tag=="TimePicker"){
			IsTime=false;
			Invoke("ActiveTimeAgain",1f);
			col.gameObject.SetActive(false);
			StartCoroutine(ActiveObjectAgain(col.gameObject));
		}

		if(col.gameObject.tag=="Coins"){
			coins++;
			col.gameObject.SetActive(false);
			StartCoroutine(ActiveObjectAgain(col.gameObject));
		}

		if(col.gameObject.tag=="CheckPoint" && !IsNitro){
			IsNitro=false;
			col.gameObject.SetActive(false);
			GameObject.Find("GATE").GetComponent<Animator>().enabled=true;
			CheckPoints.transform.GetChild(0).gameObject.SetActive(true);


			PlayerTime.SetActive(true);
			PickTime=true;

		}
		if(col.gameObject.tag=="Points"){
			col.gameObject.SetActive(false);

			// nextPoint starts at 1 because the CheckPoint enables child 0; the first Points
			// pickup enables child 1, the next child 2.
			CheckPoints.transform.GetChild(nextPoint).gameObject.SetActive(true);
			nextPoint++;
		}

	}

	IEnumerator ActiveObjectAgain(GameObject obj){
		// The coroutine runs on this component, not on the hidden object, so the wait still
		// completes.
		yield return new WaitForSeconds(2f);
		print("Active Game Again");
		obj.SetActive(true);
	}
}
