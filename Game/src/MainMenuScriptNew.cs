/*
 * Main menu: fades out the logo, shows the first panel and, on Play, switches to the second panel
 * while easing the camera toward CamPos. It also initializes Unity Ads, prompts for a rating every
 * third load until the player has rated, and shows an exit dialog with an ad on Escape or Quit.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class MainMenuScriptNew : MonoBehaviour {

	public GameObject MainMenuButtons;
	public GameObject RateUsDialog;
	public GameObject ExitDialog;
	public GameObject[] Selections;
	public Image logoImage;
	public Transform Cam;
	bool isPlay;
	public GameObject CamPos;


	void Awake () {
		foreach (GameObject obj in Selections) {
			obj.SetActive(false);
		}
		// Fades the logo over 5 s; the Invoke at the same delay then disables it.
		logoImage.CrossFadeAlpha(0.0f,5.0f,false);
		Invoke("logoimageFalse",5f);
	}

	void logoimageFalse(){
		logoImage.enabled=false;
	}
	// Use this for initialization
	void Start () {
		Time.timeScale = 1.0f;

		Selections[0].SetActive(true);

		Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID",false);
		RateUsDialog.SetActive(false);
		ExitDialog.SetActive(false);
		MainMenuButtons.SetActive(true);

		// The counter starts at 1 and rises once per menu load, so the prompt appears on loads 3,
		// 6, 9 and so on until AlreadyRated is 1.
		int showrate=PlayerPrefs.GetInt("ShowRateDialog",1);
		int rateChoice=PlayerPrefs.GetInt("AlreadyRated");
		if (rateChoice==0 && showrate%3==0) {
			ShowRateDialog();
		}
		showrate++;
		PlayerPrefs.SetInt("ShowRateDialog",showrate);
	}

	public void PlayButtonClicked () {
		GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
		foreach (GameObject obj in Selections) {
			obj.SetActive(false);
		}
		Selections[1].SetActive(true);
		isPlay=true;
	}
	
	void Update(){
		if (Input.GetKeyDown (KeyCode.Escape)) {
			ShowExitDialog();

		}


		if (isPlay) {
			// SmoothStep with t = deltaTime*10: at 60 fps t is about 0.167, eased to about 0.074,
			// so each frame covers roughly 7% of the remaining distance to CamPos's world
			// position.
			Cam.localPosition=new Vector3(Mathf.SmoothStep(Cam.localPosition.x,CamPos.transform.position.x,Time.deltaTime*10),Mathf.SmoothStep(Cam.localPosition.y,CamPos.transform.position.y,Time.deltaTime*10),Mathf.SmoothStep(Cam.localPosition.z,CamPos.transform.position.z,Time.deltaTime*10));
		
		}
	}
	public void ShowRateDialog () {
		RateUsDialog.SetActive(true);
		MainMenuButtons.SetActive(false);

	}
	
	public void LikeButtonClicked(){
		// Setting AlreadyRated stops the rate prompt on every later load.
		PlayerPrefs.SetInt("AlreadyRated",1);
		GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
		RateUsDialog.SetActive(false);
		MainMenuButtons.SetActive(true);
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.racinggame");
	}
	
	public void LaterButtonClicked(){
		GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
		RateUsDialog.SetActive(false);
		MainMenuButtons.SetActive(true);
	}
	public void ShowExitDialog () {
		GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
		// Shows the Unity ad when ready, otherwise the interstitial.
		if(Advertisement.IsReady())
			Advertisement.Show();
		else
			FindObjectOfType<GoogleMobileAdsDemoScript>().ShowInterstitial();
		MainMenuButtons.SetActive(false);
		ExitDialog.SetActive(true);
	}

	
	public void YesButtonClicked(){
		GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
		Application.Quit();
	}
	
	public void NoButtonClicked(){
		GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
		MainMenuButtons.SetActive(true);
		ExitDialog.SetActive(false);
	}

	public void QuitButtonClicked(){
		GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
		ShowExitDialog();
	}
	
	public void MoreAppsButtonClicked(){
		GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
		Application.OpenURL("https://play.google.com/store/apps/dev?id=0000000000000000000");
	}
}
