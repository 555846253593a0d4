	/// <summary>
	/// Internal enum of four room-join modes, numbered from zero in declared order.
	/// </summary>
	internal enum JoinType
	{
		CreateGame,

		JoinGame,

		JoinRandomGame,

		JoinOrCreateOnDemand
	}
