using ProtoBuf;

namespace Coherent.Supremacy.Server
{
	/// <summary>
	/// A 3D vector of the protocol (replay sample position).
	/// </summary>
	[ProtoContract]
	public class Vector3
	{
		[ProtoMember(1)]
		public float x;
		[ProtoMember(2)]
		public float y;
		[ProtoMember(3)]
		public float z;
	}
}
