using System.Collections.Generic;
using ProtoBuf;

namespace S
{
	/// <summary>
	/// Asks for rowsCount rows of a track's best times from firstRow, optionally only among
	/// friends.
	/// </summary>
	[ProtoContract]
	public class RequestTrackRecords
	{
		[ProtoMember(1)]
		public string trackName;
		[ProtoMember(2)]
		public int firstRow;
		[ProtoMember(3)]
		public int rowsCount;
		[ProtoMember(4)]
		public bool onlyFriends;
		[ProtoMember(5)]
		public List<string> friends = new List<string>();
	}
}
