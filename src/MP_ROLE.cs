	/// <summary>
	/// Internal roles; UNSURE is 0, so MASTER becomes 1 and PUPPET 2.
	/// </summary>
	internal enum MP_ROLE
	{
		UNSURE=0,
		MASTER,
		PUPPET
	}
