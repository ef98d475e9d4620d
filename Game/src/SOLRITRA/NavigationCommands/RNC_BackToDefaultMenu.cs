/*
 * Shows the back button and its label only while navigation is enabled and neither an extra menu
 * nor the default menu is active. Clicking it asks menuManager to return to the default menu.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SOLRITRA.NavigationCommands {

	public class RNC_BackToDefaultMenu : RNavigationCommand {

		public bool skipTransition;
		private Button thisButton;
		private Text thisText;

		protected override void Awake() {
			base.Awake();
			// Takes the first Button and Text found on this object or its children; CheckStatus
			// dereferences both without a null check.
			thisButton = GetComponentInChildren<Button>();
			thisText = GetComponentInChildren<Text>();
		}

		private void OnEnable() {
			menuManager.MenuDataChangedEvent.AddListener(CheckStatus);
			menuManager.ActiveMenuChangedEvent.AddListener(CheckStatus);
			// Runs once on enable so the state is right before either event fires.
			CheckStatus();
		}

		private void OnDisable() {
			menuManager.MenuDataChangedEvent.RemoveListener(CheckStatus);
			menuManager.ActiveMenuChangedEvent.RemoveListener(CheckStatus);
		}

		private void CheckStatus() {
			if (menuManager.navigationEnabled && !menuManager.ExtraMenuIsActive && !menuManager.DefaultMenuIsActive) {
				thisButton.enabled = true;
				thisText.enabled = true;
			} else {
				thisButton.enabled = false;
				thisText.enabled = false;
			}
		}

		public void BackToHomeMenu() {
			menuManager.GoToDefaultMenu(skipTransition);
		}

	}

}
