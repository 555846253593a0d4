public static class SocialServicesUtility
{
	/// <summary>
	/// A user of another player's network, as the server names them. SocialUser keeps no network,
	/// so the service only tells where the user comes from.
	/// </summary>
	public static SocialUser CreateSocialUser(string name, string avatarUrl, SocialNetwork service)
	{
		return new SocialUser
		{
			username = name,
			thumbnailurl = avatarUrl
		};
	}
}
