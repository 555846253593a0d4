	/// <summary>
	/// Card kinds with explicit values; NULL = 0 is the default value.
	/// </summary>
	public enum CARD_TYPE
	{
		NULL = 0,
		LEVEL_UP = 1,
		DAILY = 2
	}
