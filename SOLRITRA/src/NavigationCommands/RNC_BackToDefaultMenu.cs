/*
 * Shows the back-to-default button only while navigation is enabled and neither an extra menu nor
 * the default menu is active, and rechecks whenever the manager reports a data change or an
 * active-menu change. BackToHomeMenu asks the manager to go to the default menu.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SOLRITRA.NavigationCommands
{
	public class RNC_BackToDefaultMenu : RNavigationCommand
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
			menuManager.MenuDataChangedEvent.AddListener(CheckStatus);
			menuManager.ActiveMenuChangedEvent.AddListener(CheckStatus);
			// Run once on enable so the button state is correct before any event fires.
			CheckStatus();
		}

		private void OnDisable()
		{
			menuManager.MenuDataChangedEvent.RemoveListener(CheckStatus);
			menuManager.ActiveMenuChangedEvent.RemoveListener(CheckStatus);
		}

		private void CheckStatus()
		{
			if (menuManager.navigationEnabled && !menuManager.ExtraMenuIsActive && !menuManager.DefaultMenuIsActive)
			{
				thisButton.enabled = true;
				thisText.enabled = true;
			}
			else
			{
				thisButton.enabled = false;
				thisText.enabled = false;
			}
		}

		public void BackToHomeMenu()
		{
			menuManager.GoToDefaultMenu(skipTransition);
		}
	}
}
