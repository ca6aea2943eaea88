// Stand-in for the Unity engine's player loop: frames of 1/60 s of game time, no real waiting,
// driven by typed commands, one a line (see the README).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Time.time advances by a fixed 1/60 s each frame, however long the frame really takes; in
	/// Unity it follows the real clock.
	/// </summary>
	public static class Engine
	{
		internal class Timed
		{
			public float time;
			public MonoBehaviour target;
			public string method;
		}

		public const float frameTime = 1 / 60f;
		public static TextWriter output = Console.Out;
		public static bool quit;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Timed> invokes = new List<Timed>();
		static List<IEnumerator> routines = new List<IEnumerator>();

		public static string Number(float value)
		{
			return (Math.Round(value, 3) + 0).ToString(CultureInfo.InvariantCulture);
		}

		internal static void Print(string line)
		{
			output.WriteLine(line);
		}

		// Calls a message method such as Start or Update, as the engine does, logging what it throws.
		internal static void Send(object target, string method)
		{
			MethodInfo info = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
			try
			{
				if (info != null)
				{
					info.Invoke(target, null);
				}
			}
			catch (TargetInvocationException e)
			{
				Print("exception: " + e.InnerException);
			}
		}

		/// <summary>
		/// Yielded values are never read, so every yield, a WaitForSeconds included, resumes the
		/// routine on the next frame, where Unity would honour the wait.
		/// </summary>
		internal static void Step(IEnumerator routine)
		{
			try
			{
				if (routine.MoveNext())
				{
					routines.Add(routine);
				}
			}
			catch (Exception e)
			{
				Print("exception: " + e);
			}
		}

		static bool Live(MonoBehaviour b)
		{
			return b.started && b.enabled && b.gameObject.activeInHierarchy;
		}

		static void Each(string method)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (Live(b))
				{
					Send(b, method);
				}
			}
		}

		// One frame: Start, then the mouse message to the target, Update, due Invokes, coroutines,
		// LateUpdate and OnGUI.
		public static void Frame(GameObject target = null, string message = null)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (!b.started && b.enabled && b.gameObject.activeInHierarchy)
				{
					b.started = true;
					Send(b, "Start");
				}
			}
			if (target && target.activeInHierarchy)
			{
				// The mouse message goes by name to every live script on the target, with no
				// collider or raycast check, which Unity needs before it sends OnMouseDown and the
				// like.
				foreach (Component c in target.components.ToArray())
				{
					if (c is MonoBehaviour && Live(c as MonoBehaviour))
					{
						Send(c, message);
					}
				}
			}
			Each("Update");
			foreach (Timed t in invokes.ToArray())
			{
				if (t.time <= Time.time)
				{
					invokes.Remove(t);
					Send(t.target, t.method);
				}
			}
			List<IEnumerator> waiting = routines;
			routines = new List<IEnumerator>();
			waiting.ForEach(Step);
			Each("LateUpdate");
			GUI.Begin();
			Each("OnGUI");
			GUI.last = GUI.drawn;
			Time.time += frameTime;
			Input.down = Input.up = false;
			Input.key = KeyCode.None;
		}

		public static void Run(TextReader input)
		{
			string line;
			while (!quit && (line = input.ReadLine()) != null)
			{
				Command(line.Trim());
			}
		}

		static float Parse(string text)
		{
			return float.Parse(text, CultureInfo.InvariantCulture);
		}

		public static void Command(string line)
		{
			string[] words = line.Split(' ', 2);
			string arg = words.Length > 1 ? words[1] : string.Empty;
			switch (words[0])
			{
				case "click":
				case "drag":
				case "mouse":
					string name = arg;
					if (words[0] == "drag")
					{
						name = arg.Substring(0, arg.LastIndexOf(' '));
					}
					GameObject target = GameObject.Find(name);
					if (words[0] != "mouse" && target == null)
					{
						Print("no active object " + name);
						Frame();
						break;
					}
					Input.down = true;
					Frame(target, "OnMouseDown");
					if (words[0] == "drag")
					{
						Input.mousePosition = target.transform.position;
						Input.mousePosition.x = Parse(arg.Substring(name.Length + 1));
						Frame(target, "OnMouseDrag");
					}
					Input.up = true;
					Frame(target, "OnMouseUp");
					break;
				case "button":
					float x, y;
					string[] point = arg.Split(' ');
					if (point.Length == 2 && float.TryParse(point[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x) && float.TryParse(point[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
					{
						GUI.clickPoint = new float[] { x, y };
					}
					else
					{
						GUI.clickText = arg;
					}
					Frame();
					if (GUI.clickText != null || GUI.clickPoint != null)
					{
						Print("no button " + arg);
					}
					GUI.clickText = null;
					GUI.clickPoint = null;
					break;
				case "type":
					GUI.typed = arg;
					Frame();
					break;
				case "key":
					Input.key = Enum.Parse<KeyCode>(arg);
					Frame();
					break;
				case "wait":
					for (float t = 0; t < Parse(arg); t += frameTime)
					{
						Frame();
					}
					break;
				case "screen":
					Frame();
					GUI.last.ForEach(Print);
					break;
				case "look":
					Frame();
					foreach (GameObject o in objects)
					{
						if (o.name.StartsWith(arg) && o.activeInHierarchy)
						{
							TextMesh text = o.GetComponent<TextMesh>();
							Print(o.name + " " + o.transform.position + (text ? " " + text.text : string.Empty));
						}
					}
					break;
				default:
					Print("unknown command " + line);
					break;
			}
		}

		// Ends the scene: OnApplicationQuit to every script, then an empty engine.
		public static void Reset()
		{
			behaviours.ForEach(b => Send(b, "OnApplicationQuit"));
			objects.Clear();
			behaviours.Clear();
			invokes.Clear();
			routines.Clear();
			GUI.Reset();
			PlayerPrefs.Reset();
			Time.time = 0;
			AudioListener.volume = 1;
			quit = false;
		}
	}
}
