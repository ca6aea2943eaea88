using UnityEngine;

public class GUICommon
{
	// The keyboard control whose text was last selected; -1 means none yet.
	public static int lastKeyboardControl=-1;
}
