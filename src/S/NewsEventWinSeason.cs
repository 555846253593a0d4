/*
 * Protobuf message holding a place and a flag for whether its revenue was received.
 */
using ProtoBuf;

namespace S
{
	[ProtoContract]
	public class NewsEventWinSeason
	{
		[ProtoMember(1)]
		public int place;
		[ProtoMember(2)]
		public bool revenueReceived;
	}
}
