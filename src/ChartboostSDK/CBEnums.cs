/*
 * Declares three enums for the Chartboost layer; CBLevelType numbers from 1, CBStatusBarBehavior
 * from 0, CBClickError implicitly.
 */
using UnityEngine;

namespace ChartboostSDK
{
	public enum CBLevelType
	{
	    HIGHEST_LEVEL_REACHED = 1,
	    CURRENT_AREA = 2,
	    CHARACTER_LEVEL = 3,
	    OTHER_SEQUENTIAL = 4,
	    OTHER_NONSEQUENTIAL = 5,
	}


	public enum CBStatusBarBehavior
	{
		Ignore = 0,
		RespectButtons,
		Respect        
	}
	
	public enum CBClickError
	{
		UriInvalid, UriUnrecognized, AgeGateFailure, Internal
	}
}
