/// <summary>
/// Holds tag name strings as constants, so lookups can avoid typed literals.
/// </summary>
public class Tags {
	public const string MAIN = "Main";
	public const string MAIN_CAMERA = "MainCamera";
	public const string PLAYER = "Player";
	public const string ROUTE = "Route";
}
