using UnityEngine;

public enum AndroidVersion
{
	Google, Amazon
}

public enum OtherVersion
{
	Official, Unofficial
}

/// <summary>
/// The build flags: which store the build is for and whether it is the official one.
/// </summary>
public class GamePlay
{
	public static AndroidVersion androidversion=AndroidVersion.Google;
	public static OtherVersion otherversion=OtherVersion.Official;
}
