using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One run of the game as a player starts it: the host, the game and the engine stand-in are
/// loaded afresh (so nothing static carries over from another run), and driven by typed commands.
/// Runs made with the same save folder see each other's saves, as restarts do.
/// </summary>
public sealed class GameRun : IDisposable
{
	public readonly List<string> Lines = new List<string>();
	readonly AssemblyLoadContext context;
	readonly MethodInfo run, show;

	public GameRun(string scene, string saveFolder = null)
	{
		if (saveFolder == null)
			saveFolder = NewSaveFolder();
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", saveFolder);
		context = new AssemblyLoadContext(null, true);
		context.Resolving += (c, name) =>
		{
			string path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
			return File.Exists(path) ? c.LoadFromAssemblyPath(path) : null;
		};
		Assembly engine = context.LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, "UnityEngine.dll"));
		Type host = context.LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, "Host.dll")).GetType("Host");
		run = host.GetMethod("Run");
		show = host.GetMethod("Show");
		engine.GetType("UnityEngine.Engine").GetField("Log").SetValue(null, new Action<string>(Lines.Add));
		host.GetMethod("Start").Invoke(null, new object[] { scene });
	}

	public static string NewSaveFolder()
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	/// <summary>Types each command, as at the host's prompt.</summary>
	public GameRun Do(params string[] commands)
	{
		foreach (string c in commands)
			run.Invoke(null, new object[] { c });
		return this;
	}

	/// <summary>What the screen shows now.</summary>
	public string Show()
	{
		return (string)show.Invoke(null, null);
	}

	public bool Saw(string line)
	{
		return Lines.Contains(line);
	}

	public void Dispose()
	{
		context.Unload();
	}
}
