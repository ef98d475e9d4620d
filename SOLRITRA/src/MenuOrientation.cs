using UnityEngine;

namespace SOLRITRA {
	/// <summary>
	/// Menu orientation.
	/// </summary>
	public enum MenuOrientation : byte {
		Horizontal, Vertical
	}

	/// <summary>
	/// Screen directions.
	/// </summary>
	public enum ScreenDirections : byte {
		Up, Down, Right, Left
	}

	/// <summary>
	/// Navigation directions.
	/// </summary>
	[System.Flags]
	public enum NavigationDirections {
		/// <summary>
		/// Flag bits: Main = MainForward|MainBack (1+2=3), Alt = 4+8=12, Forward = 1+4=5, Back =
		/// 2+8=10.
		/// </summary>
		None = 0,
		MainForward = 1,
		MainBack = 2,
		AltForward = 4,
		AltBack = 8,
		Main = 3,
		Alt = 12,
		Forward = 5,
		Back = 10
	}

}
