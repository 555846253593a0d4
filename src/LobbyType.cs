	/// <summary>
	/// Lobby kinds stored as a byte; Default is 1, so SqlLobby becomes 2.
	/// </summary>
	public enum LobbyType : byte
	{
		Default = 1,
		SqlLobby
	}
