using ProtoBuf;

namespace Coherent.Supremacy.Server
{
	/// <summary>
	/// A rotation of the protocol (replay sample rotation).
	/// </summary>
	[ProtoContract]
	public class Quaternion
	{
		[ProtoMember(1)]
		public float x;
		[ProtoMember(2)]
		public float y;
		[ProtoMember(3)]
		public float z;
		[ProtoMember(4)]
		public float w;
	}
}
