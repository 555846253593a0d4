/*
 * Tests of single game classes, run under GameTest: the InitManager starting its sequence one
 * member at a time, DebugConsole dispatching commands, a bank purchase that credits money only
 * when the order succeeds, and the weighted random choice. Each test builds its objects directly
 * and advances the engine with EngineLoop steps only where a result needs frames to pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameClassesTests : GameTest
{
	/// <summary>
	/// A test member of the init sequence: Init only counts its calls, and readiness is signalled
	/// by hand through the DelayedInit, so the test decides when each member counts as ready.
	/// </summary>
	class Dependent : MonoBehaviour, IInitDependent
	{
		public DelayedInit ready = new DelayedInit();
		public int inits;

		public void Init()
		{
			this.inits++;
		}

		public void CallAfterInit(Action callback)
		{
			this.ready.CallAfterInit(callback);
		}
	}

	[Fact]
	public void InitManagerStartsEachMemberAfterTheOneBeforeIsReady()
	{
		GameObject go = new GameObject("Global");
		InitManager manager = go.AddComponent<InitManager>();
		Dependent first = go.AddComponent<Dependent>();
		Dependent second = go.AddComponent<Dependent>();
		manager.initSequence = new List<MonoBehaviour> { first, second };
		bool done = false;
		manager.CallAfterInit(() => done = true);

		// The expected order: the first member is initialised at once, the second only after the
		// first sends its ready notification, and the manager's own callback only after the last
		// member is ready.
		manager.Init();
		Assert.Equal(1, first.inits);
		Assert.Equal(0, second.inits);
		first.ready.SendReadyNotification();
		Assert.Equal(1, second.inits);
		Assert.False(done);
		second.ready.SendReadyNotification();
		Assert.True(done);
		// A callback registered after the whole sequence is ready must run at once, not wait for
		// another notification.
		bool late = false;
		manager.CallAfterInit(() => late = true);
		Assert.True(late);
	}

	[Fact]
	public void DebugConsoleAnswersAnUnknownCommand()
	{
		Assert.Equal("Unknown command: no_such 1", DebugConsole.Execute("no_such 1"));
		string[] got = null;
		DebugConsole.RegisterCommand("probe", words => got = words);
		// The two spaces give only two words, so empty pieces are expected to be dropped when the
		// line is split.
		DebugConsole.Execute("probe  7");
		Assert.Equal(new[] { "probe", "7" }, got);
	}

	[Fact]
	public void BankOrderStaysUnpaidWithoutABillingService()
	{
		GamePlayer.Boot(this.dataPath);
		BankArticle pack = GameSettings.instance.BankArticle.First(article => article.type == MONEY_TYPE.INGAME);
		int before = Global.MoneySystem.GetMoney().Ingame;
		// No billing service answers this order, so ten frames must leave the in-game money
		// unchanged; only the explicit OnOrderSuccess call below credits the pack's Money.
		Global.instance.paymentSystem.TryBuyItem(pack.id);
		EngineLoop.Step(10);
		Assert.Equal(before, Global.MoneySystem.GetMoney().Ingame);

		Global.instance.paymentSystem.OnOrderSuccess();
		Assert.Equal(before + pack.Money, Global.MoneySystem.GetMoney().Ingame);
	}

	[Fact]
	public void WeightedChoiceNeverPicksAZeroProportion()
	{
		List<ProportionValue<string>> list = new List<ProportionValue<string>>
		{
			ProportionValue.Create(0f, "never"),
			ProportionValue.Create(1f, "a"),
			ProportionValue.Create(3f, "b")
		};
		HashSet<string> picked = new HashSet<string>();
		// With weights 1 and 3, missing "a" in 200 draws has a chance of (3/4)^200, so both are
		// all but certain to appear, while the weight-0 item must never be drawn.
		for (int i = 0; i < 200; i++)
		{
			picked.Add(ProportionValue.ChooseByRandom(list));
		}
		Assert.Equal(new HashSet<string> { "a", "b" }, picked);
	}
}
