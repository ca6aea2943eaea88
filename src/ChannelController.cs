/*
 * Drives one audio channel's panel. The tone buttons act as a radio group that chooses a sound
 * set, the effects button flips effects on and off, and a scrollbar sets the volume. Each change
 * is forwarded to the AudioPlayback or SoundLoader singleton for the channel field.
 */
using UnityEngine;

public class ChannelController : AuxController 
{

	public AudioPlayback.Channel channel;
	public ToggleButton[] toneButtons;
	public ToggleButton fxButton;
	public ScrollbarButton volume;
	public bool fxOn;
	public float initVolume;

	private void  Start()
	{

		foreach (ToggleButton t in toneButtons)
		{
				t.SetController(this);
				t.SetState(false);
		}

		fxButton.SetController(this);
		fxButton.SetState(fxOn);
		
		// Start highlights the first tone button, so toneButtons must not be empty.
		toneButtons[0].SetState (true);

		volume.SetCallback(new ScrollbarButton.ScrollbarChange(ChangeVolume));
		volume.SetValue(initVolume);
	}

	private void ChangeVolume(float newvalue)
	{
			AudioPlayback.Instance.SetVolume(newvalue, channel);
	}
	
	public override void ChangeSelection(ToggleButton sender)
	{
		if (sender == fxButton)
		{
			fxOn = ! fxOn;
			fxButton.SetState(fxOn);

			AudioPlayback.Instance.ToggleEffects(fxOn, channel);
		}
		else
		{
			for (int i = 0; i < toneButtons.Length; i ++)
			{
				toneButtons[i].SetState(sender == toneButtons[i]);	
				
				if (toneButtons[i] == sender)
				{
					// The index i of the pressed button is passed as the tone number, so the
					// button order must match SoundLoader's tone numbering.
					SoundLoader.Instance.NewSounds(channel, i);
				}
			}
		}
	}


	/// <summary>
	/// Re-reads effects, volume and tone from the singletons, so the panel shows state that was
	/// changed elsewhere.
	/// </summary>
	public void RefreshControls()
	{
		fxOn = AudioPlayback.Instance.AreEffectsOn(channel);
		fxButton.SetState(fxOn);
		volume.SetValue(AudioPlayback.Instance.GetVolumeForChannel(channel));

		int currentTone = SoundLoader.Instance.GetToneForChannel(channel);

		for (int i = 0; i < toneButtons.Length; i++)
		{
			toneButtons[i].SetState(currentTone == i);
		}
	}
}
