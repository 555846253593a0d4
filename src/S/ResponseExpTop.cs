using System.Collections.Generic;
using ProtoBuf;

namespace S
{
	/// <summary>
	/// Rows of a leaderboard (experience top, track records or the player's own position).
	/// </summary>
	[ProtoContract]
	public class ResponseExpTop
	{
		[ProtoMember(1)]
		public List<ResponseExpTopRow> rows = new List<ResponseExpTopRow>();
	}
}
