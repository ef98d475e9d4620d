/*
 * Base for navigation commands, which take the menu manager found on themselves or an ancestor
 * during Awake.
 */
using UnityEngine;

namespace SOLRITRA.NavigationCommands
{
	public abstract class RNavigationCommand : MonoBehaviour
	{
		[HideInInspector]
		public RMenuManager menuManager = null;

		protected virtual void Awake()
		{
			if(menuManager == null)
				menuManager = GetComponentInParent<RMenuManager>();
		}
	}
}
