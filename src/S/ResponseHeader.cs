using ProtoBuf;

namespace S
{
	/// <summary>
	/// Comes before the body of every response.
	/// </summary>
	[ProtoContract]
	public class ResponseHeader
	{
		[ProtoMember(1)]
		public ResponseCode responseCode;
		[ProtoMember(2)]
		public string responseMessage;
		[ProtoMember(3)]
		public int sessionId;
		[ProtoMember(4)]
		public int buildVersion;
		/// <summary>
		/// The server clock when it answered, as a Unix timestamp in seconds.
		/// </summary>
		[ProtoMember(5)]
		public long serverTime;
	}
}
