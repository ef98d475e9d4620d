/*
 * On each left mouse press, moves this object to the point hit by the main camera's ray, raised
 * along the surface normal, and sends its transform to SetTarget on the target object.
 */
using UnityEngine;

namespace UnityStandardAssets.SceneUtils
{
    public class PlaceTargetWithMouse : MonoBehaviour
    {
        public GameObject setTargetOn; 
        public float surfaceOffset = 1.5f;

		
		void Update()
		{
			if(!Input.GetMouseButtonDown(0))
			{
				return;
			}

			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

			RaycastHit hit;

			if(!Physics.Raycast(ray, out hit))
			{
				return;
			}
			
			// With an offset of 1.5, a hit on flat ground at y=0 places the object at y=1.5.
			transform.position = hit.point + hit.normal*surfaceOffset;

			if (setTargetOn != null)
			{
				setTargetOn.SendMessage("SetTarget", transform);
			}
		}
	}
}
