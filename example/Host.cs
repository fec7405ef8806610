using System;
using System.Text;
using UnityEngine;

/// <summary>
/// The commands a player types: load, wait, frames, press, hold, release, show, quit.
/// </summary>
public static class Host
{
	/// <summary>Registers the scenes and prefabs, then loads the first scene.</summary>
	public static void Start(string scene)
	{
		Engine.Reset();
		Scenes.Register();
		Engine.LoadScene(scene);
	}

	/// <summary>Runs one typed command.</summary>
	public static void Run(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return;
		string arg = words.Length > 1 ? words[1] : "";
		switch (words[0])
		{
			case "load": Engine.LoadScene(arg); break;
			case "wait": Frames((int)Math.Round(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture) * 60)); break;
			case "frames": Frames(int.Parse(arg)); break;
			case "press": Press(Key(arg)); break;
			case "hold": Engine.SetKey(Key(arg), true); Engine.Frame(); break;
			case "release": Engine.SetKey(Key(arg), false); Engine.Frame(); break;
			case "show": Console.Write(Show()); break;
			case "quit": Application.Quit(); break;
			default: Console.WriteLine("unknown command: " + words[0]); break;
		}
	}

	/// <summary>Runs n frames of 1/60 s, stopping early when the game quits.</summary>
	public static void Frames(int n)
	{
		for (int i = 0; i < n && !Engine.QuitRequested; i++)
			Engine.Frame();
	}

	/// <summary>The key is down for one frame and up the next.</summary>
	public static void Press(KeyCode key)
	{
		Engine.SetKey(key, true);
		Engine.Frame();
		Engine.SetKey(key, false);
		Engine.Frame();
	}

	static KeyCode Key(string name)
	{
		return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
	}

	/// <summary>What the screen would show: the scene, the music, the fade, the players, each open window
	/// with its selected button, texts and values, then the other entities, the cameras and the
	/// full-screen collider.</summary>
	public static string Show()
	{
		var s = new StringBuilder();
		s.AppendLine("scene: " + Application.loadedLevelName);
		MusicFader music = MusicPlayer.GetMusic();
		if (music)
			s.AppendLine("music: " + music.name);
		foreach (GameObject go in Engine.Objects)
		{
			ScreenFader fader = go.GetComponent<ScreenFader>();
			if (fader && fader.color.a >= 0.005f)
				s.AppendLine(string.Format(Inv, "fade: {0:0.00}", fader.color.a));
			GrayscaleEffect gray = go.GetComponent<GrayscaleEffect>();
			if (gray && gray.amount >= 0.005f)
				s.AppendLine(string.Format(Inv, "grayscale: {0:0.00}", gray.amount));
			PlayerController player = go.GetComponent<PlayerController>();
			if (player)
				s.AppendLine(string.Format(Inv, "player: {0} at {1:0.0} health {2:0} wonder {3:0} {4}{5}", player.name, player.transform.position.x,
					player.baseStats.health, player.wonderMeter, PlayerForms.FormNames[player.CurrentForm], player.projectile ? " with hoop" : ""));
			UIWindow window = go.GetComponent<UIWindow>();
			if (!window || !window.isOpen || !go.activeInHierarchy)
				continue;
			bool active = GameUI.activeGameUI && GameUI.activeGameUI.activeWindow == (IWindow)window;
			s.AppendLine("window: " + go.name + (active ? " (active)" : "") +
				(window.currentButton != null ? " [" + window.currentButton.Identifier + "]" : ""));
			foreach (UITextField text in go.GetComponentsInChildren<UITextField>())
				if (!string.IsNullOrEmpty(text.text) && Owner(text) == window)
					s.AppendLine("  " + text.name + ": " + text.text);
			foreach (TextMesh text in go.GetComponentsInChildren<TextMesh>())
				if (!string.IsNullOrEmpty(text.text) && Owner(text) == window)
					s.AppendLine("  " + text.name + ": " + text.text);
			foreach (UIScrollbar bar in go.GetComponentsInChildren<UIScrollbar>())
				if (Owner(bar) == window)
					s.AppendLine(string.Format(Inv, "  {0}: {1:0.00}", bar.name, bar.GetValue()));
			foreach (UIIcon icon in go.GetComponentsInChildren<UIIcon>())
				if (icon.image && Owner(icon) == window)
					s.AppendLine("  " + icon.name + ": " + icon.image.name);
			foreach (SpriteRenderer r in go.GetComponentsInChildren<SpriteRenderer>())
				if (r.sprite && Owner(r) == window)
					s.AppendLine("  " + r.name + ": " + r.sprite.name + Placed(r));
		}
		foreach (GameObject go in Engine.Objects)
		{
			if (!go.activeInHierarchy)
				continue;
			Entity entity = go.GetComponent<Entity>();
			if (entity && !(entity is PlayerController))
			{
				double z = Math.Round(go.transform.eulerAngles.z, 1) % 360;
				s.AppendLine(string.Format(Inv, "entity: {0} at {1:0.0} health {2:0}", go.name, go.transform.position.x, entity.baseStats.health) +
					(z != 0 ? string.Format(Inv, " rotation {0:0.0}", z > 180 ? z - 360 : z) : ""));
			}
			Camera camera = go.GetComponent<Camera>();
			if (camera && camera.enabled)
				s.AppendLine(string.Format(Inv, "camera: {0} at {1:0.0} rect {2}", go.name, go.transform.position.x, camera.rect));
			FullScreenProxyCollider screen = go.GetComponent<FullScreenProxyCollider>();
			if (screen)
				s.AppendLine(string.Format(Inv, "full-screen collider: radius {0:0.00}", go.GetComponent<CircleCollider2D>().radius));
		}
		return s.ToString();
	}

	static readonly System.Globalization.CultureInfo Inv = System.Globalization.CultureInfo.InvariantCulture;

	/// <summary>A sprite drawn at another size than its own or moved on its parent shows its scale and offset.</summary>
	static string Placed(SpriteRenderer r)
	{
		float scale = r.bounds.size.x / r.sprite.size.x;
		Vector3 p = r.transform.localPosition;
		return scale == 1f && p == Vector3.zero ? "" : string.Format(Inv, " x{0:0.00} at ({1:0.00}, {2:0.00})", scale, p.x, p.y);
	}

	/// <summary>The nearest window above a component (a window inside a window shows on its own).</summary>
	static UIWindow Owner(Component c)
	{
		for (Transform t = c.transform; t != null; t = t.parent)
		{
			UIWindow w = t.GetComponent<UIWindow>();
			if (w)
				return w;
		}
		return null;
	}
}
