/*
 * A click passes the button to its controller unless no controller is set or input is blocked;
 * SetState shows or hides on.
 */
using UnityEngine;

public class ToggleButton : MonoBehaviour
{
	public GameObject on;

	AuxController controller;

	public void SetController(AuxController newController)
	{
		controller=newController;
	}

	public void SetState(bool state)
	{
		on.SetActive(state);
	}

	void OnMouseDown()
	{
		if(controller!=null&&InputManager.Instance.allowed)
		{
			controller.ChangeSelection(this);
		}
	}
}
