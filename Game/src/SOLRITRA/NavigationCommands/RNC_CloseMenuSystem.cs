/*
 * Shows or hides a child button and text according to the menu manager's navigationEnabled flag,
 * and closes the menu system through the manager when CloseMenu is invoked. The flag is checked on
 * enable, after each transition ends and on each menu data change.
 */
namespace SOLRITRA.NavigationCommands
{
	public class RNC_CloseMenuSystem : RNavigationCommand 
	{
		private UnityEngine.UI.Button thisButton;
		private UnityEngine.UI.Text thisText;
		
		protected override void Awake()
		{
			base.Awake();
			thisButton = GetComponentInChildren<UnityEngine.UI.Button>();
			thisText = GetComponentInChildren<UnityEngine.UI.Text>();
		}
		
		void OnEnable()
		{
			menuManager.TransitionEndedEvent.AddListener(CheckNavigationControl);
			menuManager.MenuDataChangedEvent.AddListener(CheckNavigationControl);
			// Checking right away sets the correct state before any event fires.
			CheckNavigationControl();
		}
		
		void OnDisable()
		{
			menuManager.TransitionEndedEvent.RemoveListener(CheckNavigationControl);
			menuManager.MenuDataChangedEvent.RemoveListener(CheckNavigationControl);
		}
		
		void CheckNavigationControl()
		{
			if(menuManager.navigationEnabled)
			{
				// Only the Button and Text components are switched, so this component stays
				// enabled and keeps receiving events.
				thisButton.enabled = true;
				thisText.enabled = true;
			}
			else
			{
				thisButton.enabled = false;
				thisText.enabled = false;
			}
		}
		
		public void CloseMenu()
		{
			menuManager.CloseMenu();
		}
	}
}
