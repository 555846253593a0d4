// Stand-in for the Unity engine: enums of rendering, physics, audio and animation (Unity's numbers)
using System;

namespace UnityEngine
{
	public enum Space { World = 0 }

	public enum ForceMode { Force = 0, VelocityChange = 2 }

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionZ = 8, FreezePosition = 14,
		FreezeRotationY = 32, FreezeRotation = 112, FreezeAll = 126
	}

	public enum FilterMode { Trilinear = 2 }

	public enum TextureWrapMode { Repeat = 0 }

	public enum TextureFormat { RGB24 = 3, ARGB32 = 5, DXT1 = 10 }

	public enum RenderTextureFormat { ARGB32 = 0, RGB565 = 4 }

	public enum RenderTextureReadWrite { Default = 0 }

	public enum AudioRolloffMode { Linear = 1 }

	public enum PlayMode { StopAll = 4 }
}
