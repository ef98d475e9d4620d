/*
 * Three entry points that ask the menu manager to navigate to a given menu, differing only in the
 * transition options each one builds.
 */
namespace SOLRITRA.NavigationCommands
{
	public class RNC_AutoNavToMenu : RNavigationCommand
	{
		public void AutoNavToMenu(AbstractRMenu menu)
		{
			menuManager.NavigateToMenu(menu, new RTransitionOptions(TransitionTypes.None));
		}

		public void AutoNavToMenu_RotationTransitions(AbstractRMenu menu)
		{
			// The screen manager casts this enum to an int and uses it as the rotation in degrees.
			menuManager.NavigateToMenu(menu, new RTransitionOptions(TransitionTypes.Rotate, RotationalTransitionOptions.Rotate90));
		}

		public void AutoNavToMenu_StraightTransitions(AbstractRMenu menu)
		{
			menuManager.NavigateToMenu(menu, new RTransitionOptions(TransitionTypes.Linear));
		}
	}
}
