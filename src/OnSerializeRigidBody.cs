	/// <summary>
	/// Selects which rigidbody velocities get serialized: linear, angular, or both.
	/// </summary>
	public enum OnSerializeRigidBody
	{
		OnlyVelocity,

		OnlyAngularVelocity,

		All
	}
