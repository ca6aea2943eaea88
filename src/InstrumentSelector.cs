/*
 * Radio group that chooses the active playback channel. The pressed button's index is cast to
 * AudioPlayback.Channel, so the button order must follow that enum's order.
 */
using UnityEngine;

public class InstrumentSelector : AuxController 
{

	public ToggleButton[] buttons;
	public int currentSelection;
	
	private void Start()
	{
		foreach (ToggleButton t in buttons)
		{
			t.SetController(this);
			t.SetState(false);
		}

		buttons[0].SetState (true);
	}

	public override void ChangeSelection(ToggleButton sender)
	{
		for (int i = 0; i < buttons.Length; i ++)
		{
			buttons[i].SetState(sender == buttons[i]);
			if (buttons[i] == sender)
			{
				currentSelection = i;
				AudioPlayback.Instance.SetChannel((AudioPlayback.Channel)i );
			}	
		}
	}
}
