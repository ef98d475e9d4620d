using UnityEngine;
using UnityEngine.UI;

using SOLRITRA;

namespace SOLRITRA.NavigationCommands {
	/// <summary>
	/// Rnc toggle extra menu.
	/// </summary>
	public class RNC_ToggleExtraMenu : RNavigationCommand {

		#region Public

		/// <summary>
		/// Opens the extra menu.
		/// </summary>
		public void OpenExtraMenu(ExtraRMenu menu) {
			// Only ExtraRMenu instances are accepted; closing takes no argument, so the manager
			// tracks which one is open.
			menuManager.OpenExtraMenu(menu);
		}

		/// <summary>
		/// Closes the extra menu.
		/// </summary>
		public void CloseExtraMenu() {
			menuManager.CloseExtraMenu ();
		}

		#endregion
	}

}
