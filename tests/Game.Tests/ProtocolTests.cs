/*
 * Round-trip tests of the game's data: a profile with a tuned and decorated car, campaign stars
 * and real money, saved through Global.Server and read back by a second boot after a reset; a
 * track-records request passed through SerializerUtils; and SecuredInt's detection of a value
 * changed behind its operators.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class ProtocolTests : GameTest
{
	[Fact]
	public void ProfileWithCarsSurvivesServerLocalSaveAndReload()
	{
		GamePlayer.Boot(this.dataPath);
		// Every kind of field (float, bool, enum, nested message, list, timestamp) gets a value
		// other than its default, so a field lost on the way shows up as a default after the
		// reload.
		S.Car car = new S.Car { model = S.CarModel.NUM1_PLAYER_CLASS2, curDamage = 12.5f, isXpBonusActive = true };
		car.ownedParts.Add(new S.TuningElementData { category = S.TuningCat.engine, level = 2, deliverTimeStamp = 1700000000 });
		car.installedDecals.Add(new S.DecalElementData
		{
			tuningData = new S.TuningElementData { category = S.TuningCat.DECAL_2 },
			decalData = new S.DecalData { id = 3, placement = S.DecalType.ROOF, offset = new Coherent.Supremacy.Server.Vector2 { x = 0.5f, y = 0.25f } }
		});
		Global.UserProfile.cars.Add(car);
		Global.UserProfile.campaign.Add(new S.CampaignRaceState { id = 4, stars = 3 });
		Global.UserProfile.player.Real = 77;
		// The 200 frames let the save finish before Reset ends the running game; the second Boot
		// reads the profile from the same data path.
		Global.Server.Save();
		EngineLoop.Step(200);

		EngineLoop.Reset();
		GamePlayer.Boot(this.dataPath);
		S.Car loaded = Global.Server.GetCarByModel(S.CarModel.NUM1_PLAYER_CLASS2);
		Assert.Equal(12.5f, loaded.curDamage);
		Assert.True(loaded.isXpBonusActive);
		Assert.Equal(S.TuningCat.engine, loaded.ownedParts[0].category);
		Assert.Equal(2, loaded.ownedParts[0].level);
		Assert.Equal(1700000000, loaded.ownedParts[0].deliverTimeStamp);
		Assert.Equal(S.DecalType.ROOF, loaded.installedDecals[0].decalData.placement);
		Assert.Equal(0.25f, loaded.installedDecals[0].decalData.offset.y);
		Assert.Equal(3, Global.UserProfile.campaign[0].stars);
		Assert.Equal(77, (int)Global.UserProfile.player.Real);
	}

	[Fact]
	public void MessageSurvivesSerializerUtils()
	{
		S.RequestTrackRecords request = new S.RequestTrackRecords { trackName = "track_sandy", rowsCount = 10, onlyFriends = true };
		request.friends.Add("42");
		// Serialize and Deserialize back to back, so only what survives the message format is
		// checked, including the friends list.
		S.RequestTrackRecords read = SerializerUtils.Deserialize<S.RequestTrackRecords>(SerializerUtils.Serialize(request));
		Assert.Equal("track_sandy", read.trackName);
		Assert.Equal(10, read.rowsCount);
		Assert.True(read.onlyFriends);
		Assert.Equal(new[] { "42" }, read.friends);
	}

	[Fact]
	public void SecuredIntChangedOutsideItsOperatorsRaisesHackedAndKeepsItsValue()
	{
		int hacked = 0;
		System.Action onHacked = () => hacked++;
		// The event is static, so the handler is removed in finally to keep it from counting in
		// other tests.
		S.SecuredInt.OnSecuredIntHacked += onHacked;
		try
		{
			S.SecuredInt money = 100;
			// A change through the operators must keep the value right and raise no hack event.
			money -= 30;
			Assert.Equal(70, (int)money);
			Assert.Equal(0, hacked);
			// Reflection writes the private value field directly, outside the operators; reading
			// money must then detect the change, raise OnSecuredIntHacked once and still give 70.
			typeof(S.SecuredInt).GetField("value", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(money, 99999);
			Assert.Equal(70, (int)money);
			Assert.Equal(1, hacked);
		}
		finally
		{
			S.SecuredInt.OnSecuredIntHacked -= onHacked;
		}
	}
}
