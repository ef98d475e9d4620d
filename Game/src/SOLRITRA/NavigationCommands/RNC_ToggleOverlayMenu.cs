/*
 * Shows an overlay canvas and turns off the manager's navigation, or hides it and turns navigation
 * back on.
 */
namespace SOLRITRA.NavigationCommands
{
	public class RNC_ToggleOverlayMenu : RNavigationCommand 
	{
		private UnityEngine.Canvas thisCanvas;
		
		protected override void Awake()
		{
			base.Awake();
			thisCanvas = GetComponent<UnityEngine.Canvas>();
		}
		
		public void OnDisable()
		{
			// Disabling this component restores navigation. The step is skipped when no Canvas was
			// found.
			if(thisCanvas)
			{
				CloseMenu();
			}
		}
		
		public void OpenMenu()
		{
			thisCanvas.enabled = true;
			menuManager.navigationEnabled = false;
		}
		
		public void CloseMenu()
		{
			thisCanvas.enabled = false;
			menuManager.navigationEnabled = true;
		}
	}
}
