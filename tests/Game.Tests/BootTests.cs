using System.IO;
using UnityEngine;
using Xunit;

public class BootTests : GameTest
{
	[Fact]
	public void FirstStartCreatesTheProfileAndTheNextStartReadsIt()
	{
		Assert.True(GamePlayer.Boot(this.dataPath));
		Assert.IsType<ServerLocal>(Global.Server);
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
