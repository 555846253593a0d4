/*
 * Protobuf request naming a track, with an onlyFriends flag and a friends list of strings, which
 * starts empty.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace S
{
	[ProtoContract]
	public class RequestPlayerPositionInTrackTop
	{
		[ProtoMember(1)]
		public string trackName;
		[ProtoMember(2)]
		public bool onlyFriends;
		[ProtoMember(3)]
		public List<string> friends = new List<string>();
	}
}
