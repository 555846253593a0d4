using System;
using UnityEngine;

/// <summary>
/// Occurs when user press the game object this script attaches to
/// </summary>
[Serializable]
public class NguiOnPressBinding : NguiCommandBinding 
{
	void OnPress(bool press)
	{		
		// NGUI sends OnPress(true) on press; the release call is ignored.
		if (_command == null || !press)
			return;
		
		_command.DynamicInvoke();
	}
}
