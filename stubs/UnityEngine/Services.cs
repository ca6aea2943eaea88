// Stand-in for the Unity engine's services: time, screen, input, log, saved preferences, the
// platform, sign-in and web requests. Settings: PLAYERPREFS, PLATFORM, SOCIAL_USER_ID and
// SOCIAL_USER_NAME.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Time
	{
		public static float time;

		public static float deltaTime
		{
			// Always the fixed 1/60 s frame step, unlike Unity's measured frame time.
			get { return Engine.frameTime; }
		}
	}

	public static class Screen
	{
		public static int width = 1280, height = 720;
	}

	public static class Input
	{
		internal static bool down, up;
		internal static KeyCode key;
		public static Vector3 mousePosition;

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && down;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && up;
		}

		public static bool GetKeyDown(KeyCode code)
		{
			return code != KeyCode.None && code == key;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Engine.Print(message.ToString());
		}

		public static void LogWarning(object message)
		{
			Engine.Print(message.ToString());
		}

		public static void LogError(object message)
		{
			Engine.Print(message.ToString());
		}
	}

	// Keeps its keys in the file named by setting PLAYERPREFS, one "key<TAB>value" a line.
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, string>();
					string file = Environment.GetEnvironmentVariable("PLAYERPREFS");
					if (!string.IsNullOrEmpty(file) && File.Exists(file))
					{
						foreach (string line in File.ReadAllLines(file))
						{
							string[] parts = line.Split('\t', 2);
							values[parts[0]] = parts[1];
						}
					}
				}
				return values;
			}
		}

		internal static void Reset()
		{
			values = null;
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static string GetString(string key)
		{
			string value;
			return Values.TryGetValue(key, out value) ? value : string.Empty;
		}

		public static int GetInt(string key)
		{
			int value;
			return int.TryParse(GetString(key), out value) ? value : 0;
		}

		public static void SetString(string key, string value)
		{
			// Each call rewrites the whole file at once; Unity keeps changes in memory until
			// PlayerPrefs.Save or quit.
			Values[key] = value;
			string file = Environment.GetEnvironmentVariable("PLAYERPREFS");
			if (!string.IsNullOrEmpty(file))
			{
				List<string> lines = new List<string>();
				foreach (KeyValuePair<string, string> pair in values)
				{
					lines.Add(pair.Key + "\t" + pair.Value);
				}
				File.WriteAllLines(file, lines);
			}
		}

		public static void SetInt(string key, int value)
		{
			SetString(key, value.ToString());
		}
	}

	public static class Application
	{
		public static RuntimePlatform platform
		{
			get
			{
				RuntimePlatform value;
				return Enum.TryParse(Environment.GetEnvironmentVariable("PLATFORM"), out value) ? value : RuntimePlatform.LinuxPlayer;
			}
		}

		// This build holds one scene: loading another ends the run.
		public static void LoadLevel(string name)
		{
			Engine.Print("scene: " + name);
			Engine.quit = true;
		}
	}

	public static class Social
	{
		public static LocalUser localUser = new LocalUser();
	}

	public class WWWForm
	{
		internal Dictionary<string, string> fields = new Dictionary<string, string>();

		public void AddField(string fieldName, string value)
		{
			fields[fieldName] = value;
		}
	}

	// A real HTTP POST of the form's fields, finished before the coroutine resumes.
	public class WWW : IDisposable
	{
		static HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		public string text = string.Empty, error;

		public WWW(string url, WWWForm form)
		{
			try
			{
				// Blocks the caller until the response arrives or the 10 s timeout fails it;
				// Unity's WWW returns at once and loads in the background.
				HttpResponseMessage response = client.PostAsync(url, new FormUrlEncodedContent(form.fields)).Result;
				text = response.Content.ReadAsStringAsync().Result;
				if (!response.IsSuccessStatusCode)
				{
					error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				error = e.GetBaseException().Message;
			}
		}

		public void Dispose()
		{
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	// Stand-in for the sign-in service: signs in the user named by settings SOCIAL_USER_ID and
	// SOCIAL_USER_NAME, and fails without them.
	public class LocalUser
	{
		public string id, userName;

		public void Authenticate(Action<bool> callback)
		{
			id = Environment.GetEnvironmentVariable("SOCIAL_USER_ID");
			userName = Environment.GetEnvironmentVariable("SOCIAL_USER_NAME");
			callback(!string.IsNullOrEmpty(id) && !string.IsNullOrEmpty(userName));
		}
	}
}
