using ProtoBuf;

namespace S
{
	/// <summary>
	/// One leaderboard row: rank, player, level, experience, money, car (a CarModel value) and
	/// time in seconds.
	/// </summary>
	[ProtoContract]
	public class ResponseExpTopRow
	{
		[ProtoMember(1)]
		public int rank;
		[ProtoMember(2)]
		public string playerId;
		[ProtoMember(3)]
		public int level;
		[ProtoMember(4)]
		public int exp;
		[ProtoMember(5)]
		public int ingame;
		[ProtoMember(6)]
		public int real;
		[ProtoMember(7)]
		public int car;
		[ProtoMember(8)]
		public float time;
	}
}
