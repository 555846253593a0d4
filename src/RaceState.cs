using System.Collections.Generic;

/// <summary>
/// A race offered in network matchmaking and the players who voted for it.
/// </summary>
public class RaceState
{
	public int raceId;

	public List<int> voters = new List<int>();

	public RaceState()
	{
	}
}
