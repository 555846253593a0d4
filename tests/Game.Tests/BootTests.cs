using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class BootTests : GameTest
{
	[Fact]
	public void FirstStartCreatesTheProfileAndTheNextStartReadsIt()
	{
		Assert.True(GamePlayer.Boot(this.dataPath));
		Assert.IsType<ServerLocal>(Global.Server);
		// Global woke in the menu scene, so the music is the menu's.
		MusicData track = (MusicData)typeof(MusicPlayer).GetField("activeTrack", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Global.instance.musicPlayer);
		Assert.Equal("menu.ogg", track.filename);
		Assert.Equal(S.CarModel.MERCEDES_S65_AMG_COUPE, Global.UserProfile.activeCar);
		DebugConsole.Execute("set_exp 500");
		DebugConsole.Execute("save");
		EngineLoop.Step(200);
		Assert.True(File.Exists(Path.Combine(this.dataPath, "gamedata7.bin")));

		EngineLoop.Reset();
		Assert.True(GamePlayer.Boot(this.dataPath));
		Assert.Equal(500, (int)Global.UserProfile.player.Exp);
	}
}
