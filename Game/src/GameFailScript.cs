/*
 * Fail dialog buttons: restart reloads this scene; home shows a Unity ad if ready, then loads the
 * menu.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class GameFailScript : MonoBehaviour {

	public void RestartButtonClicked(){
		Time.timeScale=1.0f;
		Application.LoadLevel(Application.loadedLevel);
	}
	public void HomeButtonClicked () {
		if(Advertisement.IsReady())
			Advertisement.Show();
		Time.timeScale=1.0f;
		Application.LoadLevel("MainMenu");
	}
}
