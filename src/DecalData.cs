using System;
using UnityEngine;

/// <summary>
/// A decal as the car shows it: texture, placement, offset and scale. S.DecalData is the saved form
/// (UserProfileExtensions converts between them).
/// </summary>
[Serializable]
public class DecalData
{
	public int textureId;

	public S.DecalType place;

	public Vector2 offset;

	public Vector2 scale;

	public DecalData()
	{
	}

	/// <summary>
	/// The same value as textureId; 0 means no decal.
	/// </summary>
	public int TextureID
	{
		get
		{
			return this.textureId;
		}
		set
		{
			this.textureId = value;
		}
	}
}
