using ProtoBuf;

namespace S
{
	/// <summary>
	/// The body of a response that carries nothing.
	/// </summary>
	[ProtoContract]
	public class EmptyResponse
	{
	}
}
