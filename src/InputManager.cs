using UnityEngine;

/// <summary>
/// Whether clicks on the scene reach its buttons. The dialogs clear it while they are open.
/// </summary>
public class InputManager : MonoBehaviour
{
	private static InputManager instance;

	public bool allowed=true;

	public static InputManager Instance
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
}
