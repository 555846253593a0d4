/*
 * Reads the shipped settings through the GameSettings singleton and checks that its lookups agree:
 * every tuning row returned for a car names that car and one of them is an engine, the class list
 * and base parameters put the two player cars in different classes, and some race loads
 * track_sandy.
 */
using System.Linq;
using Xunit;

public class SettingsTests
{
	[Fact]
	public void LookupsAnswerFromTheShippedFile()
	{
		GameSettings settings = GameSettings.instance;
		TuningEntityLevelsData[] tuning = settings.GetCarTuningData(S.CarModel.NUM1_PLAYER_CLASS1);
		Assert.NotEmpty(tuning);
		Assert.All(tuning, row => Assert.Equal(S.CarModel.NUM1_PLAYER_CLASS1, row.car));
		Assert.Contains(tuning, row => row.partType == S.TuningCat.engine);

		S.CarModel[] newbies = settings.GetCarsByClass(S.CarClass.Newbie);
		Assert.Contains(S.CarModel.MERCEDES_S65_AMG_COUPE, newbies);
		// The car shop's grid holds a button for each car sold, the tutorial car too.
		Assert.True(settings.IsCarAvailable(S.CarModel.MERCEDES_S65_AMG_COUPE));
		Assert.DoesNotContain(S.CarModel.NUM1_PLAYER_CLASS2, newbies);
		Assert.Equal(S.CarClass.Standard, settings.GetBaseCarParams(S.CarModel.NUM1_PLAYER_CLASS2).carClass);
		Assert.Contains(settings.RaceData, race => race.sceneName == "track_sandy");
	}
}
