	/// <summary>
	/// Matchmaking modes stored as a byte, numbered 0 to 2 in declared order.
	/// </summary>
	public enum MatchmakingMode : byte
	{
		FillRoom,

		SerialMatching,

		RandomMatching
	}
