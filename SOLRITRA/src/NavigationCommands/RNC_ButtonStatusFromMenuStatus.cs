using UnityEngine;
using UnityEngine.UI;

using SOLRITRA;

namespace SOLRITRA.NavigationCommands {
	/// <summary>
	/// Rnc button status from menu.
	/// </summary>
	public class RNC_ButtonStatusFromMenuStatus : RNavigationCommand {

		#region initialization

		public AbstractRMenu menu;

		private Button thisButton;

		// Use this for component initialization
		protected override void Awake () {
			// base.Awake runs first, so anything the base class sets up is ready before this
			// component is used.
			base.Awake ();

			thisButton = GetComponentInChildren<Button>();
		}

		#endregion

		#region cleanup

		private void OnEnable() {
			menuManager.MenuDataChangedEvent.AddListener(CheckStatus);
			CheckStatus();
		}

		private void OnDisable() {
			menuManager.MenuDataChangedEvent.RemoveListener(CheckStatus);
		}

		#endregion

		#region public

		/// <summary>
		/// Invert the relationship between the button and menu.
		/// </summary>
		public bool invertRelationship = false;

		#endregion

		#region private

		private void CheckStatus() {
			// Interactable exactly when the menu's active state differs from invertRelationship:
			// active menu enables it, or with inversion, inactive menu enables it.
			if (invertRelationship != menu.menuActive) {
				thisButton.interactable = true;
			} else {
				thisButton.interactable = false;
			}
		}

		#endregion
	}

}
