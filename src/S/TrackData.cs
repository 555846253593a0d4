using ProtoBuf;

namespace S
{
	/// <summary>
	/// A recorded race (replay): track, laps, total time in milliseconds, who drove which car, and
	/// the car's samples taken every sampleRate seconds.
	/// </summary>
	[ProtoContract]
	public class TrackData
	{
		[ProtoMember(1)]
		public string trackName;
		[ProtoMember(2)]
		public int laps;
		[ProtoMember(3)]
		public int totalTime;
		[ProtoMember(4)]
		public float sampleRate;
		[ProtoMember(5)]
		public string userId;
		[ProtoMember(6)]
		public string userName;
		[ProtoMember(7)]
		public Car car;
		[ProtoMember(8)]
		public SampleDataContainer samples;
	}
}
