using System.Collections.Generic;
using ProtoBuf;

namespace S
{
	/// <summary>
	/// Asks for rowsCount rows of the experience top from firstRow, of one season or of all time,
	/// optionally only among friends.
	/// </summary>
	[ProtoContract]
	public class RequestExpTop
	{
		[ProtoMember(1)]
		public int firstRow;
		[ProtoMember(2)]
		public int rowsCount;
		[ProtoMember(3)]
		public bool onlySeason;
		[ProtoMember(4)]
		public int season;
		[ProtoMember(5)]
		public bool onlyFriends;
		[ProtoMember(6)]
		public List<string> friends = new List<string>();
	}
}
