/*
 * Connects two scrollbars to EffectsController reverb level and decay, converting between each
 * scrollbar's 0..1 position and that setting's min..max range.
 */
using UnityEngine;

public class ReverbController : AuxController
{
	public ScrollbarButton levelScroller, decayScroller;
	public float minLevel, maxLevel, minDecay, maxDecay;

	void Start ()
	{
		RefreshScrollbars();
		
		levelScroller.SetCallback(ChangeLevel);
		decayScroller.SetCallback(ChangeDecay);
	}

	public void RefreshScrollbars()
	{
		// The inverse of ChangeLevel and ChangeDecay, (value-min)/(max-min); a level of 5 in 0..10
		// gives 0.5. Equal min and max would give a NaN or infinite position.
		levelScroller.SetValue((EffectsController.Instance.reverbLevel-minLevel)/(maxLevel-minLevel));
		decayScroller.SetValue((EffectsController.Instance.reverbDecay-minDecay)/(maxDecay-minDecay));
	}
	
	void ChangeDecay (float newvalue)
	{
		float newDecay=minDecay+(maxDecay-minDecay)*newvalue;
		EffectsController.Instance.SetReverbDecay(newDecay);
	}
	
	void ChangeLevel (float newvalue)
	{
		float newLevel=minLevel+(maxLevel-minLevel)*newvalue;
		EffectsController.Instance.SetReverbLevel(newLevel);
	}
}
