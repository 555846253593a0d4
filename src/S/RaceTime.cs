using ProtoBuf;

namespace S
{
	/// <summary>
	/// The running average race time of a track, in milliseconds, and how many races it holds.
	/// </summary>
	[ProtoContract]
	public class RaceTime
	{
		[ProtoMember(1)]
		public string trackName;
		[ProtoMember(2)]
		public int totalTime;
		[ProtoMember(3)]
		public int raceCount;
	}
}
