/*
 * Menu holding a list of sub-menus, from which Awake drops any null entries.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SOLRITRA {
	public class PrimaryRMenu : AbstractRMenu {
		public List<SubRMenu> subMenus = new List<SubRMenu>();
		void Awake () {
			subMenus.RemoveAll((t) => t == null);
		}
    }
}
