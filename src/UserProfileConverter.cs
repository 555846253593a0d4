/// <summary>
/// Brings a profile loaded from the server up to the data version of this build.
/// </summary>
public static class UserProfileConverter
{
	/// <summary>
	/// Version 1 is the only layout so far, so an older profile only gets its version raised; a
	/// newer one is kept as it is and logged.
	/// </summary>
	public static void CheckProfileVersion()
	{
		S.UserProfile profile = Global.UserProfile;
		int currentVersion = Global.instance.userProfileDataVersion;
		if (profile.dataVersion < currentVersion)
		{
			RacingLog.Log("User profile converted from version " + profile.dataVersion + " to " + currentVersion);
			profile.dataVersion = currentVersion;
		}
		else if (profile.dataVersion > currentVersion)
		{
			RacingLog.LogWarning("User profile version " + profile.dataVersion + " is newer than " + currentVersion);
		}
	}
}
