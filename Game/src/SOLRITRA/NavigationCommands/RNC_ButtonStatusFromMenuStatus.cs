/*
 * Keeps a child button's interactable state in step with whether a given menu is active. It checks
 * once on enable and again each time the menu manager reports that menu data changed.
 */
namespace SOLRITRA.NavigationCommands
{
	public class RNC_ButtonStatusFromMenuStatus : RNavigationCommand 
	{
		public AbstractRMenu menu;
		public bool invertRelationship = false;
		private UnityEngine.UI.Button thisButton;
		
		protected override void Awake()
		{
			base.Awake();
			thisButton = GetComponentInChildren<UnityEngine.UI.Button>();
		}
		
		void OnEnable()
		{
			menuManager.MenuDataChangedEvent.AddListener(CheckStatus);
			CheckStatus();
		}
		
		void OnDisable()
		{
			menuManager.MenuDataChangedEvent.RemoveListener(CheckStatus);
		}
		
		void CheckStatus()
		{
			// The button is interactable when the menu is active, or when it is inactive and
			// invertRelationship is set.
			if(invertRelationship != menu.menuActive)
			{
				thisButton.interactable = true;
			}
			else
			{
				thisButton.interactable = false;
			}
		}
	}
}
