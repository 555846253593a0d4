using Coherent.Supremacy.Server;
using ProtoBuf;

namespace S
{
	/// <summary>
	/// A decal texture at a place, with its offset and size.
	/// </summary>
	[ProtoContract]
	public class DecalData
	{
		[ProtoMember(1)]
		public int id;
		[ProtoMember(2)]
		public DecalType placement;
		[ProtoMember(3)]
		public Vector2 offset;
		[ProtoMember(4)]
		public Vector2 size;
	}
}
