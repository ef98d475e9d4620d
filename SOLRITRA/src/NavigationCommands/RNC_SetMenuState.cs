using UnityEngine;

using SOLRITRA;

namespace SOLRITRA.NavigationCommands {
	/// <summary>
	/// Rnc menu active.
	/// </summary>
	public class RNC_SetMenuState : RNavigationCommand {

		#region Public

		/// <summary>
		/// Activate the menu.
		/// </summary>
		/// <param name="menu">Menu.</param>
		public void ActivateMenu(AbstractRMenu menu) {
			menuManager.SetMenuState (true, menu);
		}

		/// <summary>
		/// Deactivate the menu.
		/// </summary>
		/// <param name="menu">Menu.</param>
		public void DeactivateMenu(AbstractRMenu menu) {
			menuManager.SetMenuState (false, menu);
		}

		/// <summary>
		/// Integer group IDs and string group names select groups separately; the string overloads
		/// pass true as the manager's third argument.
		/// </summary>
		public void ActivateMenus(int groupID) {
			menuManager.SetMenuStates (true, groupID);
		}

		public void DeactivateMenus(int groupID) {
			menuManager.SetMenuStates (false, groupID);
		}

		public void ActivateMenus(string groupName) {
			// Same extra true argument as used with GetMenus by group name elsewhere.
			menuManager.SetMenuStates (true, groupName, true);
		}

		public void DeactivateMenus(string groupName) {
			menuManager.SetMenuStates (false, groupName, true);
		}

		#endregion

	}

}
