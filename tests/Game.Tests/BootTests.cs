using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class BootTests : GameTest
{
	[Fact]
	public void FirstStartCreatesTheProfileAndTheNextStartReadsIt()
	{
		// The start reads typed lines to their end: one that fails is answered and the next one runs; Shift+] in one frame adds real money.
		TextReader input = Console.In;
		Console.SetIn(new StringReader("set_exp\nkey NoSuchKey\nkey LeftShift RightBracket\nset_exp 500\nsave\n"));
		GamePlayer.Main(new string[] { this.dataPath });
		Console.SetIn(input);
		Assert.IsType<ServerLocal>(Global.Server);
		// Global woke in the menu scene, so the music is the menu's.
		MusicData track = (MusicData)typeof(MusicPlayer).GetField("activeTrack", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Global.instance.musicPlayer);
		Assert.Equal("menu.ogg", track.filename);
		Assert.Equal(S.CarModel.MERCEDES_S65_AMG_COUPE, Global.UserProfile.activeCar);
		Assert.Equal(1000, Global.MoneySystem.GetMoney().Real);
		Assert.True(File.Exists(Path.Combine(this.dataPath, "gamedata7.bin")));

		EngineLoop.Reset();
		Assert.True(GamePlayer.Boot(this.dataPath));
		Assert.Equal(500, (int)Global.UserProfile.player.Exp);
	}
}
