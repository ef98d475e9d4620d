/*
 * Passes the target menu to the shared menuManager with a fixed transition style: none, a
 * 90-degree rotation or linear. Every call uses the constructor's default time of one second.
 */
namespace SOLRITRA.NavigationCommands {

	public class RNC_AutoNavToMenu : RNavigationCommand {

		public void AutoNavToMenu(AbstractRMenu menu) {
			menuManager.NavigateToMenu(menu, new RTransitionOptions(TransitionTypes.None));
		}

		public void AutoNavToMenu_RotationTransitions(AbstractRMenu menu) {
			menuManager.NavigateToMenu(menu, new RTransitionOptions(TransitionTypes.Rotate, RotationalTransitionOptions.Rotate90));
		}

		public void AutoNavToMenu_StraightTransitions(AbstractRMenu menu) {
			menuManager.NavigateToMenu(menu, new RTransitionOptions(TransitionTypes.Linear));
		}

	}

}
