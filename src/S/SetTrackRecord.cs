using ProtoBuf;

namespace S
{
	/// <summary>
	/// A race time in seconds on a track.
	/// </summary>
	[ProtoContract]
	public class SetTrackRecord
	{
		[ProtoMember(1)]
		public string trackName;
		[ProtoMember(2)]
		public float time;
	}
}
