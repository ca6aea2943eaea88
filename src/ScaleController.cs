/*
 * Turns the scale buttons into a single-choice group whose selected index goes to
 * SoundLoader.ChangeScale, with the first scale selected at start.
 */
using UnityEngine;

public class ScaleController : AuxController {
	
	public ToggleButton[] scaleButtons;
	// Use this for initialization
	void Start () {
		for(int i=0;i<scaleButtons.Length;i++)
		{
			scaleButtons[i].SetController(this);
			scaleButtons[i].SetState(false);
			
		}
		ChangeSelection(scaleButtons[0]);
	}
	public override void ChangeSelection (ToggleButton sender)
	{

		for(int i=0;i<scaleButtons.Length;i++)
		{
			scaleButtons[i].SetState(scaleButtons[i]==sender);
			if(scaleButtons[i]==sender)
			{
				SoundLoader.Instance.ChangeScale(i);
			}
		}
	}
	public void RefreshControl()
	{
		for(int i=0;i<scaleButtons.Length;i++)
		{
			// Lights the button whose index equals currentScale cast to int, without calling
			// ChangeScale, so button order must match the scale values.
			scaleButtons[i].SetState(i==(int)SoundLoader.Instance.currentScale);
		}
	}
}
