	/// <summary>
	/// Connection error kinds valued as the HTTP status codes 408, 503 and 500.
	/// </summary>
	public enum CONNECTION_ERROR_CODES
	{
		TIMEOUT = 408,
		PHOTON_CONNECTION = 503,
		PHOTON_ERROR = 500
	}
