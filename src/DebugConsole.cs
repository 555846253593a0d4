using System;
using System.Collections.Generic;

/// <summary>
/// Registry of named debug commands. A command gets the words of its line, its own name at
/// index 0 and the arguments from index 1 (the registered commands read their value at [1]).
/// </summary>
public static class DebugConsole
{
	private static Dictionary<string, Func<string[], object>> commands = new Dictionary<string, Func<string[], object>>();

	/// <summary>
	/// Registering a name again replaces the older command, e.g. when a new model instance starts.
	/// </summary>
	public static void RegisterCommand(string name, Func<string[], object> command)
	{
		DebugConsole.commands[name] = command;
	}

	/// <summary>
	/// Runs a typed line such as "set_gas 5" and returns the command's result, which is also logged;
	/// an unknown command is answered with a message.
	/// </summary>
	public static object Execute(string line)
	{
		string[] words = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		Func<string[], object> command;
		if (words.Length == 0 || !DebugConsole.commands.TryGetValue(words[0], out command))
		{
			string answer = "Unknown command: " + line.Trim();
			RacingLog.LogWarning(answer);
			return answer;
		}
		object result = command(words);
		RacingLog.Log(words[0] + ": " + result);
		return result;
	}
}
