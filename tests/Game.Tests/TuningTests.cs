using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TuningTests : GameTest
{
	/// <summary>
	/// The active car as the garage builds it: CarData and CarTuningManager on the car, the body's
	/// CarTuningSetup loaded for the model and handed over as CarConstructor.Init does.
	/// </summary>
	CarTuningManager GarageCar()
	{
		Assert.True(GamePlayer.Boot(this.dataPath));
		GameObject car = new GameObject("car");
		CarData carData = car.AddComponent<CarData>();
		carData.Car = Global.Server.GetOrCreatePlayerCar();
		CarTuningManager manager = car.AddComponent<CarTuningManager>();
		GameObject body = new GameObject("body");
		CarTuningSetup setup = body.AddComponent<CarTuningSetup>();
		setup.carModel = carData.Car.model;
		setup.Init(carData);
		DecalCustomization decals = car.AddComponent<DecalCustomization>();
		decals.body = body.AddComponent<MeshRenderer>();
		decals.decals = new List<Texture> { null, new Texture2D(64, 64), new Texture2D(64, 64), new Texture2D(64, 64) };
		setup.SetDecals(decals);
		manager.SetCar(body);
		return manager;
	}

	[Fact]
	public void BoughtPartIsPaidAndDeliveredThenGoesOnTheCar()
	{
		CarTuningManager manager = this.GarageCar();
		// The confirm window answers OnBuyPart with BuyPart.
		manager.OnBuyPart += (element, moneyType, level) => manager.BuyPart(element, moneyType, level);
		Global.MoneySystem.AddIngame(1000);
		int exp = Global.UserProfile.player.Exp;
		float handling = manager.GetParameters().GetCurrentValue(CAR_PARAMETERS.HANDLING);
		SellingTuningElement brakes = manager.GetTuningElement(S.TuningCat.BREAKING_CONTROLLER);

		manager.TryBuyPart(S.TuningCat.BREAKING_CONTROLLER, MONEY_TYPE.INGAME, 1);
		Assert.Equal(100, Global.MoneySystem.GetMoney().Ingame);
		Assert.Equal(exp + 10, (int)Global.UserProfile.player.Exp);
		Assert.True(brakes.IsOwned(1));
		Assert.True(brakes.IsInDeliver());
		Assert.InRange(brakes.GetDeliverTimeRemain().TotalMinutes, 19, 20);
		Assert.False(brakes.IsInstalled());
		Assert.True(Global.DeliveryManager.IsPartInList(S.CarModel.MERCEDES_S65_AMG_COUPE, S.TuningCat.BREAKING_CONTROLLER));

		// The garage car installs what arrives (grgCar.OnPartDelivered); F2 makes the first part arrive.
		Global.DeliveryManager.OnPartDelivered += manager.InstallPart;
		Input.PressKey(KeyCode.F2);
		EngineLoop.Step(60);
		Assert.False(Global.DeliveryManager.IsPartInList(S.CarModel.MERCEDES_S65_AMG_COUPE, S.TuningCat.BREAKING_CONTROLLER));
		Assert.True(brakes.IsInstalled(1));
		Assert.Equal(handling + 1, manager.GetParameters().GetCurrentValue(CAR_PARAMETERS.HANDLING));
		Assert.Equal(2 + 5, manager.GetParameterValue(CAR_PARAMETERS.DURABILITY_BONUS));
	}

	[Fact]
	public void PurchaseWithoutTheMoneyOrOfASkippedLevelSpendsNothing()
	{
		CarTuningManager manager = this.GarageCar();
		bool offered = false;
		string refused = null;
		manager.OnBuyPart += (element, moneyType, level) => offered = true;
		manager.OnNotEnoughMoneyForPart += (element, moneyType, level) => refused = element.GetPartType() + " " + moneyType + " " + level;

		manager.TryBuyPart(S.TuningCat.BREAKING_CONTROLLER, MONEY_TYPE.INGAME, 1);
		Assert.Equal("BREAKING_CONTROLLER INGAME 1", refused);
		Assert.False(offered);

		Global.MoneySystem.AddIngame(10000);
		SellingTuningElement engine = manager.GetTuningElement(S.TuningCat.engine);
		manager.BuyPart(engine, MONEY_TYPE.INGAME, 3);
		Assert.Equal(10000, Global.MoneySystem.GetMoney().Ingame);
		Assert.Equal(1, engine.GetOwnedLevel());
	}

	[Fact]
	public void RealMoneyOrFastDeliveryEndsTheWait()
	{
		CarTuningManager manager = this.GarageCar();
		manager.OnFastDeliver += manager.FastDeliverPart;
		bool shortOfMoney = false;
		manager.OnFastDeliverNotEnoughMoney += element => shortOfMoney = true;
		Global.MoneySystem.AddReal(5);
		Global.MoneySystem.AddIngame(3000);

		SellingTuningElement brakes = manager.GetTuningElement(S.TuningCat.BREAKING_CONTROLLER);
		manager.BuyPart(brakes, MONEY_TYPE.REAL, 1);
		Assert.False(brakes.IsInDeliver());
		Assert.True(brakes.IsInstalled(1));
		Assert.Equal(1, Global.MoneySystem.GetMoney().Real);

		SellingTuningElement engine = manager.GetTuningElement(S.TuningCat.engine);
		manager.BuyPart(engine, MONEY_TYPE.INGAME, 2);
		manager.TryFastDeliverPart(S.TuningCat.engine);
		Assert.True(shortOfMoney);
		Assert.True(engine.IsInDeliver());

		Global.MoneySystem.AddReal(1);
		manager.TryFastDeliverPart(S.TuningCat.engine);
		Assert.False(engine.IsInDeliver());
		Assert.Equal(0, Global.MoneySystem.GetMoney().Real);
	}

	/// <summary>
	/// A new car holds each start part as one entry in both its owned and installed lists.
	/// </summary>
	[Fact]
	public void StartPartsKeepOwnedAndInstalledLevelsApart()
	{
		CarTuningManager manager = this.GarageCar();
		Global.MoneySystem.AddIngame(3000);
		SellingTuningElement engine = manager.GetTuningElement(S.TuningCat.engine);
		manager.BuyPart(engine, MONEY_TYPE.INGAME, 2);
		Assert.True(engine.IsInDeliver());
		Assert.Equal(2, engine.GetOwnedLevel());
		Assert.Equal(1, engine.GetInstalledLevel());

		SellingTuningElement turbo = manager.GetTuningElement(S.TuningCat.turbo);
		manager.UninstallPart(turbo);
		Assert.False(turbo.IsInstalled());
		Assert.True(turbo.IsOwned(1));
		// The garage car of a new profile, the tutorial car, holds the default wheels and spoiler.
		Assert.All(new[] { S.TuningCat.RIM_DEFAULT, S.TuningCat.TIRE_DEFAULT, S.TuningCat.SPOILER_DEFAULT },
			part => Assert.True(manager.GetTuningElement(part).IsInstalled(1)));
	}

	[Fact]
	public void TriedOnPartIsTakenOffWhenNotBought()
	{
		CarTuningManager manager = this.GarageCar();
		SellingTuningElement bumper = manager.GetTuningElement(S.TuningCat.ET_BUMPER);
		manager.SelectTuningElement(S.TuningCat.ET_BUMPER);
		Assert.True(bumper.IsDemoInstalled());
		Assert.Equal(1, bumper.GetDemoInstalledLevel());
		Assert.Contains(bumper, manager.GetTuningData().GetDemoParts());

		// The decals screen's grid holds the place a decal goes to (the hood at first), which holds one decal.
		new GameObject("DecalsGrid").AddComponent<DecalGridManager>();
		SellingTuningElement decal = manager.GetTuningElement(S.TuningCat.DECAL_3);
		manager.SelectTuningElement(S.TuningCat.DECAL_2);
		manager.SelectTuningElement(S.TuningCat.DECAL_3);
		Assert.Equal(new[] { decal, bumper }, manager.GetTuningData().GetDemoParts());
		// One body part a slot, one paint: the next choice takes the place of the one tried before.
		manager.SelectTuningElement(S.TuningCat.ET_BUMPER_SPORT);
		manager.SelectTuningElement(S.TuningCat.COLOR_RED);
		Assert.Equal(new[] { decal, manager.GetTuningElement(S.TuningCat.ET_BUMPER_SPORT), manager.GetTuningElement(S.TuningCat.COLOR_RED) },
			manager.GetTuningData().GetDemoParts());

		manager.ResetDemo();
		Assert.False(bumper.IsDemoInstalled());
		Assert.Empty(manager.GetTuningData().GetDemoParts());
	}
}
