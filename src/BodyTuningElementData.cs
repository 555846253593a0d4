/// <summary>
/// A body part a car can fit: its slot, geometry, texture and materials.
/// </summary>
public class BodyTuningElementData
{
	public S.CarModel car;
	public S.TuningCat partType;
	public BodySlotType bodyType;
	public string geometryName;
	public string textureName;
	public BodyMaterialType material_1;
	public BodyMaterialType material_2;
	public uint color;
	public float riseInPriceCoeff;
	public bool isCanUninstall;
}
