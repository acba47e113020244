using UnityEngine;

/// <summary>
/// Forwards a message to Unity's Debug.Log with nothing added.
/// </summary>
public static class MyDebug
{
	public static void Log(object message)
	{
		Debug.Log(message);
	}
}
