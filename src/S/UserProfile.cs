/*
 * Protobuf contract for one saved user, mostly plain fields. GarageSize is a SecuredInt read
 * through garageSize. The active car should change through SetActiveCar so that listeners are
 * told.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace S
{
	/// <summary>
	/// Everything saved for one user: the player, the cars, the active car, campaign states, race
	/// times, news and settings.
	/// </summary>
	[ProtoContract]
	public class UserProfile
	{
		/// <summary>
		/// Not a ProtoMember, so a deserialized profile starts with no subscribers.
		/// </summary>
		public event Action OnChangeActiveCar;

		[ProtoMember(1)]
		public int dataVersion;
		[ProtoMember(2)]
		public string userName;
		[ProtoMember(3)]
		public Player player;
		[ProtoMember(4)]
		public List<Car> cars = new List<Car>();
		[ProtoMember(5)]
		public CarModel activeCar;
		[ProtoMember(6)]
		public SecuredInt GarageSize;
		[ProtoMember(7)]
		public List<CampaignRaceState> campaign = new List<CampaignRaceState>();
		[ProtoMember(8)]
		public List<RaceTime> raceTimes = new List<RaceTime>();
		[ProtoMember(9)]
		public List<NewsEvent> newsEvents = new List<NewsEvent>();
		[ProtoMember(10)]
		public int qualityLevel;
		[ProtoMember(11)]
		public bool isQualityOverrided;
		[ProtoMember(12)]
		public int violationCount;

		public int garageSize
		{
			get
			{
				return this.GarageSize.val;
			}
		}

		public void SetActiveCar(CarModel model)
		{
			// The field is set before the event is raised, so handlers see the new car. Assigning
			// activeCar directly raises nothing.
			this.activeCar = model;
			ActionsUtil.TryCall(this.OnChangeActiveCar);
		}
	}
}
