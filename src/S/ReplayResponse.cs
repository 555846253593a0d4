/*
 * Protobuf message carrying a list of TrackData, and the list starts empty, not null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace S
{
	[ProtoContract]
	public class ReplayResponse
	{
		[ProtoMember(1)]
		public List<TrackData> tracks = new List<TrackData>();
	}
}
