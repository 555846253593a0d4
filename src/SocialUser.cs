/*
 * Plain user record whose display name prefers the username over the first and last name.
 */
using UnityEngine;
using S;
using System;

public class SocialUser
{
	public string uid;
	public string firstname;
	public string lastname;
	public string username;
	public string thumbnailurl;
	public Gender gender;
	public DateTime registerDate;

	public string FullName {
		get { return username ?? firstname + " " + lastname; }
	}

	public string GetClampedFullName (int length)
	{
		string fullname = FullName;
		if (fullname.Length > length) {
			// With a null username and the names "Ann" and "Lee", FullName gives "Ann Lee"; a
			// length of 3 trims that to "Ann".
			fullname = fullname.Substring (0, length);
		}
		return fullname;
	}
}
