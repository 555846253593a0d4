	/// <summary>
	/// Four cloud server regions, numbered 0 to 3 in declared order.
	/// </summary>
	public enum CloudServerRegion
	{
        EU,
        US,
        Asia,
        Japan
	}
