/*
 * Base menu component, one per GameObject, holding an inspector-set active flag that only
 * SetMenuState can change, plus a group ID and group name.
 */
using UnityEngine;

namespace SOLRITRA {
    [DisallowMultipleComponent]
    public abstract class AbstractRMenu : MonoBehaviour {
        [SerializeField]
        private bool _menuActive = true;
        public bool menuActive {
			get {
                return this._menuActive;
            }
            private set {
				this._menuActive = value;
			}
		}
        private Transform _transform = null;
        public new Transform transform {
            get {
                // The Transform is looked up on the first read and cached for every later read.
                if (this._transform == null) this._transform = GetComponent<Transform>();
                return this._transform;
            }
		}

        public int groupID = 0;
        public string groupName = "";
        public void SetMenuState(bool active) {
            this.menuActive = active;
		}
	}
}
