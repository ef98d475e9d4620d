using UnityEngine;
using UnityEngine.UI;

public class BusSelectionScriptNew : MonoBehaviour {

	public Text BusPriceText;
	public GameObject[] LockedButtons;
	public int[] BusPrices;

	/// <summary>
	/// Vehicle 1 is always unlocked; any other is unlocked when its "Bus" + n + "Status" key is 1.
	/// A locked vehicle shows the locked buttons and its price.
	/// </summary>
	public void BusStatus(int bus){
		if(bus==1 || PlayerPrefs.GetInt("Bus"+bus+"Status")==1){
			HideLockedButtons();
			BusPriceText.text=string.Empty;
		}else{
			foreach (GameObject obj in LockedButtons) {
				obj.SetActive(true);
			}
			BusPriceText.text=BusPrices[bus-1].ToString();
		}
	}

	public void HideLockedButtons(){
		foreach (GameObject obj in LockedButtons) {
			obj.SetActive(false);
		}
	}
}
