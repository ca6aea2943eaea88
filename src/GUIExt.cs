using UnityEngine;

public class GUIExt
{
	/// <summary>
	/// A named text area whose whole text is selected once when it takes the keyboard focus, so
	/// CTRL+C copies it.
	/// </summary>
	public static string AutoSelectTextArea(string name, Rect rect, string text)
	{
		GUI.SetNextControlName(name);
		text=GUI.TextArea(rect,text);
		if(GUI.GetNameOfFocusedControl()==name&&GUIUtility.keyboardControl!=GUICommon.lastKeyboardControl)
		{
			TextEditor editor=(TextEditor)GUIUtility.GetStateObject(typeof(TextEditor),GUIUtility.keyboardControl);
			editor.SelectAll();
			GUICommon.lastKeyboardControl=GUIUtility.keyboardControl;
		}
		return text;
	}
}
