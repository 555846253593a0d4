	/// <summary>
	/// Car parameter keys with fixed values from zero through six.
	/// </summary>
	public enum CAR_PARAMETERS
	{
		SPEED = 0,
		ACCELERATION = 1,
		HANDLING = 2,
		VISUAL = 3,
		DURABILITY_BONUS = 4,
		FRONT_WHEELS_SIDEWAYS_STIFFNESS = 5,
		BACK_WHEELS_SIDEWAYS_STIFFNESS = 6
	}
