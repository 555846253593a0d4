using ProtoBuf;

namespace S
{
	/// <summary>
	/// Stars won in one campaign race, and whether it is still new.
	/// </summary>
	[ProtoContract]
	public class CampaignRaceState
	{
		[ProtoMember(1)]
		public int id;
		[ProtoMember(2)]
		public int stars;
		[ProtoMember(3)]
		public bool isNew;
	}
}
