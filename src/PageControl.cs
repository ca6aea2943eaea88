/*
 * Makes a row of page buttons act as a single-choice group and passes the chosen page index to
 * AudioPlayback. Copy and paste buttons act on the current page.
 */
using UnityEngine;

public class PageControl : AuxController
{
	public ToggleButton[] buttons;
	public ToggleButton copyButton, pasteButton;
	
	void Start()
	{
		for(int i=0;i<buttons.Length;i++)
		{
			buttons[i].SetController(this);
			buttons[i].SetState(false);
		}
		copyButton.SetController(this);
		pasteButton.SetController(this);
		// Page 0 is lit at start without calling ChangePage.
		buttons[0].SetState(true);
	}
	
	/// <summary>
	/// Selects by index instead of by button. An id outside the array lights no button but is still
	/// passed to ChangePage.
	/// </summary>
	public void ChangeSelection(int id)
	{
		for(int i=0;i<buttons.Length;i++)
		{
			buttons[i].SetState(i==id);
		}
		AudioPlayback.Instance.ChangePage(id);
	}
	
	public static int pageCount=8;
	
	public override void ChangeSelection (ToggleButton sender)
	{
		// Every press, copy and paste included, cancels auto play first.
		AudioPlayback.Instance.CancelAutoPlay();
		if(sender==copyButton)
		{
			AudioPlayback.Instance.CopyPage();
			return;
		}
		if(sender==pasteButton)
		{
			AudioPlayback.Instance.PastePage();
			return;
		}
		for(int i=0;i<buttons.Length;i++)
		{
			buttons[i].SetState(buttons[i]==sender);
			if(buttons[i]==sender)
			{
			
				AudioPlayback.Instance.ChangePage(i);
			}
		}
	}

	/// <summary>
	/// Only the lit state changes here; AudioPlayback is not called.
	/// </summary>
	public void SilentButtonChange(ToggleButton sender)
	{
		for(int i=0;i<buttons.Length;i++)
		{
			buttons[i].SetState(buttons[i]==sender);
		}
	}
}
