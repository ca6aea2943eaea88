using UnityEngine;

/// <summary>
/// Shows the wheel object while Step/Net requests are out.
/// </summary>
public class LoaderWheel : MonoBehaviour
{
	private static LoaderWheel instance;

	public GameObject wheel;

	public static LoaderWheel Instance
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

	public void Show()
	{
		wheel.SetActive(true);
	}

	public void Hide()
	{
		wheel.SetActive(false);
	}
}
