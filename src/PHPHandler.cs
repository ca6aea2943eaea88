/*
 * Sends named function calls to a PHP gateway script as HTTP POST requests and passes the decoded
 * JSON array to the caller's callbacks. Start appends "gateway.php" to both base URLs and picks
 * one according to `live`, so requests must come after Start. Every Request overload ends in the
 * Call coroutine. Call posts field "fn" and an optional comma-joined "args" field, and keeps a
 * count of calls still waiting so the loader wheel stays visible until the last one returns.
 * Transport errors go to the error callback, and successful replies go to the data callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public sealed class PHPHandler : MonoBehaviour
{
	static PHPHandler instance;
	public string liveUrl = "<Path to your unityphp folder on live server>";
	public string localUrl = "http://localhost/unityphp/";
	public bool debugMode;
	public bool live;
	private string apiUrl;
	/// <summary>
	/// Number of requests still waiting for a response. It controls when LoaderWheel is hidden.
	/// </summary>
	private int callCount;

	public void Awake()
	{
		// A second instance only logs an error, and the first one stays the singleton.
		if (instance != null) {
			Debug.LogError ("Cannot have two instances of singleton. Self destruction in 3...");
			return;
		}
		instance = this;
	}

	public static PHPHandler Instance
	{
		get
		{
			if (instance == null)
			{
				Debug.LogError("Attempt to access instance of MonoBehaviour singleton earlier than Start or without it being attached to a GameObject.");
			}
			return instance;
		}
	}
	
	public void OnApplicationQuit()
	{
		instance = null;
	}

	public void Start()
	{
		liveUrl += liveUrl [liveUrl.Length - 1] == '/' ? "gateway.php" : "/gateway.php";
		localUrl += localUrl [localUrl.Length - 1] == '/' ? "gateway.php" : "/gateway.php";
		apiUrl = live ? liveUrl : localUrl;
	}

	public void Request(string request, PHPHandler .Callback callback, PHPHandler.ErrorCallback errorCallback, params object[] args)
	{
		StartCoroutine(Call(request, args, callback, errorCallback));
	}

	public void Request(string request)
	{
		Request (request, null, null, null);
	}

	public void Request(string request, PHPHandler.Callback callback, PHPHandler.ErrorCallback errorCallback)
	{
		Request (request, callback, errorCallback, null);
	}
	
	public void Request(string request, PHPHandler.Callback callback, params object[] args)
	{
		Request (request, callback, null, args);
	}
	
	public void Request(string request, PHPHandler.Callback callback)
	{
		Request (request, callback, null, null);
	}
	
	public void Request(string request, params object[] args)
	{
        Request(request, null, args);
    }

	private IEnumerator Call(string fn, object[] args, PHPHandler.Callback callback, PHPHandler.ErrorCallback errorCallback)
	{
		bool reachable = true;

		if (reachable)
		{
			callCount++;
			LoaderWheel.Instance.Show();
			WWWForm vars = new WWWForm();
			vars.AddField("fn",fn);
			if(args!=null)
			{
				string argStr = string.Empty;
				// Arguments are joined as "a,b,c,", then the trailing comma is trimmed. For
				// example, (5, "x") is sent as "5,x".
				for(int i=0; i<args.Length; i++)
				{
					argStr += args[i] + ",";
				}
				
				char[] trimChar = {','};
				vars.AddField("args",argStr.TrimEnd(trimChar));
			}
			if(debugMode)
			{
				Debug.Log("Calling function " + fn);
			}
			
			WWW www = new WWW (apiUrl, vars);
			yield return www;
			callCount--;
			// It clamps at zero and hides the wheel only when the last outstanding call has
			// finished.
			if(callCount <= 0)
			{
				callCount = 0;
				LoaderWheel.Instance.Hide();
			}
			
			if (www.error != null)
			{
				if(errorCallback != null)
				{
					errorCallback(www.error);
				}
			}
			else
			{
				if(debugMode)
				{
					Debug.Log("PHPHandler response from " + fn + " : " + www.text);
				}
				
				// The cast requires the response to be a top-level JSON array.
				ArrayList data = (ArrayList) MiniJSON.JsonDecode(www.text);
				
				if(callback != null)
				{
					callback(data);
				}
			}
			
			// This runs after the callbacks, so they have already read the response.
			www.Dispose();
		}
		else
		{
			if(errorCallback != null)
			{
				errorCallback("Network unreachable, check your Internet connection!");
			}
		}
	}
	
	public delegate void Callback (ArrayList data);
	public delegate void ErrorCallback (string message);
}
