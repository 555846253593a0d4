	/// <summary>
	/// Internal leaderboard page indices with explicit values 0, 1 and 2.
	/// </summary>
	internal enum LeaderBoardPage
	{
		CURRENT_SEASON=0,

		ALL_TIME=1,

		TRACK_RECORDS=2
	}
