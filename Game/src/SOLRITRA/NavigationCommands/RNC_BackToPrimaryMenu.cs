/*
 * Shows the back button and its label only while navigation is enabled, the active menu is a
 * SubRMenu and no extra menu is active. Clicking it asks menuManager for the primary menu.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SOLRITRA.NavigationCommands {

	public class RNC_BackToPrimaryMenu : RNavigationCommand {
		
		public bool skipTransition;
		private Button thisButton;
		private Text thisText;

		protected override void Awake() {
			base.Awake();
			// The first Button and Text in this object or its children are used; CheckStatus
			// dereferences both directly.
			thisButton = GetComponentInChildren<Button>();
			thisText = GetComponentInChildren<Text>();
		}

		private void OnEnable() {
			menuManager.ActiveMenuChangedEvent.AddListener(CheckStatus);
			menuManager.MenuDataChangedEvent.AddListener(CheckStatus);
			// Evaluated immediately so the button is correct before the first event.
			CheckStatus();
		}

		private void OnDisable() {
			menuManager.ActiveMenuChangedEvent.RemoveListener(CheckStatus);
			menuManager.MenuDataChangedEvent.RemoveListener(CheckStatus);
		}

		private void CheckStatus() {
			if (menuManager.navigationEnabled && menuManager.activeMenu is SubRMenu && !menuManager.ExtraMenuIsActive) {
				thisButton.enabled = true;
				thisText.enabled = true;
			} else {
				thisButton.enabled = false;
				thisText.enabled = false;
			}
		}

		public void BackToPrimaryMenu() {
			menuManager.GoToPrimaryMenu(skipTransition);
		}

	}

}
