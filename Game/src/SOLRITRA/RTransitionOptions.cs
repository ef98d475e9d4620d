/*
 * Bundles a transition's type, duration in seconds and rotation amount, which the screen manager's
 * transitions read. Both constructors default the time to one second, and the first sets
 * rotationOptions to Rotate30; only rotational types read it. The Range attribute limits only
 * inspector edits.
 */
using UnityEngine;

namespace SOLRITRA {

	[System.Serializable]
	public struct RTransitionOptions {

		[Tooltip("Sets the general transition type to use for this transition.")]
		public TransitionTypes transitionType;

		[Tooltip("Total time (in seconds) it takes to transition from one menu screen to another.")]
		[Range(0.5f, 5f)]
		public float transitionTime;

		[Tooltip("Sets the rotation amount, in the case that a rotational transition is specified.")]
		public RotationalTransitionOptions rotationOptions;

		public RTransitionOptions(TransitionTypes type, float time = 1f) {
			this.transitionType = type;
			this.transitionTime = time;
			this.rotationOptions = RotationalTransitionOptions.Rotate30;
		}

		public RTransitionOptions(TransitionTypes type, RotationalTransitionOptions rotationOptions, float time = 1f) {
			this.transitionType = type;
			this.transitionTime = time;
			this.rotationOptions = rotationOptions;
		}

	}

}
