using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Draws the decals on the car body: one decal per placement, with its offset and scale.
/// </summary>
public class DecalCustomization : MonoBehaviour
{
	public Renderer body;

	/// <summary>
	/// Indexed by decal TextureID; entry 0 is the empty decal.
	/// </summary>
	public List<Texture> decals;

	public Action<DecalData> OnDecalChanged;

	/// <summary>
	/// Body material texture per placement (HOOD, SIDE, ROOF); CarConstructor starts them all on
	/// the empty decal.
	/// </summary>
	private static readonly string[] textureNames = new string[]
	{
		"_SecondTex",
		"_ThirdTex",
		"_FourthTex"
	};

	private Dictionary<S.DecalType, DecalData> currentDecals = new Dictionary<S.DecalType, DecalData>();

	/// <summary>
	/// Runs once the body is set: shows the decals installed on the car.
	/// </summary>
	public void Init()
	{
		this.currentDecals.Clear();
		foreach (S.DecalElementData decalElementData in base.GetComponent<CarData>().Car.installedDecals)
		{
			this.SetDecal(decalElementData.decalData.ToClientDecalData(), false);
		}
	}

	/// <summary>
	/// The data is kept, not copied, so later offset and scale changes reach the element it came
	/// from. TextureID 0 clears the place.
	/// </summary>
	public void SetDecal(DecalData data, bool isDemo)
	{
		SellingTuningElement.Log("Decal " + data.TextureID + " set in " + data.place + (isDemo ? " (demo)" : string.Empty));
		this.currentDecals[data.place] = data;
		this.Draw(data);
		if (this.OnDecalChanged != null)
		{
			this.OnDecalChanged(data);
		}
	}

	/// <summary>
	/// What is shown at the place, installed or demo; null when nothing was set there.
	/// </summary>
	public DecalData GetCurrentDecal(S.DecalType place)
	{
		DecalData result;
		this.currentDecals.TryGetValue(place, out result);
		return result;
	}

	public void SetDecalOffset(S.DecalType place, Vector2 offset)
	{
		DecalData currentDecal = this.GetCurrentDecal(place);
		if (currentDecal != null)
		{
			currentDecal.offset = offset;
			this.Draw(currentDecal);
		}
	}

	/// <summary>
	/// The value is the scale slider's: the decal scale is its inverse times 2, so 1 gives 2 and 0.5
	/// gives 4.
	/// </summary>
	public void SetDecalScale(S.DecalType place, float scale)
	{
		DecalData currentDecal = this.GetCurrentDecal(place);
		if (currentDecal != null)
		{
			currentDecal.scale = new Vector2(2f / scale, 2f / scale);
			this.Draw(currentDecal);
		}
	}

	private void Draw(DecalData data)
	{
		this.body.sharedMaterial.SetTexture(DecalCustomization.textureNames[(int)data.place], this.decals[data.TextureID]);
	}
}
