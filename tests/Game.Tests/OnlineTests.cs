using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using UnityEngine;
using Xunit;

// The online start (ServerOnline, SocialNetworkVKDebug) against the stand-in game server on a free loopback port, reached through http_proxy.
public class OnlineTests : GameTest, IDisposable
{
	readonly GameServer server;

	public OnlineTests()
	{
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		int port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		string key = Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
		Environment.SetEnvironmentVariable("GAME_SIGNATURE_KEY", key);
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
		this.server = new GameServer(port, key);
		this.server.Start();
	}

	public new void Dispose()
	{
		this.server.Stop();
		Environment.SetEnvironmentVariable("http_proxy", null);
		Environment.SetEnvironmentVariable("GAME_SIGNATURE_KEY", null);
		base.Dispose();
	}

	[Fact]
	public void TheOnlineBootCreatesTheProfileOnTheServerAndTheNextBootReadsItBack()
	{
		Assert.True(GamePlayer.Boot(this.dataPath, true));
		Assert.IsType<ServerOnline>(Global.Server);
		DebugConsole.Execute("set_exp 500");
		DebugConsole.Execute("save");
		EngineLoop.Step(200);

		EngineLoop.Reset();
		Assert.True(GamePlayer.Boot(this.dataPath, true));
		Assert.Equal(500, (int)Global.UserProfile.player.Exp);
		Assert.False(File.Exists(Path.Combine(this.dataPath, "gamedata7.bin")));
	}
}
