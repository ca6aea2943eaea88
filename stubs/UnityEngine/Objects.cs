// Stand-in for the Unity engine: scene objects, components and the audio parts the scripts use.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		/// <summary>
		/// Tests only for a null reference; Unity's bool conversion is also false for a destroyed
		/// object.
		/// </summary>
		public static implicit operator bool(Object o)
		{
			return !ReferenceEquals(o, null);
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		bool active = true;
		public Transform transform;
		public string tag;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public static GameObject Find(string name)
		{
			return Engine.objects.Find(o => o.name == name && o.activeInHierarchy);
		}

		public bool activeSelf
		{
			get { return active; }
		}

		// An object is active only while its parents are.
		public bool activeInHierarchy
		{
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			// Only the flag changes: no OnEnable or OnDisable is sent, as Unity would send.
			active = value;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			if (component is MonoBehaviour)
			{
				Engine.behaviours.Add(component as MonoBehaviour);
				Engine.Send(component, "Awake");
			}
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
			{
				if (c is T)
				{
					return (T)c;
				}
			}
			return null;
		}

		public Component GetComponent(string type)
		{
			return components.Find(c => c.GetType().Name == type);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public Camera camera
		{
			get { return GetComponent<Camera>(); }
		}

		public Rigidbody rigidbody
		{
			get { return GetComponent<Rigidbody>(); }
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		public Component GetComponent(string type)
		{
			return gameObject.GetComponent(type);
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public void Invoke(string methodName, float time)
		{
			Engine.invokes.Add(new Engine.Timed { time = Time.time + time, target = this, method = methodName });
		}

		public void StartCoroutine(IEnumerator routine)
		{
			Engine.Step(routine);
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Transform parent;

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
		}
	}

	public class Camera : Behaviour
	{
		public bool orthographic;
		public int cullingMask = -1;

		public static Camera main
		{
			get
			{
				// Takes the first tagged object, active or not, whether or not its camera is
				// enabled; Unity's Camera.main gives the first enabled camera tagged MainCamera.
				GameObject o = Engine.objects.Find(g => g.tag == "MainCamera");
				return o == null ? null : o.GetComponent<Camera>();
			}
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			// Returns its argument unchanged; Unity converts screen to world coordinates.
			return position;
		}
	}

	public class Rigidbody : Component
	{
		public bool freezeRotation;
	}

	public class Material
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
	}

	public class AudioClip : Object
	{
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class AudioEchoFilter : Behaviour
	{
		public float delay = 500, decayRatio = 0.5f, wetMix = 1;
	}

	public class AudioReverbFilter : Behaviour
	{
		public float reverbLevel, decayTime = 1;
	}

	// Prints a line instead of sound, with its enabled filters.
	public class AudioSource : Behaviour
	{
		public float volume = 1;

		public void PlayOneShot(AudioClip clip)
		{
			string line = "audio: " + gameObject.name + " plays " + clip.name + " at " + Engine.Number(volume * AudioListener.volume);
			AudioEchoFilter echo = GetComponent<AudioEchoFilter>();
			if (echo && echo.enabled)
			{
				line += "; echo delay " + Engine.Number(echo.delay) + " decay " + Engine.Number(echo.decayRatio) + " wet " + Engine.Number(echo.wetMix);
			}
			AudioReverbFilter reverb = GetComponent<AudioReverbFilter>();
			if (reverb && reverb.enabled)
			{
				line += "; reverb level " + Engine.Number(reverb.reverbLevel) + " decay " + Engine.Number(reverb.decayTime);
			}
			Engine.Print(line);
		}
	}

	public static class Resources
	{
		// No sound assets ship: a silent placeholder named by its path.
		public static Object Load(string path)
		{
			return new AudioClip { name = path };
		}
	}
}
