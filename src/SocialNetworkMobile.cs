/*
 * Identifies the player by a device identifier persisted in PlayerPrefs and signals ready at once.
 * Once global setup completes, it fetches a display name from the game server, but only for
 * players above level 1.
 */
using UnityEngine;

public class SocialNetworkMobile : SocialNetwork
{
	protected string authKey;
	private SocialUser owner = new SocialUser ();

	public override void Init ()
	{
		base.Init ();

		// A stored value takes precedence over the current device id, so the first id seen is kept
		// even if the device id later changes.
		string authKey = PlayerPrefs.GetString ("deviceUniqueIdentifier", SystemInfo.deviceUniqueIdentifier);
		PlayerPrefs.SetString ("deviceUniqueIdentifier", authKey);
		PlayerPrefs.Save ();

		owner.uid = authKey;
		delayedInit.SendReadyNotification ();

		Global.CallAfterInit (InitUsername);
	}

	public override SocialUser Owner {
		get { return owner; }
	}

	void InitUsername ()
	{
		if (Global.Server.UserProfile.player.Level > 1) {
			GetUsers (new string[]{ owner.uid }, onUserNameFetched);
		}
	}

	public override void GetUsers (string[] uids, System.Action<System.Collections.Generic.List<SocialUser>> onUsersLoaded)
	{
		StartCoroutine (Global.Server.RequestUsersName (uids, onUsersLoaded));
	}

	private void onUserNameFetched (System.Collections.Generic.List<SocialUser> users)
	{
		if (users.Count == 0) {
			RacingLog.LogError ("Users list after usersname request is empty");
			return;
		}

		// Only the first returned user is used, and only when its uid matches the owner's.
		if (users [0].uid != owner.uid) {
			RacingLog.LogError ("Owner uid is not equals to received uid. Owner (" + owner.uid + "). Received (" + users [0].uid + ")");
			return;
		}
		
		owner.username = users [0].username;
		Global.UserProfile.userName = owner.username;
		RacingLog.Log ("My user name now " + owner.username);
	}
}
