// Stand-in for the Unity engine: enums of rendering, physics, audio and animation
using System;

namespace UnityEngine
{
	public enum Space { World }

	/// <summary>
	/// Values follow declaration order, so they differ from Unity's where members are left out:
	/// VelocityChange is 1 here and 2 in Unity.
	/// </summary>
	public enum ForceMode { Force, VelocityChange }

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionZ = 8, FreezePosition = 14,
		FreezeRotationY = 32, FreezeRotation = 112, FreezeAll = 126
	}

	public enum FilterMode { Trilinear }

	public enum TextureWrapMode { Repeat }

	public enum TextureFormat { RGB24, ARGB32, DXT1 }

	public enum RenderTextureFormat { ARGB32, RGB565 }

	public enum RenderTextureReadWrite { Default }

	public enum AudioRolloffMode { Linear }

	public enum PlayMode { StopAll }
}
