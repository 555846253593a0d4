namespace S
{
	/// <summary>
	/// Car classes. They start at 1 (campaign cup index = class - 1) and rise from Newbie to
	/// Ranking. E is the entry class of the first car the tutorial pays for, the same as Newbie;
	/// CLASS_MULTIPLAYER stands apart.
	/// </summary>
	public enum CarClass
	{
		Newbie = 1,
		Standard = 2,
		Advanced = 3,
		Sport = 4,
		Professional = 5,
		SuperSport = 6,
		Ranking = 7,
		E = Newbie,
		CLASS_MULTIPLAYER = 9
	}
}
