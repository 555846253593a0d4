using UnityEngine;

/// <summary>
/// The game's log; every line goes to the engine's Debug log.
/// </summary>
public static class RacingLog
{
	public static void Log(object message)
	{
		Debug.Log(message == null ? "Null" : message.ToString());
	}

	public static void LogError(string message)
	{
		Debug.LogError(message);
	}

	public static void LogWarning(string message)
	{
		Debug.LogWarning(message);
	}
}
