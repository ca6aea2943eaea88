/*
 * Lets desktop players toggle camera sway and bloom. Both settings are restored from the
 * PlayerPrefs keys Sway and Bloom, where 1 means on, and each change is saved back. On Android and
 * iPhone the panel deactivates itself.
 */
using UnityEngine;

public class VisualControl : AuxController
{
	public ToggleButton swayButton, bloomButton; 

	bool swayOn=true,bloomOn=true;
	
	void Start ()
	{
		if(Application.platform==RuntimePlatform.Android || Application.platform==RuntimePlatform.IPhonePlayer)
		{
			// Returning here leaves CameraController's mobile setup, with sway and bloom off,
			// untouched.
			gameObject.SetActive(false);
			return;
		}
		if(PlayerPrefs.HasKey("Bloom"))
		{
			bloomOn=PlayerPrefs.GetInt("Bloom")==1;
		}
		if(PlayerPrefs.HasKey("Sway"))
		{
			swayOn=PlayerPrefs.GetInt("Sway")==1;
		}
		swayButton.SetState(swayOn);
		bloomButton.SetState(bloomOn);
		CameraController.Instance.SetSway(swayOn);
		CameraController.Instance.SetBloom(bloomOn);
		swayButton.SetController(this);
		bloomButton.SetController(this);
	}
	
	public override void ChangeSelection (ToggleButton sender)
	{
		if(sender==swayButton)
		{
			// The local flags, not the buttons, hold the state. Each press flips a flag, shows it
			// on the button, applies it to the camera and stores it as 1 or 0.
			swayOn=!swayOn;
			sender.SetState(swayOn);
			CameraController.Instance.SetSway(swayOn);
			PlayerPrefs.SetInt("Sway",swayOn?1:0);
		}
		if(sender==bloomButton)
		{
			bloomOn=!bloomOn;
			sender.SetState(bloomOn);
			CameraController.Instance.SetBloom(bloomOn);
			PlayerPrefs.SetInt("Bloom",bloomOn?1:0);
		}
	}
}
