using UnityEngine;

public class MyVehicleManager : MonoBehaviour {

	public GameObject[] Vehicles;
	public static GameObject SelectedPlayer;

	/// <summary>
	/// Shows the vehicle picked in the main menu and hides the others.
	/// </summary>
	void Awake () {
		for (int i=0; i<Vehicles.Length; i++) {
			Vehicles[i].SetActive(i==CurrentBusScript.currentVehicle-1);
		}
		SelectedPlayer=Vehicles[CurrentBusScript.currentVehicle-1];
	}
}
