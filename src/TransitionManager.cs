/*
 * Keeps the latest instance in a static field from Awake until quit, and loads a scene by name
 * through Application.LoadLevel.
 */
using UnityEngine;

public class TransitionManager : MonoBehaviour
{
	private static TransitionManager instance;

	public static TransitionManager Instance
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

	public void LoadScene(string sceneName, bool fade)
	{
		Application.LoadLevel(sceneName);
	}
}
