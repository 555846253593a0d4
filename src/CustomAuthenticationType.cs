	/// <summary>
	/// Authentication kinds stored as a byte; None takes 255, which is byte.MaxValue.
	/// </summary>
	public enum CustomAuthenticationType : byte
	{
		Custom = 0,

		Steam = 1,

		Facebook = 2,

		None = byte.MaxValue
	}
