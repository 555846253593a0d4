using System.Collections.Generic;
using System.Linq;
using ProtoBuf;

namespace S
{
	/// <summary>
	/// One car: its owned and installed parts and decals, decals tried on (demo), damage and repair,
	/// and the first-play bonus flag.
	/// </summary>
	[ProtoContract]
	public class Car
	{
		[ProtoMember(1)]
		public CarModel model;
		[ProtoMember(2)]
		public List<TuningElementData> ownedParts = new List<TuningElementData>();
		[ProtoMember(3)]
		public List<TuningElementData> installedParts = new List<TuningElementData>();
		[ProtoMember(4)]
		public List<DecalElementData> ownedDecals = new List<DecalElementData>();
		[ProtoMember(5)]
		public List<DecalElementData> installedDecals = new List<DecalElementData>();
		[ProtoMember(6)]
		public List<DecalElementData> demoDecals = new List<DecalElementData>();
		[ProtoMember(7)]
		public float curDamage;
		[ProtoMember(8)]
		public float damageBeforeRepairStart;
		[ProtoMember(9)]
		public long repairStartTimeStamp;
		[ProtoMember(10)]
		public bool isXpBonusActive;

		public void ClearDemo()
		{
			this.demoDecals.Clear();
		}

		public CarClass GetCarClass()
		{
			return CarModelUtility.GetCarClassByModel(this.model);
		}

		/// <summary>
		/// Owned parts whose use time has not run out yet.
		/// </summary>
		public TuningElementData[] GetConsumableElements()
		{
			return this.ownedParts.Where(part => Car.IsRunning(part.expendTimeStamp)).ToArray();
		}

		/// <summary>
		/// Owned parts and decals whose delivery time has not come yet.
		/// </summary>
		public TuningElementData[] GetElementsInDeliver()
		{
			return this.ownedParts.Concat(this.ownedDecals.Select(decal => decal.tuningData))
				.Where(part => Car.IsRunning(part.deliverTimeStamp)).ToArray();
		}

		/// <summary>
		/// The doubled first-play reward goes to a win with a car whose bonus flag is still set.
		/// </summary>
		public bool IsFirstPlayBonusActive(int position)
		{
			return this.isXpBonusActive && position <= 1;
		}

		private static bool IsRunning(long endTimeStamp)
		{
			return TimeUtils.ConvertFromUnixTimestamp(endTimeStamp) >= Global.Server.ServerTime;
		}
	}
}
