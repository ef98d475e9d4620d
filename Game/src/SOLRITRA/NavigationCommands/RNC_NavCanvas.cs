/*
 * Enables this object's Canvas only while the menu system is open and no transition is running. It
 * hides the canvas when the system closes or a transition starts, and shows it when the system
 * opens or a transition ends.
 */
namespace SOLRITRA.NavigationCommands
{
	public class RNC_NavCanvas : RNavigationCommand 
	{
		private UnityEngine.Canvas thisCanvas;
		
		protected override void Awake()
		{
			base.Awake();
			thisCanvas = GetComponent<UnityEngine.Canvas>();
		}
		
		void OnEnable()
		{
			menuManager.MenuSystemOpenedEvent.AddListener(EnableCanvas);
			menuManager.MenuSystemClosedEvent.AddListener(DisableCanvas);
			menuManager.TransitionStartedEvent.AddListener(DisableCanvas);
			menuManager.TransitionEndedEvent.AddListener(EnableCanvas);
			// The starting state is set directly, because any events that fired while this
			// component was disabled were missed.
			thisCanvas.enabled = menuManager.menuSystemActive && !menuManager.transitioning;
		}
		
		void OnDisable()
		{
			menuManager.MenuSystemOpenedEvent.RemoveListener(EnableCanvas);
			menuManager.MenuSystemClosedEvent.RemoveListener(DisableCanvas);
			menuManager.TransitionStartedEvent.RemoveListener(DisableCanvas);
			menuManager.TransitionEndedEvent.RemoveListener(EnableCanvas);
		}
		
		void DisableCanvas()
		{
			thisCanvas.enabled = false;
		}
		
		void EnableCanvas()
		{
			thisCanvas.enabled = true;
		}
	}
}
