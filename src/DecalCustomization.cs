using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Draws the decals on the car body: one decal per placement, with its offset and scale.
/// </summary>
public class DecalCustomization : MonoBehaviour
{
	public Renderer body;

	public List<Texture> decals;

	public Action<DecalData> OnDecalChanged;

	public void Init()
	{
		throw new NotImplementedException();
	}

	public void SetDecal(DecalData data, bool isDemo)
	{
		throw new NotImplementedException();
	}

	public DecalData GetCurrentDecal(S.DecalType place)
	{
		throw new NotImplementedException();
	}

	public void SetDecalOffset(S.DecalType place, Vector2 offset)
	{
		throw new NotImplementedException();
	}

	public void SetDecalScale(S.DecalType place, float scale)
	{
		throw new NotImplementedException();
	}
}
