/*
 * Passes requests to the menu manager to open a given extra menu or to close the extra menu.
 */
namespace SOLRITRA.NavigationCommands
{
	public class RNC_ToggleExtraMenu : RNavigationCommand 
	{
		public void OpenExtraMenu(ExtraRMenu menu)
		{
			menuManager.OpenExtraMenu(menu);
		}
		
		public void CloseExtraMenu()
		{
			menuManager.CloseExtraMenu();
		}
	}
}
