using ProtoBuf;

namespace S
{
	/// <summary>
	/// Sent before the body of every request: who asks, through which social network, in which
	/// session.
	/// </summary>
	[ProtoContract]
	public class Header
	{
		public enum NetworkType
		{
			SOC_SERV = 0,
			SOC_SERV_VK = 1,
			SOC_SERV_VK_DEBUG = 2,
			SOC_SERV_MOBILE = 3,
			SOC_SERV_GOOGLEPLUS = 4
		}

		[ProtoMember(1)]
		public string userId;
		[ProtoMember(2)]
		public NetworkType networkType;
		[ProtoMember(3)]
		public int sessionId;
	}
}
