// Shared start for the tests: the studio server stand-in on loopback, a fresh data folder, and the
// example's scene, driven as a player would through Example.Do.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected static readonly StudioServer Server = StartServer();
	protected readonly string Data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
	protected string Log;

	static StudioServer StartServer()
	{
		StudioServer server = StudioServer.Start();
		Environment.SetEnvironmentVariable("HTTP_PROXY", "http://127.0.0.1:" + server.Port);
		return server;
	}

	protected GameTest()
	{
		_ = Server.Port;
		Log = Example.Start(Data);
	}

	// A second start on the same data folder, as a player reopening the app.
	protected void Restart()
	{
		Log = Example.Start(Data);
	}

	// Runs the commands in order and returns all they printed.
	protected string Do(params string[] commands) => string.Concat(commands.Select(Example.Do));

	protected static GameObject Find(string name) => Example.Find(name);

	protected static T Find<T>(string name) where T : Component => Example.Find<T>(name);

	// From the title into the given level on the default bike.
	protected string PlayLevel(string level) => Do("tap Play", "tap 1Bike", "tap " + level, "tap Instructions", "wait 1");

	public void Dispose()
	{
		Exception first = Host.Errors.FirstOrDefault();
		Directory.Delete(Data, true);
		Assert.Null(first);
	}
}
