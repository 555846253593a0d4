using ProtoBuf;

namespace S
{
	/// <summary>
	/// Adds experience to the player's score in a season.
	/// </summary>
	[ProtoContract]
	public class SetExpInSeason
	{
		[ProtoMember(1)]
		public int season;
		[ProtoMember(2)]
		public int exp;
	}
}
