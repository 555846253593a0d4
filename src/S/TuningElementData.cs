using ProtoBuf;

namespace S
{
	/// <summary>
	/// A part at a level; timestamps (Unix seconds) tell when it arrives and when its use runs out.
	/// </summary>
	[ProtoContract]
	public class TuningElementData
	{
		[ProtoMember(1)]
		public TuningCat category;
		[ProtoMember(2)]
		public int level;
		[ProtoMember(3)]
		public long deliverTimeStamp;
		[ProtoMember(4)]
		public long expendTimeStamp;
	}
}
