using UnityEngine;

/// <summary>
/// Small helpers for building scene objects and prefabs in code, as the editor would hold them.
/// </summary>
public static class Build
{
	/// <summary>A GameObject under the parent (or at the root) at a local position.</summary>
	public static GameObject Obj(string name, Transform parent = null, float x = 0f, float y = 0f)
	{
		var go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, 0f);
		return go;
	}

	/// <summary>An object with a component of the given type.</summary>
	public static T Add<T>(string name, Transform parent = null, float x = 0f, float y = 0f) where T : Component
	{
		return Obj(name, parent, x, y).AddComponent<T>();
	}

	/// <summary>A window of the given type under a GameUI (or another window).</summary>
	public static T Window<T>(string name, Transform parent, bool startOpen = false) where T : UIWindow
	{
		T window = Add<T>(name, parent);
		window.startOpen = startOpen;
		return window;
	}

	/// <summary>A button at a position; buttons are linked to their nearest neighbours by position.</summary>
	public static UIButton Button(string name, Component window, float x, float y)
	{
		return Add<UIButton>(name, window.transform, x, y);
	}

	/// <summary>Buttons in a column, top to bottom.</summary>
	public static void Column(Component window, params string[] names)
	{
		for (int i = 0; i < names.Length; i++)
			Button(names[i], window, 0f, -i);
	}

	/// <summary>A text field showing a key ("$" keys are localised).</summary>
	public static UITextField Text(string name, Component parent, string key = null)
	{
		UITextField field = Add<UITextField>(name, parent.transform);
		field.localizationKey = key;
		return field;
	}

	/// <summary>A yes/no prompt with its message and buttons.</summary>
	public static UIPopupWindow YesNo(Transform parent, string name = "YesNoPrompt")
	{
		UIPopupWindow prompt = Window<UIPopupWindow>(name, parent);
		Text("Message", prompt);
		Button("YesButton", prompt, -1f, 0f);
		Button("NoButton", prompt, 1f, 0f);
		return prompt;
	}

	/// <summary>A music prefab (a looping track with its fader), registered under its Resources path.</summary>
	public static GameObject Music(string path, string track, float length = 120f)
	{
		GameObject music = Engine.CreatePrefab(track);
		AudioSource source = music.AddComponent<AudioSource>();
		source.clip = new AudioClip(track, length);
		source.loop = true;
		music.AddComponent<MusicFader>();
		Engine.RegisterAsset(path, music);
		return music;
	}

	/// <summary>A blank placeholder sprite registered under its Resources path.</summary>
	public static void Art(string path)
	{
		Engine.RegisterAsset(path, new Sprite(path.Substring(path.LastIndexOf('/') + 1)));
	}
}
