/*
 * Buttons of the completion dialog, each resetting timeScale before loading a scene.
 */
using UnityEngine;

public class GameCompleteScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	public void NextButtonClicked () {
		// timeScale carries over scene loads, so it is reset first. Example: finishing level 10
		// stores 11 and loads MainMenu.
		Time.timeScale=1.0f;
		int showlevel=PlayerPrefs.GetInt("CurrentLevel",1);
		showlevel++;
		PlayerPrefs.SetInt("CurrentLevel",showlevel);
		if(showlevel<=10){
			Application.LoadLevel("GamePlay");
		}else{
			Application.LoadLevel("MainMenu");
		}
	}
	public void HomeButtonClicked () {
		Time.timeScale=1.0f;
		Application.LoadLevel("MainMenu");
	}
	public void RestartButtonClicked(){
		Time.timeScale=1.0f;
		Application.LoadLevel(Application.loadedLevel);
	}
}
