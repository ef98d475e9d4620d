/*
 * Level selection screen: locks levels past the unlocked count, stores the chosen level and loads
 * gameplay after an ad and a short loading image.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectionScript : MonoBehaviour {

	public GameObject[] locks;
	int currentLevel;
	public GameObject Pleasewait;
	void Awake () {
		Pleasewait.SetActive(false);
	}
	void Start () {
		Time.timeScale=1;
		int total=PlayerPrefs.GetInt("totalLevels",1);

		// Needs at least ten locks. Example: totalLevels 3 hides locks 0 to 2, leaving levels 4
		// onward locked.
		for (int i=0; i<10; i++) {
			locks[i].SetActive(true);
		}
		
		for (int i=0; i<total && i<locks.Length; i++) {
			locks[i].SetActive(false);
		}
	}

	public GameObject[] Selections;
	public void LevelButtonClicked(int level){
		GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();

		// Buttons pass a zero-based index and gameplay reads CurrentLevel as 1-based, so button 0
		// stores 1.
		PlayerPrefs.SetInt("CurrentLevel",level+1);
		currentLevel=level+1;
		Invoke("LoadAd",0.1f);
		Pleasewait.SetActive(true);
		Invoke("LoadAd",0.7f);
	}

	public void BackButtonClicked () {
		GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();

		foreach (GameObject obj in Selections) {
			obj.SetActive(false);
		}
		Selections[1].SetActive(true);
	}

	void LoadAd(){
		FindObjectOfType<GoogleMobileAdsDemoScript>().ShowInterstitial();
		Invoke("showLoading",0.3f);
	}
	void showLoading(){
		Pleasewait.SetActive(false);
		GameObject.Find("Loading").GetComponent<Image>().enabled=true;
		Invoke("LoadLevel",0.3f);

	}
	void LoadLevel(){
		Application.LoadLevel("GamePlay");
	}

}
