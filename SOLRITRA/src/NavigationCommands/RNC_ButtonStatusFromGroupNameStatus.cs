using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using SOLRITRA;

namespace SOLRITRA.NavigationCommands {
	/// <summary>
	/// Rnc button status from group name active.
	/// </summary>
	public class RNC_ButtonStatusFromGroupNameStatus : RNavigationCommand {

		#region initialization

		/// <summary>
		/// Looked up in children at Awake, so the button may sit on a child object; CheckStatus
		/// assumes one was found.
		/// </summary>
		private Button thisButton;

		// Use this for component initialization
		protected override void Awake () {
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
		/// Name of the group.
		/// </summary>
		public string groupName = "";


		/// <summary>
		/// If true: Button will be disabled if any menus in groupName are active
		/// </summary>
		public bool invert = false;

		#endregion

		#region private

		private void CheckStatus() {
			List<AbstractRMenu> menus = menuManager.GetMenus(groupName, true);

			// With invert false the button is interactable when any menu in the group is active;
			// with invert true, when none is. An empty group disables it, or enables it inverted.
			if (menus.Exists(p => p.menuActive) != invert) {
				thisButton.interactable = true;
			} else {
				thisButton.interactable = false;
			}
		}

		#endregion



	}

}
