using ProtoBuf;

namespace S
{
	/// <summary>
	/// A news item for the player; winSeasonEvent holds the details of a season win.
	/// </summary>
	[ProtoContract]
	public class NewsEvent
	{
		[ProtoMember(1)]
		public NewsEventType type;
		[ProtoMember(2)]
		public bool wasReadByUser;
		[ProtoMember(3)]
		public NewsEventWinSeason winSeasonEvent;
	}
}
