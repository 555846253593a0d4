using System;
using UnityEngine;

/// <summary>
/// Occurs when user release the game object this script attaches to
/// </summary>
[Serializable]
public class NguiOnReleaseBinding : NguiCommandBinding 
{
	void OnPress(bool press)
	{		
		// Only the release half of NGUI's OnPress pair invokes the command.
		if (_command == null || press)
			return;
		
		_command.DynamicInvoke();
	}
}
