using UnityEngine;

using SOLRITRA;

namespace SOLRITRA.NavigationCommands {
	/// <summary>
	/// Rnc go to menu fixed.
	/// </summary>
	public class RNC_GoToMenu_Fixed : RNavigationCommand {

		#region public

		/// <summary>
		/// The transition direction.
		/// </summary>
		public ScreenDirections transitionDirection;

		/// <summary>
		/// Go to menu using the configured transition settings
		/// </summary>
		/// <param name="menu">Menu.</param>
		public void GoToMenu(AbstractRMenu menu) {
			// Both options and direction come from inspector fields, so every press of this button
			// transitions the same way regardless of the target menu's settings.
			menuManager.GoToMenu(menu, transitionOptions, transitionDirection);
		}

		/// <summary>
		/// The transition options.
		/// </summary>
		public RTransitionOptions transitionOptions = new RTransitionOptions(TransitionTypes.Linear,RotationalTransitionOptions.Rotate30,1f);

		#endregion

	}

}
