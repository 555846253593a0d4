/*
 * Protobuf request with an onlyFriends flag and a friends list of strings, which starts empty.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace S
{
	[ProtoContract]
	public class RequestPlayerPositionInAllTimeTop
	{
		[ProtoMember(1)]
		public bool onlyFriends;
		[ProtoMember(2)]
		public List<string> friends = new List<string>();
	}
}
