using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The drag race: the competition menu's drag mode, from the start lights to the results.
public class DragRaceTests : GameTest
{
	// With nitro in the profile, the HUD's nitro button boosts once its bar is full and spends one;
	// with none, the bar stays empty and a press does nothing.
	[Theory]
	[InlineData(3)]
	[InlineData(0)]
	public void ADragRaceRunsFromTheLightsToTheFinishAndPaysItsRewardsForItsTime(int nitroInStock)
	{
		// A player past the tutorial clicks the competition menu's drag race.
		RaceTests.BootPastTutorial(this.dataPath);
		Global.UserProfile.player.nitroAmount = nitroInStock;
		new CompetitionModeContext { RacingMode = RacingMode.DRAG_RACE }.OnClickPlay();
		Assert.True(EngineLoop.RunUntil(() => Application.loadedLevelName == "track_dragScene", 100));

		// The drag track: the race scene's Main with the drag manager and camera, the finish line
		// 100 m down the strip from the start, and the car's drag parts in the "player_car" prefab.
		Main main = RaceTests.BuildRaceScene();
		GameObject prefab = (GameObject)Resources.Load("player_car", typeof(GameObject));
		DragRacingCar dragCar = prefab.AddComponent<DragRacingCar>();
		dragCar.enabled = false;
		prefab.GetComponent<CarModeSwitcher>().dragComponents = new List<Behaviour> { prefab.GetComponent<WaypointAgent>(), dragCar };
		main.dragRacingCamera = new GameObject("DragCamera").AddComponent<DragRacingCamera>();
		main.dragRacingCamera.distance = 6f;
		main.dragRacingCamera.height = 2f;
		main.trackManagerDrag = main.gameObject.AddComponent<TrackManagerDrag>();
		main.trackManagerDrag.raceController = main.raceController;
		Transform start = main.routeSwitcher.activeRoute.startPositions[0].transform;
		main.trackManagerDrag.finish = new GameObject("Finish").transform;
		main.trackManagerDrag.finish.position = start.position + start.forward * 100f;
		main.trackManagerDrag.finish.rotation = start.rotation;
		int money = Global.MoneySystem.GetMoney().Ingame;
		int exp = Global.UserProfile.player.Exp;

		// The HUD's gas button, held from the lights to the finish.
		Assert.True(EngineLoop.RunUntil(() => main.raceController.IsInRace, 500));
		DragRacingCarContext hud = IngameViewModel.instance.Context.DragRacingCar;
		hud.OnPressGas();
		EngineLoop.RunUntil(() => hud.NitroAmount >= 1f, 100);
		hud.OnPressNitro();
		Assert.Equal((nitroInStock > 0, nitroInStock > 0, Mathf.Max(0, nitroInStock - 1)),
			(hud.IsHaveNitro, main.player.GetComponent<CarNitro>().IsActive, (int)Global.UserProfile.player.nitroAmount));
		// The nitro fire burns at the body's turbo light, turned as it is.
		Transform turboLight = main.player.GetComponentInChildren<CarPrefab>().turboLights[0];
		EngineLoop.Step();
		Assert.Equal((nitroInStock > 0, turboLight.rotation), (turboLight.GetChild(0).GetComponent<MeshRenderer>().enabled, turboLight.GetChild(0).rotation));
		Assert.True(EngineLoop.RunUntil(() => !main.raceController.IsInRace, 2000));
		EngineLoop.Step(10);
		Assert.True(main.resultsScreen.gameObject.activeSelf);
		RaceResult result = Assert.Single(Global.instance.lastResults);
		// 100 m from a standing start in first gear; first place on track_drag pays 300, 30 more for
		// the car's default visual parts, and 30 XP.
		Assert.InRange(result.time, 5f, 10f);
		Assert.Equal((money + 330, exp + 30), (Global.MoneySystem.GetMoney().Ingame, (int)Global.UserProfile.player.Exp));
		Assert.InRange(Vector3.Distance(main.dragRacingCamera.transform.position, main.player.transform.position), 5f, 7f);
	}
}
