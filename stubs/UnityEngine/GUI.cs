// Stand-in for the Unity engine's immediate-mode GUI: it records what is drawn and answers the
// typed `button` and `type` commands.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
		public int width, height;
		Color[] pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		public void SetPixel(int x, int y, Color color)
		{
			pixels[y * width + x] = color;
		}

		/// <summary>
		/// Does nothing here, where Unity uploads the set pixels to the GPU; nothing in this stub
		/// reads the pixels back.
		/// </summary>
		public void Apply()
		{
		}
	}

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public TextAnchor alignment;
	}

	public class GUISkin
	{
		Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>();

		public GUIStyle GetStyle(string styleName)
		{
			if (!styles.ContainsKey(styleName))
			{
				styles[styleName] = new GUIStyle();
			}
			return styles[styleName];
		}
	}

	public class GUIContent
	{
		public string text = string.Empty;
		public Texture image;

		public GUIContent()
		{
		}

		public GUIContent(string text)
		{
			this.text = text;
		}

		public override string ToString()
		{
			return image ? ("[image] " + text).Trim() : text;
		}
	}

	public class TextEditor
	{
		internal bool allSelected;

		public void SelectAll()
		{
			allSelected = true;
		}
	}

	public static class GUIUtility
	{
		public static int keyboardControl;
		internal static Dictionary<int, TextEditor> editors = new Dictionary<int, TextEditor>();

		/// <summary>
		/// The type argument is ignored and a TextEditor is returned for each control id, where
		/// Unity creates an object of the given type.
		/// </summary>
		public static object GetStateObject(Type type, int controlID)
		{
			if (!editors.ContainsKey(controlID))
			{
				editors[controlID] = new TextEditor();
			}
			return editors[controlID];
		}
	}

	public static class GUI
	{
		public static GUISkin skin;
		public static int depth;
		internal static List<string> drawn = new List<string>(), last = new List<string>();
		// The pending click: a button text, or a screen point.
		internal static string clickText;
		internal static float[] clickPoint;
		internal static string typed;
		static string nextName, focusName, focusedName;
		static int controlCount;

		internal static void Begin()
		{
			drawn = new List<string>();
			controlCount = 0;
		}

		static void Draw(string kind, Rect rect, string text)
		{
			drawn.Add(kind + " " + rect + " " + text.Replace('\n', ' '));
		}

		public static void Box(Rect position, string text)
		{
			Draw("box", position, text);
		}

		public static void Label(Rect position, string text)
		{
			Draw("label", position, text);
		}

		/// <summary>
		/// The style is ignored here, as in every Label and Button overload; Unity draws with it.
		/// </summary>
		public static void Label(Rect position, string text, GUIStyle style)
		{
			Draw("label", position, text);
		}

		public static void Label(Rect position, GUIContent content, GUIStyle style)
		{
			Draw("label", position, content.ToString());
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			Draw("texture", position, "[image]");
		}

		public static bool Button(Rect position, string text)
		{
			return Button(position, new GUIContent(text), null);
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			return Button(position, new GUIContent(text), style);
		}

		public static bool Button(Rect position, Texture image)
		{
			return Button(position, new GUIContent { image = image }, null);
		}

		public static bool Button(Rect position, GUIContent content, GUIStyle style)
		{
			Draw("button", position, content.ToString());
			// A press comes only from the pending typed command, never from the mouse, and the
			// first matching button drawn in a frame takes it.
			bool hit = (clickText != null && clickText == content.text) || (clickPoint != null && position.Contains(clickPoint[0], clickPoint[1]));
			if (hit)
			{
				clickText = null;
				clickPoint = null;
			}
			return hit;
		}

		public static string TextField(Rect position, string text)
		{
			return TextField(position, text, int.MaxValue);
		}

		public static string TextField(Rect position, string text, int maxLength)
		{
			return Edit("textfield", position, text, maxLength);
		}

		public static string TextArea(Rect position, string text)
		{
			return Edit("textarea", position, text, int.MaxValue);
		}

		static string Edit(string kind, Rect position, string text, int maxLength)
		{
			int id = ++controlCount;
			text = text ?? string.Empty;
			if (nextName != null && nextName == focusName)
			{
				GUIUtility.keyboardControl = id;
				focusedName = nextName;
			}
			nextName = null;
			if (typed != null)
			{
				text = typed.Length > maxLength ? typed.Substring(0, maxLength) : typed;
				typed = null;
			}
			TextEditor editor;
			bool selected = GUIUtility.editors.TryGetValue(id, out editor) && editor.allSelected;
			Draw(kind, position, text + (selected ? " [selected]" : string.Empty));
			return text;
		}

		public static void SetNextControlName(string name)
		{
			nextName = name;
		}

		public static void FocusControl(string name)
		{
			focusName = name;
		}

		public static string GetNameOfFocusedControl()
		{
			return focusedName ?? string.Empty;
		}

		internal static void Reset()
		{
			skin = null;
			drawn.Clear();
			last.Clear();
			clickText = typed = nextName = focusName = focusedName = null;
			clickPoint = null;
			GUIUtility.keyboardControl = 0;
			GUIUtility.editors.Clear();
		}
	}
}
