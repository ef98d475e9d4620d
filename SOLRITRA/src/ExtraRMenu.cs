/*
 * Component with two inspector settings: a Forward or Back transition direction, and whether input
 * may return.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SOLRITRA {
    public class ExtraRMenu : MonoBehaviour {
        public enum Direction {
            Forward, Back
        }
        public Direction transitionDirection = Direction.Forward;
        public bool canUseInputToReturn = true;
    }
}
