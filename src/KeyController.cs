/*
 * Radio group that chooses the key. Start selects the fourth button through ChangeSelection, which
 * also informs SoundLoader. RefreshControl highlights the button whose index equals
 * SoundLoader.currentKey cast to int.
 */
using UnityEngine;

public class KeyController : AuxController 
{

	public ToggleButton[] keyButtons;
		
		private void Start()
		{
			foreach (ToggleButton t in keyButtons)
			{
				t.SetController(this);
				t.SetState(false);
			}

			ChangeSelection(keyButtons[3]);
		}
		
		public override void ChangeSelection(ToggleButton sender)
		{
			for (int i = 0; i < keyButtons.Length; i ++)
			{
				keyButtons[i].SetState(keyButtons[i] == sender);
				if (keyButtons[i] == sender)
				{
					SoundLoader.Instance.ChangeKey(i);
				}	
			}
		}

	public void RefreshControl()
	{
		for (int i = 0; i < keyButtons.Length; i ++)
		{
			keyButtons[i].SetState(i == (int)SoundLoader.Instance.currentKey);
		}
	}
}
