using UnityEngine;

using SOLRITRA;

namespace SOLRITRA.NavigationCommands {
	/// <summary>
	/// Rnc nav canvas.
	/// </summary>
	public class RNC_NavCanvas : RNavigationCommand {

		#region initialization

		private Canvas thisCanvas;

		// Use this for component initialization
		protected override void Awake () {
			base.Awake ();

			thisCanvas = GetComponent<Canvas>();
		}
			
		#endregion

		#region cleanup

		//	This method is called if the object is ever enabled
		private void OnEnable() {
			//subscribe to events so canvas is controlled based on menu navigation
			menuManager.MenuSystemOpenedEvent.AddListener(EnableCanvas);
			// Transition start and system close both hide the canvas; open and transition end show
			// it, so it is visible only between transitions.
			menuManager.MenuSystemClosedEvent.AddListener(DisableCanvas);
			menuManager.TransitionStartedEvent.AddListener(DisableCanvas);
			menuManager.TransitionEndedEvent.AddListener(EnableCanvas);

			// Sets the starting state directly because the events only report changes; without
			// this a canvas enabled mid-transition would stay visible.
			thisCanvas.enabled = menuManager.menuSystemActive && !menuManager.transitioning;
		}

		//	This method is called if the object is ever disabled
		private void OnDisable() {
			//unsubscribe from events
			menuManager.MenuSystemOpenedEvent.RemoveListener(EnableCanvas);
			menuManager.MenuSystemClosedEvent.RemoveListener(DisableCanvas);
			menuManager.TransitionStartedEvent.RemoveListener(DisableCanvas);
			menuManager.TransitionEndedEvent.RemoveListener(EnableCanvas);
		}

		#endregion

		#region private

		private void DisableCanvas() {
			thisCanvas.enabled = false;
		}

		private void EnableCanvas() {
			thisCanvas.enabled = true;
		}

		#endregion

	}

}
