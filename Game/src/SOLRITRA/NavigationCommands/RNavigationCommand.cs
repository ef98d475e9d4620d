/*
 * Base for navigation commands. Awake finds the nearest RMenuManager up the hierarchy unless one
 * is already assigned, so subclasses call base.Awake first.
 */
namespace SOLRITRA.NavigationCommands
{
	public abstract class RNavigationCommand : UnityEngine.MonoBehaviour 
	{
		[UnityEngine.HideInInspector]
		public RMenuManager menuManager;
		
		protected virtual void Awake()
		{
			if(menuManager == null)
			{
				menuManager = GetComponentInParent<RMenuManager>();
			}
		}
	}
}
