using UnityEngine;

using SOLRITRA;

namespace SOLRITRA.NavigationCommands {
	/// <summary>
	/// Rnc toggle overlay menu.
	/// </summary>
	public class RNC_ToggleOverlayMenu : RNavigationCommand {

		#region initialization

		private Canvas thisCanvas;

		// This method is called when the script instance is being loaded.
		protected override void Awake () {
			base.Awake ();

			thisCanvas = GetComponent<Canvas>();
		}

		#endregion

		#region cleanup

		public void OnDisable() {
			// Skipped when no Canvas was found, since CloseMenu would fail on it; otherwise
			// disabling the object also re-enables navigation.
			if (thisCanvas!=null) {
				CloseMenu();
			}
		}

		#endregion

		#region public

		/// <summary>
		/// Opens the menu.
		/// </summary>
		public void OpenMenu() {
			thisCanvas.enabled = true;
			// Opening the overlay locks navigation so arrows and close buttons hide until
			// CloseMenu restores it.
			menuManager.navigationEnabled = false;
		}

		/// <summary>
		/// Closes the menu.
		/// </summary>
		public void CloseMenu() {
			thisCanvas.enabled = false;
			menuManager.navigationEnabled = true;
		}

		#endregion
	}

}
