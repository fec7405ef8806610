// Stand-in for the Unity engine: resources, application, debug log, languages and platforms.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Assets by path: first those the host registered (Engine.RegisterAsset), then data assets stored as
	/// Resources/&lt;path&gt;.json beside the program (the public fields of the asked ScriptableObject type); else null.
	/// </summary>
	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object found;
			if (Engine.assets.TryGetValue(path, out found) && systemTypeInstance.IsInstanceOfType(found)) return found;
			if (loaded.TryGetValue(path, out found) && found && systemTypeInstance.IsInstanceOfType(found)) return found;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
			if (!typeof(ScriptableObject).IsAssignableFrom(systemTypeInstance) || !File.Exists(file)) return null;
			found = (Object)JsonSerializer.Deserialize(File.ReadAllText(file), systemTypeInstance, new JsonSerializerOptions { IncludeFields = true });
			found.name = Path.GetFileName(path);
			loaded[path] = found;
			return found;
		}

		/// <summary>Forgets a loaded data asset, so the next Load reads it again.</summary>
		public static void UnloadAsset(Object assetToUnload)
		{
			foreach (KeyValuePair<string, Object> entry in new List<KeyValuePair<string, Object>>(loaded))
				if ((object)entry.Value == assetToUnload) loaded.Remove(entry.Key);
		}

		internal static void Reset()
		{
			foreach (Object o in loaded.Values) o.destroyed = true;
			loaded.Clear();
		}
	}

	/// <summary>The running player: level loads (at the end of the frame), quit, links, platform and the save folder.</summary>
	public static class Application
	{
		public static string loadedLevelName { get; internal set; }

		public static void LoadLevel(string name) { Engine.pendingLevel = name; }

		public static void Quit()
		{
			Engine.Log("quit");
			Engine.QuitRequested = true;
		}

		public static void OpenURL(string url) { Engine.Log("url: " + url); }

		public static RuntimePlatform platform
		{
			get { return OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer; }
		}

		/// <summary>The save folder: $GAME_DATA_PATH if set, else game-saves in the user's local data folder; made when asked for.</summary>
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
				if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "game-saves");
				Directory.CreateDirectory(path);
				return path;
			}
		}
	}

	/// <summary>The console: one line each through Engine.Log.</summary>
	public static class Debug
	{
		public static void Log(object message) { Engine.Log(Text(message)); }
		public static void LogWarning(object message) { Engine.Log("warning: " + Text(message)); }

		static string Text(object message) { return message == null ? "Null" : message.ToString(); }
	}

	public enum SystemLanguage { Chinese, English, French, German, Italian, Japanese, Korean, Spanish }

	public enum RuntimePlatform { OSXPlayer, WindowsPlayer, LinuxPlayer, Android }
}
