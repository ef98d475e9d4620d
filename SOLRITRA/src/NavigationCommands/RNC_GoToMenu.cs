using UnityEngine;

using SOLRITRA;

namespace SOLRITRA.NavigationCommands {
	/// <summary>
	/// Rnc go to menu.
	/// </summary>
	public class RNC_GoToMenu : RNavigationCommand {

		#region public

		// Main methods

		/// <summary>
		/// Go to menu and use the transition type and direction configured in the menu.
		/// </summary>
		/// <param name="menu">Menu.</param>
		public void GoToMenu_AutoTransition(AbstractRMenu menu) {
			menuManager.GoToMenu(menu);
		}

		/// <summary>
		/// Go to menu with no transition.
		/// </summary>
		/// <param name="menu">Menu.</param>
		public void GoToMenu_NoTransition(AbstractRMenu menu) {
			// TransitionTypes.None ignores visual motion; the 1f is passed only to fill the
			// constructor's duration-like argument.
			menuManager.GoToMenu(menu, new RTransitionOptions(TransitionTypes.None,1f));

		}

		/// <summary>
		/// Go to menu wiht rotational transition.
		/// </summary>
		/// <param name="menu">Menu.</param>
		public void GoToMenu_RotateTransition(AbstractRMenu menu)
		{
			// Fixed 90-degree rotation; the menu's own transition settings are overridden for this
			// call.
			menuManager.GoToMenu(menu, new RTransitionOptions(TransitionTypes.Rotate, RotationalTransitionOptions.Rotate90, 1f));
		}

		/// <summary>
		/// Go to menu with straight transition.
		/// </summary>
		/// <param name="menu">Menu.</param>
		public void GoToMenu_StraightTransition(AbstractRMenu menu)
		{
			// Linear slides in whichever direction the manager picks, since no direction is given
			// here.
			menuManager.GoToMenu(menu, new RTransitionOptions(TransitionTypes.Linear,1f));
		}

		#endregion
	}

}
