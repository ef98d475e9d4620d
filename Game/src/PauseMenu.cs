using UnityEngine;

public class PauseMenu : MonoBehaviour {

	/// <summary>
	/// The game is no longer paused: time and sound run again.
	/// </summary>
	public void MenuOff(){
		Time.timeScale=1f;
		AudioListener.volume=1f;
	}
}
