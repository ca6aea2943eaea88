/*
 * Keeps a scene-wide singleton that sets up the main camera for the platform at start. On Android
 * and iPhone it hides the text camera, switches to orthographic, culls with cullAll, and turns off
 * sway and bloom. SetBloom and SetSway let menus change those effects later.
 */
using UnityEngine;


public class CameraController : MonoBehaviour
{
	private static CameraController  instance;

	public Camera textCam;
	MonoBehaviour bloom;
	CameraSubtleMove subtleMove;

	public LayerMask cullAll;

	public static CameraController Instance
	{
		get
		{
			return instance;
		}
	}
	
	public void Awake()
	{
		instance=this;
	}
	public void OnApplicationQuit()
	{
		instance=null;
	}
	
	void Start()
	{
		// Bloom is looked up by component type name and held as a plain MonoBehaviour, so only its
		// enabled flag can be used.
		bloom=(MonoBehaviour)GetComponent("BloomAndFlares");
		subtleMove = GetComponent<CameraSubtleMove>();
		bool lowEndDevice=(Application.platform==RuntimePlatform.Android || Application.platform==RuntimePlatform.IPhonePlayer);
		textCam.gameObject.SetActive(!lowEndDevice);
		camera.orthographic=lowEndDevice;
		if(lowEndDevice)
		{
			camera.cullingMask=cullAll;
			SetSway(false);
			bloom.enabled=false;
		}
	}

	public void SetBloom(bool value)
	{
		bloom.enabled=value;
	}

	public void SetSway(bool value)
	{
		subtleMove.SwayOn(value);
	}
}
