/// <summary>
/// The experience a player needs to reach a level.
/// </summary>
public class ExpData
{
	public int level;
	public int exp;
}
