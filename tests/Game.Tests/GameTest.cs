using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in and the game keep static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts with an empty scene and its own data folder.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		EngineLoop.Reset();
		Directory.CreateDirectory(this.dataPath);
		Application.persistentDataPath = this.dataPath;
	}

	public void Dispose()
	{
		EngineLoop.Reset();
		Directory.Delete(this.dataPath, true);
	}
}
