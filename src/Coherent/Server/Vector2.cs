using ProtoBuf;

namespace Coherent.Supremacy.Server
{
	/// <summary>
	/// A 2D vector of the protocol (decal offset and size).
	/// </summary>
	[ProtoContract]
	public class Vector2
	{
		[ProtoMember(1)]
		public float x;
		[ProtoMember(2)]
		public float y;
	}
}
