namespace S
{
	/// <summary>
	/// Car models. UI keys are built from the names ("UI_CAR_MODEL_" + model), so a name must not
	/// change.
	/// </summary>
	public enum CarModel
	{
		NONE = 0,
		NULL = 1,
		/// <summary>
		/// Marks an empty garage slot.
		/// </summary>
		sample = 2,
		MERCEDES_S65_AMG_COUPE = 3,
		NUM1_PLAYER_CLASS1 = 4,
		NUM2_PLAYER_CLASS1 = 5,
		NUM1_PLAYER_CLASS2 = 6,
		NUM2_PLAYER_CLASS2 = 7,
		NUM1_PLAYER_CLASS3 = 8,
		NUM1_PLAYER_CLASS4 = 9,
		NUM1_PLAYER_CLASS5 = 10,
		NUM1_PLAYER_CLASS7 = 11
	}
}
