using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class ExecuteOnTap_WithinBoundaries : MonoBehaviour, IPointerDownHandler
{
	public enum ClickPositions
	{
		Inside,
		Outside
	}

	public bool enabled = true;

	//Defines the boundaries of the "valid" portion of the screen 
	public float xMax	=	1;
	public float yMax	=	1;
	public float xMin	=	0;
	public float yMin	=	0;

	public ClickPositions clickPosition = ClickPositions.Inside;

	public UnityEvent eventToExecute;

	public virtual void OnPointerDown (PointerEventData eventData)
	{
		if(enabled)
		{
			// Bounds are screen fractions. On 1920x1080 with xMin 0.25, xMax 0.75, yMin 0 and yMax
			// 0.5, the area is x 480–1440, y 0–540.
			float w	=	((Screen.width*xMax) - (Screen.width*xMin));
			float h	=	((Screen.height*yMax) - (Screen.height*yMin));
			
			Vector2 position	=	new Vector2( (Screen.width*xMin), (Screen.height*yMin)	);
			Vector2 size		=	new Vector2(w,h);
	
			Rect areaBoundary	=	new Rect(position, size);
	
			// Uses where the press began, in screen pixels from the bottom-left.
			bool containsPoint	=	areaBoundary.Contains(eventData.pressPosition);
	
			//If the click position is defined as being 'Inside' the valid area, and the press position is within the valid area...
			if(clickPosition == ClickPositions.Inside && containsPoint)
			{
				eventToExecute.Invoke();
			}
			//Else, if the click position is defined as being 'Outside', and the press position is NOT within the valid area...
			else if(clickPosition == ClickPositions.Outside && !containsPoint)
			{
				eventToExecute.Invoke();
			}
		}
	}
}
