/*
 * Sends the manager to a given menu, using the transition options and screen direction configured
 * on this component for every call.
 */
namespace SOLRITRA.NavigationCommands
{
	public class RNC_GoToMenu_Fixed : RNavigationCommand 
	{
		public ScreenDirections transitionDirection;
		public RTransitionOptions transitionOptions = new RTransitionOptions(TransitionTypes.Linear,RotationalTransitionOptions.Rotate30 ,1f);
		
		public void GoToMenu(AbstractRMenu menu)
		{
			menuManager.GoToMenu(menu, transitionOptions, transitionDirection);
		}
	}
}
