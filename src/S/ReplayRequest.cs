using ProtoBuf;

namespace S
{
	/// <summary>
	/// Asks for replays of a track with a number of laps.
	/// </summary>
	[ProtoContract]
	public class ReplayRequest
	{
		[ProtoMember(1)]
		public string trackName;
		[ProtoMember(2)]
		public int laps;
	}
}
