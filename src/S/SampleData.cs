using Coherent.Supremacy.Server;
using ProtoBuf;

namespace S
{
	/// <summary>
	/// Where the car was and how it was turned at one sample of a replay.
	/// </summary>
	[ProtoContract]
	public class SampleData
	{
		[ProtoMember(1)]
		public Vector3 position;
		[ProtoMember(2)]
		public Quaternion rotation;
	}
}
