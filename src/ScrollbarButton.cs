using UnityEngine;

/// <summary>
/// The knob of a scrollbar, dragged between the two ends of its bar for a value of 0..1.
/// </summary>
public class ScrollbarButton : MonoBehaviour
{
	public delegate void ScrollbarChange(float newValue);

	public Vector3 start,end;

	ScrollbarChange callback;

	public void SetCallback(ScrollbarChange newCallback)
	{
		callback=newCallback;
	}

	public void SetValue(float newValue)
	{
		newValue=Mathf.Clamp01(newValue);
		transform.position=Vector3.Lerp(start,end,newValue);
		if(callback!=null)
		{
			callback(newValue);
		}
	}

	void OnMouseDrag()
	{
		if(!InputManager.Instance.allowed)
		{
			return;
		}
		// Projects the mouse onto the bar, so only the distance along it counts.
		Vector3 bar=end-start;
		SetValue(Vector3.Dot(Camera.main.ScreenToWorldPoint(Input.mousePosition)-start,bar)/bar.sqrMagnitude);
	}
}
