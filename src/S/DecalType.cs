namespace S
{
	/// <summary>
	/// Where a decal sits on the car; the value is the decal stepper position and the index of the
	/// garage camera for that place.
	/// </summary>
	public enum DecalType
	{
		HOOD = 0,
		SIDE = 1,
		ROOF = 2
	}
}
