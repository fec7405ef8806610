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
	readonly Assembly game, engine;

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
		engine = context.LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, "UnityEngine.dll"));
		game = context.LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, "Game.dll"));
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

	static string lastLevelPlayed;

	/// <summary>
	/// A new save folder holding the save of a run that played the last level (5-1) to its end, which
	/// unlocks level select; that run is played once.
	/// </summary>
	public static string SaveAfterTheLastLevel()
	{
		if (lastLevelPlayed == null)
		{
			lastLevelPlayed = NewSaveFolder();
			using (var g = new GameRun("5-1", lastLevelPlayed))
				g.Do("wait 30");
		}
		string dir = NewSaveFolder();
		foreach (string file in Directory.GetFiles(lastLevelPlayed))
			File.Copy(file, Path.Combine(dir, Path.GetFileName(file)));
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

	/// <summary>
	/// Makes a public call that nothing in the game's code makes (a level script's part): a static
	/// method of a game type, else the method of the first live component of that type.
	/// </summary>
	public object Call(string type, string method, params object[] args)
	{
		Type t = TypeOf(type);
		foreach (MethodInfo m in t.GetMethods())
			if (m.Name == method && m.GetParameters().Length == args.Length)
				return m.Invoke(m.IsStatic ? null : Live(t), args);
		throw new MissingMethodException(type, method);
	}

	/// <summary>Reads a field or property of a game type (static), or of its first live component.</summary>
	public object Get(string type, string member)
	{
		Type t = TypeOf(type);
		const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance | BindingFlags.FlattenHierarchy;
		FieldInfo f = t.GetField(member, all);
		if (f != null)
			return f.GetValue(f.IsStatic ? null : Live(t));
		PropertyInfo p = t.GetProperty(member, all);
		return p.GetValue(p.GetGetMethod(true).IsStatic ? null : Live(t));
	}

	/// <summary>A value of a game enum, e.g. Enum("PauseManager+EntityMask", "Player").</summary>
	public object Enum(string type, string value)
	{
		return System.Enum.Parse(TypeOf(type), value);
	}

	Type TypeOf(string name)
	{
		return game.GetType(name) ?? engine.GetType("UnityEngine." + name) ?? engine.GetType(name);
	}

	/// <summary>The first component of the type on a live scene object.</summary>
	public object Live(Type t)
	{
		var objects = (System.Collections.IEnumerable)engine.GetType("UnityEngine.Engine").GetProperty("Objects").GetValue(null);
		MethodInfo get = engine.GetType("UnityEngine.GameObject").GetMethod("GetComponent", Type.EmptyTypes).MakeGenericMethod(t);
		foreach (object go in objects)
		{
			object c = get.Invoke(go, null);
			if (c != null)
				return c;
		}
		return null;
	}

	/// <summary>How many times the line was logged.</summary>
	public int Count(string line)
	{
		return Lines.FindAll(l => l == line).Count;
	}

	/// <summary>No script error was logged.</summary>
	public void NoErrors()
	{
		Assert.DoesNotContain(Lines, l => l.StartsWith("error:"));
	}

	/// <summary>A field or property (public or not, declared on the type or a base) of an object got through Get or Call.</summary>
	public static object Of(object o, string member)
	{
		const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
		for (Type t = o.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(member, all | BindingFlags.DeclaredOnly);
			if (f != null)
				return f.GetValue(o);
			PropertyInfo p = t.GetProperty(member, all | BindingFlags.DeclaredOnly);
			if (p != null)
				return p.GetValue(o);
		}
		throw new MissingMemberException(member);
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
