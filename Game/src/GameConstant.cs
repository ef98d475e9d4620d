/*
 * Holds one static flag, soomlaInit, false until set, shared across scenes.
 */
using UnityEngine;

public class GameConstant : MonoBehaviour {

	public static bool soomlaInit=false;
}
