/*
 * Passes requests to the menu manager to activate or deactivate one menu or a group of menus, with
 * the group picked by numeric ID or by name.
 */
namespace SOLRITRA.NavigationCommands
{
	public class RNC_SetMenuState : RNavigationCommand 
	{
		public void ActivateMenu(AbstractRMenu menu)
		{
			menuManager.SetMenuState(true, menu);
		}
		
		public void DeactivateMenu(AbstractRMenu menu)
		{
			menuManager.SetMenuState(false, menu);
		}
		
		public void ActivateMenus(int groupID)
		{
			menuManager.SetMenuStates(true, groupID);
		}
		
		public void DeactivateMenus(int groupID)
		{
			menuManager.SetMenuStates(false, groupID);
		}
		
		public void ActivateMenus(string groupName)
		{
			// The name-based overloads pass an extra true to SetMenuStates, which the ID-based
			// overloads do not.
			menuManager.SetMenuStates(true, groupName, true);
		}
		
		public void DeactivateMenus(string groupName)
		{
			menuManager.SetMenuStates(false, groupName, true);
		}
	}
}
