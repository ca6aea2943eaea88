/*
 * Logs the local player in through Unity's Social API at Start and stores their id and name. It
 * then asks StepNetDataManager for ratings, and isLoggedIn becomes true only when that request
 * invokes LoginComplete.
 */
using UnityEngine;

public class UserManager : MonoBehaviour
{

	static UserManager instance;
	public delegate void LoggedInCallback();

	public static UserManager Instance
	{
		get
		{
			return instance;
		}
	}

	public string userId;
	public string userName;
	[HideInInspector]
	public bool isLoggedIn;

	// Use this for initialization
	public void Awake()
	{
		instance = this;
	}

	public void OnApplicationQuit()
	{
		instance = null;
	}

	public void Start()
	{
		Social.localUser.Authenticate((bool success) => {PlayerAuthenticated(success);});
	}

	void PlayerAuthenticated(bool success)
	{
		if (success)
		{
			Init(Social.localUser.id,Social.localUser.userName);
		}
		else
		{
			// On failure, userId, userName and isLoggedIn stay unchanged.
			Debug.Log("Login Attempt Failed");
		}
	}

	void Init(string newUserId, string newUserName)
	{
		userId = newUserId;
		userName = newUserName;
		PostLoginRoutine();
	}

	void PostLoginRoutine()
	{
		StepNetDataManager.Instance.GetRatings(userId,new LoggedInCallback(LoginComplete));
	}

	void LoginComplete()
	{
		isLoggedIn = true;
	}
}
