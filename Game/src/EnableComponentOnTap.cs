/*
 * Enables a chosen component when a left mouse press lands on this object's collider, found with a
 * ray from the main camera.
 */
using UnityEngine;
using System.Linq;

public class EnableComponentOnTap : MonoBehaviour {

	public MonoBehaviour componentToEnable;
	
	private Ray ray;

	// Update is called once per frame
	void Update ()
	{
		if(componentToEnable == null || componentToEnable.enabled || Camera.main == null)
		{
			return;
		}

		if(Input.GetMouseButtonDown(0))
		{
			ray = Camera.main.ScreenPointToRay(Input.mousePosition);

			// The raycast sees only this object's layer, and the hits are searched for this
			// transform, so a nearer hit does not block it.
			if(Physics.RaycastAll(ray, Mathf.Infinity, 1<<gameObject.layer).Any(t=>t.transform == transform))
			{
				componentToEnable.enabled = true;
			}
		}
	}
}
