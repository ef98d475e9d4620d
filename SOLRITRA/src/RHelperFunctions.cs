/*
 * Extension helpers translating between on-screen directions and menu navigation steps for a
 * horizontal or vertical menu, plus a unit vector for each screen direction.
 */
using System.Linq;
using UnityEngine;
using System; 

namespace SOLRITRA {
    public static class RHelperFunctions {
        public static NavigationDirections DirectionToNavigation(this MenuOrientation orientation
            , ScreenDirections direction) {
			// Left and Right run along a horizontal menu's main axis, and Up and Down along a
			// vertical one's, while the other axis maps to Alt. Right and Down count as forward.
			// Any value but Left or Right takes the second branch, where anything but Down counts
			// as back.
			if (new[] { ScreenDirections.Left, ScreenDirections.Right }.Contains(direction)) {
				if (orientation == MenuOrientation.Horizontal) return direction == ScreenDirections.Right ? NavigationDirections.MainForward : NavigationDirections.MainBack; 
				else return direction == ScreenDirections.Right ? NavigationDirections.AltForward : NavigationDirections.AltBack;
			}
			else {
				if (orientation == MenuOrientation.Horizontal) return direction == ScreenDirections.Down ? NavigationDirections.AltForward : NavigationDirections.AltBack; 
				else return direction == ScreenDirections.Down ? NavigationDirections.MainForward : NavigationDirections.MainBack;
			}
		}
		/// <summary>
		/// Inverse of DirectionToNavigation; an unrecognized value logs an error and falls back to
		/// Right.
		/// </summary>
		public static ScreenDirections NavigationToDirection(this MenuOrientation orientation, NavigationDirections direction) {
            switch (direction) {
				case NavigationDirections.MainBack: return orientation == MenuOrientation.Horizontal ? ScreenDirections.Left : ScreenDirections.Up;
				case NavigationDirections.MainForward: return orientation == MenuOrientation.Horizontal ? ScreenDirections.Right : ScreenDirections.Down;
				case NavigationDirections.AltBack: return orientation == MenuOrientation.Horizontal ? ScreenDirections.Up : ScreenDirections.Left;
				case NavigationDirections.AltForward: return orientation == MenuOrientation.Horizontal ? ScreenDirections.Down : ScreenDirections.Right;
				default: break;
			}
            Debug.LogError("Navigation Direction not recognized.");
            return ScreenDirections.Right;
		}
		public static Vector3 DirectionToVector(ScreenDirections direction) {
			switch (direction) {
				case ScreenDirections.Left: return Vector3.left;
				case ScreenDirections.Right: return Vector3.right;
				case ScreenDirections.Up: return Vector3.up;
				case ScreenDirections.Down: return Vector3.down;
				// An unknown direction gives a zero vector rather than an error.
				default: return Vector3.zero;
			}
		}
    }
}
