namespace S
{
	/// <summary>
	/// Car classes. They start at 1 (campaign cup index = class - 1) and rise from Newbie to
	/// Ranking; E and CLASS_MULTIPLAYER stand apart.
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
		E = 8,
		CLASS_MULTIPLAYER = 9
	}
}
