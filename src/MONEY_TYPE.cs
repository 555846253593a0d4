	/// <summary>
	/// Currency kinds with explicit values; NULL = 0 is the default value.
	/// </summary>
	public enum MONEY_TYPE
	{
		NULL = 0,
		REAL = 1,
		INGAME = 2
	}
