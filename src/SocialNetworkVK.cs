/*
 * Connects the game to VK. Init reads the viewer id and auth key from the communicator, then
 * chains a profile request and a friends request, and signals ready only once the friends are
 * parsed. VK responses arrive as XML whose element names can start with digits, so every parse
 * first rewrites them. User lookups are matched to callbacks by the comma-joined uid string, and
 * wall posting runs a callback chain guarded by a single pending photo.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using VK.Core;
using VK.JSApi;
using VK.VKApi;
using System.Text.RegularExpressions;

[RequireComponent(typeof(VKCommunicator))]
public class SocialNetworkVK : SocialNetwork
{
	VKCommunicator vkComm;
	Texture2D photoToUpload;
	System.Action<bool, string> photoResponse;

	VK.VKApi.UsrFields fieldsMask = VK.VKApi.UsrFields.uid | VK.VKApi.UsrFields.first_name | VK.VKApi.UsrFields.last_name | VK.VKApi.UsrFields.sex | VK.VKApi.UsrFields.photo_medium;
	List<SocialUser> friends = new List<SocialUser>();
	/// <summary>
	/// Keyed by the exact comma-joined uid list sent to VK; the response must list the same uids in
	/// the same order for its callback to be found.
	/// </summary>
	Dictionary<string, System.Action<List<SocialUser>>> onUsersLoadedCallbacks = new Dictionary<string, System.Action<List<SocialUser>>> ();

	public override void Init ()
	{
		base.Init ();

		vkComm = GetComponent<VKCommunicator>();
	
		owner.uid = vkComm.Params["viewer_id"];

		// This replaces the key read in base Init, so signing uses the auth_key parameter instead
		// of the environment value.
		signatureKey = vkComm.Params["auth_key"];

		RacingLog.Log("SocialNetworkVK: Init()");
		VKUsers.UsersGet(owner.uid, fieldsMask, VK.VKApi.NameCase.nom_Default, new ResponseCallback(OnUserProfileReceived));
	}
	
	void OnUserProfileReceived(string response)
	{
		RacingLog.Log("OnUserProfileReceived: " + response);

		XmlDocument doc = ParseXml(response);

		XmlNode user = doc.DocumentElement.ChildNodes[0];
		RacingLog.Log(user);

		// The owner object is replaced outright, so references taken to the earlier object do not
		// see the parsed profile.
		owner = ParseUserXml(user);

		RacingLog.Log("Player: " + owner.uid + " " + owner.lastname);

		VKFriends.Get(-1, fieldsMask, VK.VKApi.NameCase.nom_Default, -1, -1, new ResponseCallback(OnFriendsReceived));
	}

	protected void OnFriendsReceived(string response)
	{
		RacingLog.Log("OnFriendsReceived1: " + response);
		RacingLog.Log("OnFriendsReceived2: " + FixXmlFormat(response));
		XmlDocument doc = ParseXml(response);

		foreach (XmlNode f in doc.DocumentElement.ChildNodes)
		{
			SocialUser u = ParseUserXml(f);

			friends.Add(u);
		}

		RacingLog.Log("Friend counter = " + friends.Count);
		// Ready is signalled here rather than in Init, so CallAfterInit callbacks wait for both
		// the profile and the friends list.
		delayedInit.SendReadyNotification();
	}

	public override void GetUsers (string[] uids, System.Action<List<SocialUser>> onUsersLoaded)
	{
		string userListInVkFormat = string.Join (",", uids);
		if (onUsersLoadedCallbacks.ContainsKey (userListInVkFormat)) {
			// Если два раза запросили одних пользователей, то должны сработать VK коллбэки переданные в оба раза.
			onUsersLoadedCallbacks [userListInVkFormat] += onUsersLoaded;
		} else {
			onUsersLoadedCallbacks [userListInVkFormat] = onUsersLoaded;
		}
		// A request goes out on every call, even when callbacks were merged; the first response
		// invokes both and removes the entry, so the later response finds no key and logs an
		// error.
		VKUsers.UsersGet (userListInVkFormat, fieldsMask, VK.VKApi.NameCase.nom_Default, new ResponseCallback (OnGetUsersDone));
	}

	void OnGetUsersDone (string response)
	{
		List<SocialUser> users = ConvertVkUserListToSocialUserList (response);
		string[] uids = users.Select (user => user.uid).ToArray ();
		// For example, a request for "5","7" is stored under "5,7", but a response listing 7
		// before 5 builds "7,5" and misses.
		string userListInVkFormat = string.Join (",", uids);
		if (onUsersLoadedCallbacks.ContainsKey (userListInVkFormat)) {
			onUsersLoadedCallbacks [userListInVkFormat](users);
			onUsersLoadedCallbacks.Remove (userListInVkFormat);
		}
		else {
			RacingLog.LogError ("onUsersLoadedCallbacks.Contains(userListInVkFormat) == false");
		}
	}

	List<SocialUser> ConvertVkUserListToSocialUserList (string vkUserList)
	{
		XmlDocument doc = ParseXml (vkUserList);
		
		List<SocialUser> users = new List<SocialUser>();
		foreach (XmlNode userXmlNode in doc.DocumentElement.ChildNodes)
		{
			SocialUser user = ParseUserXml (userXmlNode);
			users.Add(user);
		}

		return users;
	}

	SocialUser ParseUserXml (XmlNode userNode)
	{
		SocialUser u = new SocialUser();
			
		foreach (XmlAttribute a in userNode.Attributes)
		{
			switch (a.Name)
			{
			case "uid"				: u.uid = a.Value; break;
			case "first_name"		: u.firstname = a.Value; break;
			case "last_name"		: u.lastname = a.Value; break;
			case "photo_medium"		: u.thumbnailurl = a.Value; break;
			// Any sex value other than "1" maps to male, while a user without the attribute keeps
			// the default gender.
			case "sex"				: if (a.Value == "1") u.gender = Gender.FEMALE; else u.gender = Gender.MALE; break;
			}
		}

		return u;
	}

	XmlDocument ParseXml (string xml)
	{
		xml = FixXmlFormat(xml);
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(xml);

		return doc;
	}

	string FixXmlFormat(string vkXml)
	{
		// XML names cannot start with a digit, so "<0 uid=..." becomes "<_0 uid=..." and "</10>"
		// becomes "</_10>".
		vkXml = Regex.Replace(vkXml, "(</?)([0-9]+)", "$1_$2");
		// This likewise prefixes an underscore to a digit run directly followed by ="word",
		// turning 5="x" into _5="x".
		vkXml = Regex.Replace(vkXml, "(?!>)(\\d+=\\\"\\w+\\\")(?!<)", "_$1");

		return vkXml;
	}

	public override S.Header.NetworkType NetworkId {
		get { return S.Header.NetworkType.SOC_SERV_VK; }
	}

	public override List<SocialUser> Friends {
		get { return friends; }
	}

	public override SocialUser Owner {
		get { return owner; }
	}	

	public override void ShowInviteDialog ()
	{
		base.ShowInviteDialog ();

		VK.JSApi.JSApi.ShowInviteBox();
	}

	public override void PostPhotoOnWall(Texture2D photo, string message, System.Action<bool, string> OnResponse)
	{
		// A pending photo marks an upload in progress; a second request made meanwhile returns
		// without ever calling its callback.
		if (photoToUpload != null) {
			return;
		}

		photoToUpload = photo;
		photoResponse = OnResponse;

		// The chain runs: get the upload server URL, upload the photo, save the uploaded photo,
		// then post with the saved photo id; each step starts in the previous step's callback.
		VKWallPost.GetPhotoUploadServer(new ResponseCallback(OnGetUploadServer));
	}

	void OnGetUploadServer(string response)
	{
		XmlDocument doc = ParseXml(response);

		XmlElement domainElement = doc.DocumentElement;
		string serverUrl = domainElement.Attributes["upload_url"].Value.ToString();
		Global.instance.vkRequests.UploadPhotoToWall(serverUrl, photoToUpload, new ResponseCallback(OnUploadPhotoToWallDone));
	}
	void OnUploadPhotoToWallDone(string response)
	{
		Hashtable table = new Hashtable(Global.instance.vkRequests.DecodeJSON(response));

		VKWallPost.SaveWallPhoto(this.owner.uid, table["server"].ToString(), table["photo"].ToString(), table["hash"].ToString(), new ResponseCallback(OnSaveWallPhotoDone));
	}
	void OnSaveWallPhotoDone(string response)
	{
		string xml = FixXmlFormat(response);

		XmlDocument xdoc = new XmlDocument();
		xdoc.LoadXml(xml);
		XmlNode photoNode = xdoc.DocumentElement.ChildNodes[0];
		string photo_id = photoNode.Attributes["id"].Value;

		string message = Localization.instance.Get("UI_LABEL_VK_PHOTO_POST_MESSAGE");
		string carName = Localization.instance.Get("UI_CAR_MODEL_" + Global.UserProfile.activeCar);
		message = string.Format(message, carName);

		// The owner uid must be numeric here, because int.Parse throws on anything else.
		VKWallPost.PostWithImage(int.Parse(this.owner.uid), message, photo_id, new ResponseCallback(OnEndPost));
	}

	void OnEndPost(string response)
	{
		RacingLog.Log("Post finished: " + response);

		// Clearing the pending photo re-enables PostPhotoOnWall, and the callback is dropped
		// afterward so it fires only once.
		this.photoToUpload = null;
		ActionsUtil.TryCall(photoResponse, true, "ok");
		photoResponse = null;
	}
}
