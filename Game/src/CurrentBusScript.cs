/*
 * Tracks which vehicle's trigger this object is over and drives the bus selection UI. Awake sets
 * the shared static currentVehicle to 1. Entering a trigger tagged "1" to "4" sets it to that
 * number and passes it to BusSelectionScriptNew.BusStatus. Leaving any of those triggers hides the
 * locked buttons and clears the price text.
 */
using UnityEngine;

public class CurrentBusScript : MonoBehaviour {

	/// <summary>
	/// Static, so other scripts can read it without a reference, and it keeps its value across
	/// scene loads until Awake resets it.
	/// </summary>
	public static int currentVehicle;
    int statusVehicle;


	
	void Start () {
       
    }
	void Update () {

	}
	void Awake () {

        currentVehicle = 1;

	}

	void OnTriggerEnter(Collider col){
        // The tag text is the vehicle number, so entering a trigger tagged "3" gives
        // currentVehicle 3.
        if (col.gameObject.CompareTag("1")) {
            currentVehicle = 1;
            FindObjectOfType<BusSelectionScriptNew>().BusStatus(currentVehicle); // hide and show
        };
        if (col.gameObject.CompareTag("2")) {
            currentVehicle = 2;

            FindObjectOfType<BusSelectionScriptNew>().BusStatus(currentVehicle);// hide and show
        };
        if (col.gameObject.CompareTag("3")) {
            currentVehicle = 3;

            FindObjectOfType<BusSelectionScriptNew>().BusStatus(currentVehicle);// hide and show
        };
        if (col.gameObject.CompareTag("4")) {
            currentVehicle = 4;

            FindObjectOfType<BusSelectionScriptNew>().BusStatus(currentVehicle);// hide and show

        }
           
    }
    
	void OnTriggerExit(Collider other){
        if (other.gameObject.CompareTag("1")) {
            	FindObjectOfType<BusSelectionScriptNew>().HideLockedButtons();
            FindObjectOfType<BusSelectionScriptNew>().BusPriceText.text = string.Empty;
        }
        if (other.gameObject.CompareTag("2")) {
            FindObjectOfType<BusSelectionScriptNew>().HideLockedButtons();
            FindObjectOfType<BusSelectionScriptNew>().BusPriceText.text = string.Empty;
        }
        if (other.gameObject.CompareTag("3")) {
            FindObjectOfType<BusSelectionScriptNew>().HideLockedButtons();
            FindObjectOfType<BusSelectionScriptNew>().BusPriceText.text = string.Empty;
        }
        if (other.gameObject.CompareTag("4")) {
            FindObjectOfType<BusSelectionScriptNew>().HideLockedButtons();
            FindObjectOfType<BusSelectionScriptNew>().BusPriceText.text = string.Empty;
        }
    }

    void VehicleStatus(int vehicle) {
        // Builds the key from the number, e.g. "Bus2Status"; GetInt gives 0 when the key is
        // missing.
        statusVehicle = PlayerPrefs.GetInt("Bus" + vehicle + "Status");
    }
}
