using System.Collections.Generic;
using ProtoBuf;

namespace S
{
	/// <summary>
	/// Asks for the names and avatars of users by id.
	/// </summary>
	[ProtoContract]
	public class UsersNameDataRequest
	{
		[ProtoMember(1)]
		public List<string> uid = new List<string>();
	}
}
