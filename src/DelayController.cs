/*
 * Runs the delay-effect panel. The time buttons form a radio group whose index picks an entry of
 * delays. Two scrollbars map a 0–1 position linearly into the configured level and decay ranges
 * before sending the result to EffectsController. RefreshControls does the reverse mapping to show
 * the singleton's current values.
 */
using UnityEngine;

public class DelayController : AuxController 
{	

	public EffectsController.DelayTime[] delays;
	public ToggleButton[] timeButtons;
	public ScrollbarButton levelScroller;
	public ScrollbarButton decayScroller;

	public float 	minLevel, maxLevel;
	public float	minDecay, maxDecay;

	private void Start()
	{
		foreach (ToggleButton t in timeButtons)
		{
			t.SetController(this);
			t.SetState(false);
		}

		// Forces the Eigth delay and highlights button 4, so timeButtons needs at least five
		// entries. RefreshControls then recomputes the highlight from the delays array.
		EffectsController.Instance.currentDelay = EffectsController.DelayTime.Eigth;
		timeButtons[4].SetState(true);
		
		RefreshControls();

		levelScroller.SetCallback(new ScrollbarButton.ScrollbarChange(ChangeLevel));
		decayScroller.SetCallback(new ScrollbarButton.ScrollbarChange(ChangeDecay));

	}

	private void ChangeDecay(float newvalue)
	{
		// With minDecay 0.2 and maxDecay 0.8, a position of 0.5 gives 0.2 + 0.6 * 0.5 = 0.5.
		float real = minDecay + ((maxDecay - minDecay) * newvalue);
		EffectsController.Instance.SetDelayDecay(real);
	}

	private void ChangeLevel(float newvalue)
	{
		float real = minLevel + ((maxLevel - minLevel) * newvalue);
		EffectsController.Instance.SetDelayLevel(real);
	}

	public override void ChangeSelection(ToggleButton sender)
	{
		for (int i =0; i < timeButtons.Length; i ++)
		{
			timeButtons[i].SetState(timeButtons[i] == sender);

			if (timeButtons[i] == sender)
			{
				// delays must be at least as long as timeButtons, because the button's index is
				// used directly.
				EffectsController.Instance.ChangeDelayTime(delays[i]);
			}
		}
	}

	public void RefreshControls()
	{
		levelScroller.SetValue((EffectsController.Instance.delayLevel - minLevel) / (maxLevel - minLevel));
		decayScroller.SetValue((EffectsController.Instance.delayDecay - minDecay) / (maxDecay - minDecay));

		foreach (ToggleButton button in timeButtons)
		{
			button.SetController (this);
			button.SetState (false);
		}

		for (int i = 0; i < delays.Length; i++)
		{
			if (delays[i] == EffectsController.Instance.currentDelay)
			{
				timeButtons[i].SetState(true);
			}	
		}
	}
}
