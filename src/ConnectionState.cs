	/// <summary>
	/// Five connection states numbered from zero; Disconnected is the default value.
	/// </summary>
	public enum ConnectionState
	{
		Disconnected,

		Connecting,

		Connected,

		Disconnecting,

		InitializingApplication
	}
