/*
 * Serializable settings for one menu transition: its type, its duration and its rotation amount.
 * Both constructors default the time to one second.
 */
using System;

namespace SOLRITRA
{
	[Serializable]
	public struct RTransitionOptions
	{
		[UnityEngine.Tooltip("Sets the general transition type to use for this transition.")]
		public TransitionTypes transitionType;

		/// <summary>
		/// The Range attribute limits inspector edits only, so values passed to the constructors
		/// are not clamped.
		/// </summary>
		[UnityEngine.Tooltip("Total time (in seconds) it takes to transition from one menu screen to another.")]
		[UnityEngine.Range(0.5f, 5f)]
		public float transitionTime;

		[UnityEngine.Tooltip("Sets the rotation amount, in the case that a rotational transition is specified.")]
		public RotationalTransitionOptions rotationOptions;

		public RTransitionOptions(TransitionTypes type, float time = 1f)
		{
			transitionType = type;
			transitionTime = time;
			// The screen manager reads the rotation only for rotational types, so this constructor
			// sets a fixed default.
			rotationOptions = RotationalTransitionOptions.Rotate30;
		}

		public RTransitionOptions(TransitionTypes type, RotationalTransitionOptions rotationOptions, float time = 1f)
		{
			transitionType = type;
			transitionTime = time;
			this.rotationOptions = rotationOptions;
		}
	}
}
