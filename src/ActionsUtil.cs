using System;

/// <summary>
/// Raises an event only when it has listeners.
/// </summary>
public static class ActionsUtil
{
	public static void TryCall(this Action action)
	{
		if (action != null)
		{
			action();
		}
	}

	public static void TryCall<T1>(this Action<T1> action, T1 arg1)
	{
		if (action != null)
		{
			action(arg1);
		}
	}

	public static void TryCall<T1, T2>(this Action<T1, T2> action, T1 arg1, T2 arg2)
	{
		if (action != null)
		{
			action(arg1, arg2);
		}
	}
}
