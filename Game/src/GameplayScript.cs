/*
 * Runs one gameplay level from setup to its end screen. Awake reads CurrentLevel from PlayerPrefs,
 * activates the matching level object and sets the objective text and time limit, and Start then
 * freezes time until the start button is pressed. Update counts the limit down and calls
 * ShowGameOver at zero, while trigger scripts call ShowGameOver or ShowGameComplete directly; the
 * shared isGameComplete flag lets only the first of these end the level. Both endings run a timed
 * Invoke chain: result image, wait image, interstitial ad, then the dialog with time frozen. The
 * other methods handle pause, resume, restart, home, sound and a short low-gravity phase.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class GameplayScript : MonoBehaviour {

	/// <summary>
	/// UI shown only during play: hidden in Start and at either ending, shown by
	/// StartButtonClicked.
	/// </summary>
	public GameObject[] GameButtons;

	/// <summary>
	/// Static so other scripts can read them; static values survive scene reloads, which is why
	/// Start resets both.
	/// </summary>
	public static bool isGameStarted;
	public static bool isGameComplete;

	public Text TimeText;
	/// <summary>
	/// Time limit in seconds; Awake overwrites the inspector value for levels 1 to 10.
	/// </summary>
	public float LevelTime;
	private float currentTime;

	public GameObject GameCompleteDialog;
	public GameObject GameFailDialog;
	public Text RewardText;



	public GameObject pausedialouge;
	public GameObject completeimg, failimg, waitImg;

	public int selectedCarr;
	public string ObjectiveText;
	public string LevelText;

	private GameObject biCycle;
	private GameObject ixmetor;
	private GameObject Bus;
	/// <summary>
	/// Indexed by level minus one, so it needs ten entries for the ten levels Awake handles.
	/// </summary>
	public GameObject[] Levels;

	void Awake(){
		//Instantiate Level according to Level playerprefs
		int level=PlayerPrefs.GetInt("CurrentLevel");
		print("Level: "+level);
		if(level==1){

			Levels[0].SetActive(true);
			// GameObject.Find sees only active objects, so ObjectiveDialogue must still be active
			// here; StartButtonClicked hides it later.
			GameObject.Find("ObjectiveDialogue").transform.FindChild("LevelText").GetComponent<Text>().text="Level 1";
			GameObject.Find("ObjectiveDialogue").transform.FindChild("ObjectiveText").GetComponent<Text>().text="Enjoy Adventourous Bike Ride";
			LevelTime=100;
			print("Level1 Instatiate");
			
			
		}else if(level==2){
			Levels[1].SetActive(true);
			GameObject.Find("ObjectiveDialogue").transform.FindChild("LevelText").GetComponent<Text>().text="Level 2";
			GameObject.Find("ObjectiveDialogue").transform.FindChild("ObjectiveText").GetComponent<Text>().text="Enjoy Adventourous Bike Ride";
			LevelTime=120;
			print("Level2 Instatiate");
		}else if(level==3){
			Levels[2].SetActive(true);
			GameObject.Find("ObjectiveDialogue").transform.FindChild("LevelText").GetComponent<Text>().text="Level 3";
			GameObject.Find("ObjectiveDialogue").transform.FindChild("ObjectiveText").GetComponent<Text>().text="Enjoy Adventourous Bike Ride";
			LevelTime=120;
			print("Level3 Instatiate");
		}else if(level==4){
			Levels[3].SetActive(true);
			GameObject.Find("ObjectiveDialogue").transform.FindChild("LevelText").GetComponent<Text>().text="Level 4";
			GameObject.Find("ObjectiveDialogue").transform.FindChild("ObjectiveText").GetComponent<Text>().text="Enjoy Adventourous Bike Ride";
			LevelTime=150;
			print("Level4 Instatiate");
		}else if(level==5){
			Levels[4].SetActive(true);
			GameObject.Find("ObjectiveDialogue").transform.FindChild("LevelText").GetComponent<Text>().text="Level 5";
			GameObject.Find("ObjectiveDialogue").transform.FindChild("ObjectiveText").GetComponent<Text>().text="Enjoy Adventourous Bike Ride";
			LevelTime=120;
			print("Level5 Instatiate");
		}else if(level==6){
			Levels[5].SetActive(true);
			GameObject.Find("ObjectiveDialogue").transform.FindChild("LevelText").GetComponent<Text>().text="Level 6";
			GameObject.Find("ObjectiveDialogue").transform.FindChild("ObjectiveText").GetComponent<Text>().text="Enjoy Adventourous Bike Ride";
			LevelTime=150;
			print("Level6 Instatiate");
		}else if(level==7){
			Levels[6].SetActive(true);
			GameObject.Find("ObjectiveDialogue").transform.FindChild("LevelText").GetComponent<Text>().text="Level 7";
			GameObject.Find("ObjectiveDialogue").transform.FindChild("ObjectiveText").GetComponent<Text>().text="Enjoy Adventourous Bike Ride";
			LevelTime=200;
			print("Level7 Instatiate");
		}else if(level==8){
			Levels[7].SetActive(true);
			GameObject.Find("ObjectiveDialogue").transform.FindChild("LevelText").GetComponent<Text>().text="Level 8";
			GameObject.Find("ObjectiveDialogue").transform.FindChild("ObjectiveText").GetComponent<Text>().text="Enjoy Adventourous Bike Ride";
			LevelTime=200;
			print("Level7 Instatiate");
		}else if(level==9){
			Levels[8].SetActive(true);
			GameObject.Find("ObjectiveDialogue").transform.FindChild("LevelText").GetComponent<Text>().text="Level 9";
			GameObject.Find("ObjectiveDialogue").transform.FindChild("ObjectiveText").GetComponent<Text>().text="Enjoy Adventourous Bike Ride";
			LevelTime=200;
			print("Level9 Instatiate");
		}else if(level==10){
			Levels[9].SetActive(true);
			GameObject.Find("ObjectiveDialogue").transform.FindChild("LevelText").GetComponent<Text>().text="Level 10";
			GameObject.Find("ObjectiveDialogue").transform.FindChild("ObjectiveText").GetComponent<Text>().text="Enjoy Adventourous Bike Ride";
			LevelTime=200;
			print("Level10 Instatiate");
		}

	}

	// Use this for initialization
	void Start () {
		//Starting game
		Time.timeScale=0;
		isGameStarted=false;
		isGameComplete=false;
		HideGameButtons();
		// Start runs after Awake, so currentTime picks up the LevelTime Awake chose.
		currentTime=LevelTime;

		print(selectedCarr);
	}

	public void StartButtonClicked(){
		Time.timeScale=1f;
		isGameStarted=true;
		ShowGameButtons();
		GameObject.Find("ObjectiveDialogue").SetActive(false);
	}

	public void HideGameButtons(){
		foreach (GameObject obj in GameButtons) {
			obj.SetActive(false);
		}
	}
	public void ShowGameButtons () {
		foreach (GameObject obj in GameButtons) {
			obj.SetActive(true);
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Counts only while started and not paused. The frame that crosses zero can leave
		// currentTime slightly negative, e.g. 0.01 - 0.016 = -0.006, shown as 0 : 00; the next
		// frame takes the else branch.
		if(isGameStarted && currentTime>0 && !PauseMenuScript.isGamePaused){
			currentTime-=Time.deltaTime;
			TimeText.text=ToMinuteSeconds(currentTime);
		}
		else if(isGameStarted && !isGameComplete && currentTime<=0 && !PauseMenuScript.isGamePaused){
			ShowGameOver();
		}
	}

	public void ShowGameOver(){ 
		// A level that has already ended, by a finish or an earlier fail, is not failed again.
		if(isGameComplete)
			return;
		// Set before the Invoke chain starts, so later calls from Update or a trigger return at
		// once.
		isGameComplete=true;
		HideGameButtons();
		failimg.SetActive(true);
		// Invoke counts scaled time, so the 1.5 s, 0.7 s and 1.7 s steps advance only while
		// timeScale is above 0.
		Invoke("WaitImgFunFail",1.5f);
	}
	/// <summary>
	/// The reward is 500 times the level number, so level 3 pays 1500. totalLevels goes up only
	/// when the finished level is the highest unlocked one, so replaying an earlier level unlocks
	/// nothing new. A level that has already ended, by a fail or an earlier finish, pays nothing.
	/// </summary>
	public void ShowGameComplete(){
		if(isGameComplete)
			return;
		int total=PlayerPrefs.GetInt("totalLevels",1);
		int current=PlayerPrefs.GetInt("CurrentLevel",1);
		// UserCash reads as 0 when missing.
		int cash=PlayerPrefs.GetInt("UserCash");
		cash+=500*current;
		RewardText.text=(500*current).ToString();
		PlayerPrefs.SetInt("UserCash",cash);


		// Example: totalLevels 3 and CurrentLevel 3 give totalLevels 4, so level selection unlocks
		// level 4; CurrentLevel 2 leaves it at 3.
		if(current==total){
			total++;
			PlayerPrefs.SetInt("totalLevels",total);
		}

		isGameComplete=true;
		HideGameButtons();
		// Needs an active object named GPSound with an AudioSource; stops its audio before the
		// result image.
		GameObject.Find("GPSound").GetComponent<AudioSource>().Stop();
		completeimg.SetActive(true);
		Invoke("WaitImgFunComp",1.5f);

	}

	/// <summary>
	/// Second step of the completion chain, 1.5 s after ShowGameComplete; the fail chain mirrors it
	/// below.
	/// </summary>
	void WaitImgFunComp(){
		completeimg.SetActive(false);
		waitImg.SetActive(true);
		Invoke("ShowAdComplete",0.7f);
	}
	
	void ShowAdComplete(){
		FindObjectOfType<GoogleMobileAdsDemoScript>().ShowInterstitial();
		Invoke("completeDialouge",1.7f);
	}
	void WaitImgFunFail(){
		failimg.SetActive(false);
		waitImg.SetActive(true);
		Invoke("ShowAdFail",0.7f);
	}
	
	void ShowAdFail(){
		FindObjectOfType<GoogleMobileAdsDemoScript>().ShowInterstitial();
		Invoke("failDialouge",1.7f);
	}
	void completeDialouge(){
		waitImg.SetActive(false);
		GameCompleteDialog.SetActive(true);
		// Freezes play behind the dialog; the dialog buttons set timeScale back to 1 before
		// loading a scene.
		Time.timeScale=0f;
	}
	void failDialouge(){
		waitImg.SetActive(false);
		GameFailDialog.SetActive(true);
		Time.timeScale=0f;
	}
	
	string ToMinuteSeconds(float time){
		// The cast applies to time before dividing, so 125.7 becomes 125: 2 minutes and 5 seconds,
		// padded to 2 : 05.
		int minutes=(int)time/60;
		int seconds=(int)time%60;

		if(seconds<10)
			return minutes+" : "+"0"+seconds;
		else
			return minutes+" : "+seconds;
	}
	public void pausebuttonclicked() {
		// Freezes time first, then shows the Unity ad when ready, otherwise the interstitial.
		Time.timeScale=0;
		if (Advertisement.IsReady())
			Advertisement.Show();
		else
			FindObjectOfType<GoogleMobileAdsDemoScript>().ShowInterstitial();
		pausedialouge.SetActive(true);
	}

	public void ResumeButtonClicked(){
		Time.timeScale=1f;
		GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
		pausedialouge.SetActive(false);
	}

	public void RestartButtonClicked(){
		GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
		Time.timeScale=1f;
		// timeScale carries over scene loads, so it is reset to 1 before reloading.
		Application.LoadLevel(Application.loadedLevel);
	}

	public void HomeButtonClicked(){
		GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
		Time.timeScale=1f;
		Application.LoadLevel("MainMenu");
	}

	public void SoundOn(){
		// AudioListener.volume is global, so this mutes or restores all audio at once.
		AudioListener.volume=1;
	}
	public void SoundOff(){
		AudioListener.volume=0;
	}
	public void parachuteOn() {
		print("parachutOn");
		// Weak gravity for 0.3 s, after which gravityOn puts the normal gravity back and turns
		// physics back on for the "transformer" body.
		Physics.gravity=new Vector3(0,-1,0);
		Invoke("gravityOn",0.3f);
	}

	void gravityOn () {
		// Needs an active object named transformer with a Rigidbody; turning isKinematic off hands
		// it to physics, then fixed camera follow values are applied.
		Physics.gravity=new Vector3(0,-9.81f,0);
		GameObject.Find("transformer").GetComponent<Rigidbody>().isKinematic = false;
		FindObjectOfType<EVP.VehicleCameraController>().smoothFollowSettings.distance=5;
		FindObjectOfType<EVP.VehicleCameraController>().smoothFollowSettings.height=12;
		FindObjectOfType<EVP.VehicleCameraController>().smoothFollowSettings.viewHeightRatio=.2f;
		FindObjectOfType<EVP.VehicleCameraController>().smoothFollowSettings.heightDamping=120f;
	}
}
