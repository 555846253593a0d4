using ProtoBuf;

namespace S
{
	/// <summary>
	/// A decal of a car: the part (category, level, delivery) and where and how it is put.
	/// </summary>
	[ProtoContract]
	public class DecalElementData
	{
		[ProtoMember(1)]
		public TuningElementData tuningData;
		[ProtoMember(2)]
		public DecalData decalData;
	}
}
