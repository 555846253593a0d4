	/// <summary>
	/// Element kinds with explicit values 0 to 7; NULL is zero.
	/// </summary>
	public enum ELEMENT_TYPE
	{
		NULL=0,
		TECH=1,
		CONSUMABLE=2,
		VISUAL=3,
		PAINT=4,
		DECALS=5,
		DEFAULT=6,
		BRAKE=7
	}
