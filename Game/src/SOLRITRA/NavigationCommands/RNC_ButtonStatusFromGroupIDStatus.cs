/*
 * Makes a button interactable while at least one menu in the configured group has menuActive
 * differing from invert. With invert false this tracks whether any group menu is active, and with
 * invert true whether any is inactive.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SOLRITRA.NavigationCommands {
	public class RNC_ButtonStatusFromGroupIDStatus : RNavigationCommand {

		public int groupID = 1;
		public bool invert;
		private Button thisButton;

		protected override void Awake() {
			base.Awake();
			thisButton = GetComponentInChildren<Button>();
		}

		private void OnEnable() {
			menuManager.MenuDataChangedEvent.AddListener(CheckStatus);
			CheckStatus();
		}

		private void OnDisable() {
			menuManager.MenuDataChangedEvent.RemoveListener(CheckStatus);
		}

		private void CheckStatus() {
			var menus = menuManager.GetMenus(groupID);
			// An empty group makes Exists return false, so the button becomes non-interactable.
			if (menus.Exists(p => p.menuActive != invert)) {
				thisButton.interactable = true;
			} else {
				thisButton.interactable = false;
			}
		}

	}

}
