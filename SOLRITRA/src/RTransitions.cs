using UnityEngine;

namespace SOLRITRA {
	/// <summary>
	/// Transition types.
	/// </summary>
	public enum TransitionTypes : byte {
		//Basic
		None, Linear, LinearAndSkip, Diagonal, DiagonalAndSkip, Rotate = 7, RotateAndSkip, ConvexRotate, ConvexRotateAndSkip
	}

	/// <summary>
	/// Rotational transition options.
	/// </summary>
	public enum RotationalTransitionOptions {	
		/// <summary>
		/// Each value equals its angle in degrees, so casting to int gives the rotation amount.
		/// </summary>
		Rotate30 = 30,
		Rotate45 = 45,
		Rotate60 = 60,
		Rotate75 = 75,
		Rotate90 = 90
	}

}
