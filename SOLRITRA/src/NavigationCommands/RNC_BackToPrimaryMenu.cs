/*
 * Shows the back-to-primary button only while navigation is enabled, the active menu is a SubRMenu
 * and no extra menu is active. It rechecks on each active-menu or data change, and
 * BackToPrimaryMenu asks the manager to go to the primary menu.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SOLRITRA.NavigationCommands
{
	public class RNC_BackToPrimaryMenu : RNavigationCommand
	{
		public bool skipTransition = false;

		private Button thisButton;
		private Text thisText;

		protected override void Awake()
		{
			base.Awake();

			thisButton = GetComponentInChildren<Button>();
			thisText = GetComponentInChildren<Text>();
		}

		private void OnEnable()
		{
			menuManager.ActiveMenuChangedEvent.AddListener(CheckStatus);
			menuManager.MenuDataChangedEvent.AddListener(CheckStatus);
			CheckStatus();
		}

		private void OnDisable()
		{
			menuManager.ActiveMenuChangedEvent.RemoveListener(CheckStatus);
			menuManager.MenuDataChangedEvent.RemoveListener(CheckStatus);
		}

		private void CheckStatus()
		{
			if (menuManager.navigationEnabled && menuManager.activeMenu is SubRMenu && !menuManager.ExtraMenuIsActive)
			{
				thisButton.enabled = true;
				thisText.enabled = true;
			}
			else
			{
				// Only the Button and Text components are turned off, so the GameObject and its
				// other components stay active.
				thisButton.enabled = false;
				thisText.enabled = false;
			}
		}

		public void BackToPrimaryMenu()
		{
			menuManager.GoToPrimaryMenu(skipTransition);
		}
	}
}
