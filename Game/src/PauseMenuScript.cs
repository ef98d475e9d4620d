/*
 * Holds a single static pause flag, one value for the whole program.
 */
using UnityEngine;

public class PauseMenuScript : MonoBehaviour {

	public static bool isGamePaused;
}
