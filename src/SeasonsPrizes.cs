/// <summary>
/// Real currency paid for a place in the season's leaderboard.
/// </summary>
public class SeasonsPrizes
{
	public int place;
	public int real;
}
