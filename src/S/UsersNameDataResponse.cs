using System.Collections.Generic;
using ProtoBuf;

namespace S
{
	/// <summary>
	/// Parallel lists: entry i of each belongs to the user uid[i].
	/// </summary>
	[ProtoContract]
	public class UsersNameDataResponse
	{
		[ProtoMember(1)]
		public List<string> uid = new List<string>();
		[ProtoMember(2)]
		public List<string> name = new List<string>();
		[ProtoMember(3)]
		public List<string> avatar = new List<string>();
		[ProtoMember(4)]
		public List<Header.NetworkType> networkType = new List<Header.NetworkType>();
	}
}
