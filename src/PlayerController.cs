/*
 * Connects the play and pause buttons to AudioPlayback, the volume scrollbar to the global
 * listener volume, and the tempo scrollbar to the song's bpm.
 */
using UnityEngine;

public class PlayerController : AuxController
{
	public ScrollbarButton volumeScroller, tempoScroller;
	public ToggleButton playButton, pauseButton;
	public TextMesh tempoBPM;

	void Start ()
	{
		playButton.SetController(this);
		pauseButton.SetController(this);
		volumeScroller.SetCallback(VolumeChange);
		volumeScroller.SetValue(1);
		tempoScroller.SetValue(0.5f);
		tempoScroller.SetCallback(TempoChange);
	}

	void TempoChange (float newvalue)
	{
		// Maps the 0..1 scrollbar linearly onto lowestBpm..highestBpm; with 60 and 180, a value of
		// 0.5 gives 120. The label then shows bpm as read back after SetBpmFromScrollbar, to one
		// decimal place.
		float newSpeed=AudioPlayback.Instance.lowestBpm+newvalue*(AudioPlayback.Instance.highestBpm-AudioPlayback.Instance.lowestBpm);
		AudioPlayback.Instance.SetBpmFromScrollbar(newSpeed);
		tempoBPM.text=AudioPlayback.Instance.bpm.ToString("0.0");
	}
	
	public override void ChangeSelection (ToggleButton sender)
	{
		if(sender==playButton)
		{
			AudioPlayback.Instance.Play();
		}
		if(sender==pauseButton)
		{
			AudioPlayback.Instance.Pause();
		}
	}
	
	void VolumeChange (float newValue)
	{
		// The scrollbar's 0..1 value goes straight to the global AudioListener volume.
		AudioListener.volume=newValue;
	}
	
}
