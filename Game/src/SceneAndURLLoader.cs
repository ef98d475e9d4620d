/*
 * Turns off a child pause menu, then loads a scene by name, or opens a URL through the
 * application.
 */
using UnityEngine;

public class SceneAndURLLoader : MonoBehaviour
{
	PauseMenu m_PauseMenu;

	void Awake()
	{
		m_PauseMenu = GetComponentInChildren<PauseMenu>();
	}

	public void SceneLoad(string sceneName)
	{
		m_PauseMenu.MenuOff();
		UnityEngine.SceneManagement.SceneManager.LoadScene(sceneName);
	}

	public void LoadURL(string url)
	{
		Application.OpenURL(url);
	}
}
