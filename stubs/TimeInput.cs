// Stand-in for the Unity engine: time, input, keys, screen and the mobile movie player.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Game time: frames of 1/60 s, scaled by timeScale; inside a fixed step deltaTime is the fixed step.</summary>
	public static class Time
	{
		internal static double now;

		public static float time { get { return (float)now; } }
		public static float deltaTime { get { return Engine.inFixed ? fixedDeltaTime : unscaledDeltaTime * timeScale; } }
		public static float unscaledDeltaTime { get { return 1f / 60f; } }
		public static float fixedDeltaTime { get { return 0.02f; } }
		public static float timeScale { get; set; } = 1f;
	}

	/// <summary>Keys as the host holds them; down and up are the changes seen at the start of this frame.</summary>
	public static class Input
	{
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> state = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

		internal static void NextFrame()
		{
			down.Clear(); up.Clear();
			foreach (KeyCode k in held) if (!state.Contains(k)) down.Add(k);
			foreach (KeyCode k in state) if (!held.Contains(k)) up.Add(k);
			state.Clear(); state.UnionWith(held);
		}

		internal static void Reset() { held.Clear(); state.Clear(); down.Clear(); up.Clear(); }

		public static bool GetKey(KeyCode key) { return state.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool anyKey { get { return state.Count > 0; } }
		public static bool anyKeyDown { get { return down.Count > 0; } }
		public static Vector3 mousePosition { get { return new Vector3(Screen.width / 2f, Screen.height / 2f, 0f); } }
		public static string[] GetJoystickNames() { return new string[0]; }
	}

	/// <summary>Keyboard keys, mouse buttons and joystick buttons, by Unity's names.</summary>
	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space, Delete, Insert, Home, End, PageUp, PageDown,
		Comma, Minus, Period, Slash, Semicolon, Equals, LeftBracket, RightBracket, Backslash, Quote, BackQuote,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Keypad0, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		KeypadPeriod, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter,
		UpArrow, DownArrow, RightArrow, LeftArrow,
		F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Mouse0, Mouse1, Mouse2,
		JoystickButton0, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5, JoystickButton6,
		JoystickButton7, JoystickButton8, JoystickButton9, JoystickButton10, JoystickButton11, JoystickButton12, JoystickButton13,
		JoystickButton14, JoystickButton15, JoystickButton16, JoystickButton17, JoystickButton18, JoystickButton19
	}

	/// <summary>A screen size.</summary>
	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	/// <summary>The window: 1280x720 until SetResolution, which takes effect at the next frame.</summary>
	public static class Screen
	{
		static int w = 1280, h = 720, nextW, nextH;
		static bool full, nextFull, pending;

		public static int width { get { return w; } }
		public static int height { get { return h; } }
		public static bool fullScreen { get { return full; } }
		public static int sleepTimeout { get; set; }

		/// <summary>The sizes the display offers, smallest first.</summary>
		public static Resolution[] resolutions
		{
			get { return new[] { Size(1024, 576), Size(1280, 720), Size(1600, 900), Size(1920, 1080) }; }
		}

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			nextW = width; nextH = height; nextFull = fullscreen; pending = true;
		}

		internal static void Apply()
		{
			if (pending) { w = nextW; h = nextH; full = nextFull; pending = false; }
		}

		internal static void Reset() { w = 1280; h = 720; full = false; pending = false; sleepTimeout = 0; }

		static Resolution Size(int width, int height) { Resolution r = new Resolution(); r.width = width; r.height = height; return r; }
	}

	/// <summary>Values for Screen.sleepTimeout.</summary>
	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public enum FullScreenMovieControlMode { CancelOnInput }

	public enum FullScreenMovieScalingMode { AspectFill }

	/// <summary>The mobile device: there is no activity indicator, and a movie is only printed.</summary>
	public static class Handheld
	{
		public static void StopActivityIndicator() { }

		public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			Engine.Log("movie: " + path);
		}
	}
}
