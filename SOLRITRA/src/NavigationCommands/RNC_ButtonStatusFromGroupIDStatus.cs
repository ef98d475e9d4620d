/*
 * Makes a button interactable when any menu in groupID is in the wanted state, and rechecks this
 * on each menu data change.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SOLRITRA.NavigationCommands
{
	public class RNC_ButtonStatusFromGroupIDStatus : RNavigationCommand
	{
		public int groupID = 1;
		public bool invert = false;

		private Button thisButton;

		protected override void Awake()
		{
			base.Awake();

			thisButton = GetComponentInChildren<Button>();
		}

		private void OnEnable()
		{
			menuManager.MenuDataChangedEvent.AddListener(CheckStatus);
			CheckStatus();
		}

		private void OnDisable()
		{
			menuManager.MenuDataChangedEvent.RemoveListener(CheckStatus);
		}

		private void CheckStatus()
		{
			var menus = menuManager.GetMenus(groupID);
			// With invert false this asks whether any menu in the group is active, and with invert
			// true whether any is inactive. An empty group leaves the button non-interactable.
			if (menus.Exists(p => p.menuActive != invert))
			{
				thisButton.interactable = true;
			}
			else
			{
				thisButton.interactable = false;
			}
		}
	}
}
