/*
 * Shows a navigation arrow only while the menu manager allows moving in this arrow's direction,
 * and moves the manager that way when the arrow is pressed. The check runs on enable, after each
 * transition ends and on each menu data change.
 */
namespace SOLRITRA.NavigationCommands
{
	public class RNC_NavArrow : RNavigationCommand 
	{
		public ScreenDirections arrowDirection;
		
		private UnityEngine.UI.Button arrowButton;
		private UnityEngine.UI.Image arrowImage;
		
		protected override void Awake()
		{
			base.Awake();
			arrowButton = GetComponentInChildren<UnityEngine.UI.Button>();
			arrowImage = GetComponentInChildren<UnityEngine.UI.Image>();
		}
		
		void OnEnable()
		{
			menuManager.TransitionEndedEvent.AddListener(CheckDirection);
			menuManager.MenuDataChangedEvent.AddListener(CheckDirection);
			CheckDirection();
		}
		
		void OnDisable()
		{
			menuManager.TransitionEndedEvent.RemoveListener(CheckDirection);
			menuManager.MenuDataChangedEvent.RemoveListener(CheckDirection);
		}
		
		void CheckDirection()
		{
			//if the MenuManager has navigation turned off or the menu system is not open...
			//DISABLE the arrow's button and image
			if(menuManager.navigationEnabled == false || menuManager.menuSystemActive == false)
			{
				arrowImage.enabled = false;
				arrowButton.enabled = false;
				// Returning early means CanNavigateInDirection is not asked while navigation is
				// off or the system is closed.
				return;
			}
			
			// Disabling both the Image and the Button hides the arrow and blocks clicks. This
			// component stays enabled, so later events can show the arrow again.
			if(menuManager.CanNavigateInDirection(arrowDirection))
			{
				arrowImage.enabled = true;
				arrowButton.enabled = true;
			}
			else
			{
				arrowImage.enabled = false;
				arrowButton.enabled = false;
			}
		}
		
		public void ArrowPressed()
		{
			menuManager.MoveInDirection(arrowDirection);
		}
	}
}
