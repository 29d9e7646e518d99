using UnityEngine;

/// <summary>
/// Logging that the scripts use in place of Debug.
/// </summary>
public class DebugUtils
{
	public static void Log(string message)
	{
		Debug.Log(message);
	}
	
	public static void LogError(string message)
	{
		Debug.LogError(message);
	}
}
