using UnityEngine;
using UnityEngine.UI;

using SOLRITRA;

namespace SOLRITRA.NavigationCommands {
	/// <summary>
	/// Rnc nav arrow.
	/// </summary>
	public class RNC_NavArrow : RNavigationCommand {

		#region initialization

		/// <summary>
		/// Defaults to Up; set per arrow so each of four arrows covers one ScreenDirections value.
		/// </summary>
		public ScreenDirections arrowDirection = ScreenDirections.Up;

		private Button arrowButton;
		private Image arrowImage;

		// Use this for component initialization
		protected override void Awake () {
			base.Awake ();

			arrowButton = GetComponentInChildren<Button>();
			// Picks the first Image found in children, which may be the Button's own background
			// image rather than a separate arrow graphic.
			arrowImage = GetComponentInChildren<Image>();
		}

		#endregion

		#region cleanup

		private void OnEnable() {
			//subscribe to events so navigation arrow graphics are updated
			menuManager.TransitionEndedEvent.AddListener (CheckDirection);
			menuManager.MenuDataChangedEvent.AddListener (CheckDirection);

			// Evaluated on enable so an arrow shown mid-session does not display a stale state
			// before the next event.
			CheckDirection ();
		}

		private void OnDisable() {
			menuManager.TransitionEndedEvent.RemoveListener (CheckDirection);
			menuManager.MenuDataChangedEvent.RemoveListener (CheckDirection);
		}

		#endregion

		#region public

		/// <summary>
		/// Navigation arrow pressed.
		/// </summary>
		public void ArrowPressed() {
			menuManager.MoveInDirection(arrowDirection);
		}

		#endregion

		#region private

		/// <summary>
		/// Check and enable/disable the arrow graphic based on menu navigation.
		/// </summary>
		private void CheckDirection() {

			//disable arrow and button if navigation is disabled
			if (!menuManager.navigationEnabled || !menuManager.menuSystemActive) {
				// Checked before CanNavigateInDirection so no direction query is made while the
				// system is closed or navigation is locked.
				arrowImage.enabled = false;
				arrowButton.enabled = false;
			//check if there is a menu in the arrow's direction
			//	if not, disable the arrow and button
			} else if (!menuManager.CanNavigateInDirection(arrowDirection)) {
				// Hiding both image and button means an edge menu shows no dead arrow that would
				// do nothing when pressed.
				arrowImage.enabled = false;
				arrowButton.enabled = false;
			} else { //enable arrow and button
				arrowImage.enabled = true;
				arrowButton.enabled = true;
			}

		}

		#endregion
	}

}
