	/// <summary>
	/// Four card states numbered from zero, so IDLE is the default.
	/// </summary>
	public enum CARD_STATE
	{
		IDLE,
		CHOOSED,
		DISCARDED,
		OPENED
	}
