/*
 * Shows or hides a close button and its text according to whether the menu manager allows
 * navigation, and passes close requests on to the manager. While enabled it listens for
 * transition-end and menu-data-change events and checks once at once, so the button is correct
 * before any event fires; disabling removes both listeners.
 */
using UnityEngine;
using UnityEngine.UI;

using SOLRITRA;

namespace SOLRITRA.NavigationCommands {
	/// <summary>
	/// Menu command to close the menu.
	/// </summary>
	public class RNC_CloseMenuSystem : RNavigationCommand {

		#region initialization

		private Button thisButton;
		private Text thisText;

		// Use this for component initialization
		protected override void Awake () {
			base.Awake ();

			// GetComponentInChildren looks at this object first, then its children, and takes the
			// first Button and Text found.
			thisButton = GetComponentInChildren<Button>();
			thisText = GetComponentInChildren<Text>();
		}

		#endregion

		#region cleanup

		private void OnEnable() {
			menuManager.TransitionEndedEvent.AddListener(CheckNavigationControl);
			menuManager.MenuDataChangedEvent.AddListener(CheckNavigationControl);
			CheckNavigationControl();
		}

		private void OnDisable() {
			menuManager.TransitionEndedEvent.RemoveListener(CheckNavigationControl);
			menuManager.MenuDataChangedEvent.RemoveListener(CheckNavigationControl);
		}

		#endregion

		#region public

		/// <summary>
		/// Close the current menu system.
		/// </summary>
		public void CloseMenu() {
			menuManager.CloseMenu();
		}

		#endregion

		#region private

		private void CheckNavigationControl() {
			if (menuManager.navigationEnabled) {
				// Only the components are toggled, not the GameObject, so this script stays
				// enabled and keeps receiving events.
				thisButton.enabled = true;
				thisText.enabled = true;
			} else {
				thisButton.enabled = false;
				thisText.enabled = false;
			}
		}

		#endregion
	}

}
