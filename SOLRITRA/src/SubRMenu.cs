/*
 * Adds nothing to its base menu; primary menus list these as sub-menus.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SOLRITRA {
	public class SubRMenu : AbstractRMenu {
	}
}
