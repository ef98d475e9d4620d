namespace SOLRITRA.NavigationCommands
{
	/// <summary>
	/// Each method takes a single menu argument so it can be wired to a UI button event, and each
	/// forwards to the manager's GoToMenu.
	/// </summary>
	public class RNC_GoToMenu : RNavigationCommand 
	{
		//Automatically determines the transition type to perform in order to complete a navigation event based upon the Menu Manager's navigation configuration
		public void GoToMenu_AutoTransition(AbstractRMenu menu)
		{
			menuManager.GoToMenu(menu);
		}
		
		//Transition to the target menu straight away with no transition effect
		public void GoToMenu_NoTransition(AbstractRMenu menu)
		{
			menuManager.GoToMenu(menu, new RTransitionOptions(TransitionTypes.None,1f));
		}
		
		//Transition to the target menu with a 90 degree rotation of the screen
		public void GoToMenu_RotateTransition(AbstractRMenu menu)
		{
			menuManager.GoToMenu(menu, new RTransitionOptions(TransitionTypes.Rotate, RotationalTransitionOptions.Rotate90 ,1f));
		}
		
		//Transition to the target menu with a straight transition effect
		public void GoToMenu_StraightTransition(AbstractRMenu menu)
		{
			menuManager.GoToMenu(menu, new RTransitionOptions(TransitionTypes.Linear,1f));
		}
	}
}
