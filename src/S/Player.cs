/*
 * Protobuf contract for the player's state. The counters are SecuredInt values, read through their
 * val field as the level property does. The notification count, the flags and the timestamps are
 * plain fields.
 */
using ProtoBuf;

namespace S
{
	/// <summary>
	/// The player's money, fuel, experience and level, nitro, bonuses and timestamps (Unix seconds).
	/// </summary>
	[ProtoContract]
	public class Player
	{
		/// <summary>
		/// The ProtoMember numbers are the wire tags, so changing or reusing one breaks reading
		/// profiles saved with the old numbers.
		/// </summary>
		[ProtoMember(1)]
		public SecuredInt Ingame;
		[ProtoMember(2)]
		public SecuredInt Real;
		[ProtoMember(3)]
		public SecuredInt Fuel;
		[ProtoMember(4)]
		public SecuredInt Exp;
		[ProtoMember(5)]
		public SecuredInt Level;
		[ProtoMember(6)]
		public SecuredInt nitroAmount;
		[ProtoMember(7)]
		public int levelUpNotifyCount;
		[ProtoMember(8)]
		public long lastFuelRefillTimestamp;
		[ProtoMember(9)]
		public bool isFuelWasRefilled;
		[ProtoMember(10)]
		public long dailyBonusTimestamp;
		[ProtoMember(11)]
		public int daysDailyBonusCollected;
		[ProtoMember(12)]
		public long lastDailyRaceTimestamp;
		[ProtoMember(13)]
		public long lastVisitTimeStamp;
		[ProtoMember(14)]
		public BankSpecialOffers activeBankOffer;
		[ProtoMember(15)]
		public long bankSpecialOfferTimeStamp;

		public int level
		{
			get
			{
				return this.Level.val;
			}
		}
	}
}
