// Stand-in for the third-party cInput asset: named inputs bound to keys, read through UnityEngine.Input.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Named inputs ("Jump1", "ConfirmA", ...), each bound to a primary key (slot 1) and a secondary key
/// (slot 2), and axes made of two inputs. The game defines the names and keys (SetKey, SetAxis).
/// </summary>
public static class cInput
{
	static readonly Dictionary<string, KeyCode[]> keys = new Dictionary<string, KeyCode[]>();
	static readonly Dictionary<string, string[]> axes = new Dictionary<string, string[]>();
	static string scanName;
	static int scanSlot;
	static bool scanMouse, scanJoystick, scanKeyboard;

	/// <summary>Binds an input to its primary and secondary keys (KeyCode.None for none).</summary>
	public static void SetKey(string name, KeyCode primary, KeyCode secondary)
	{
		keys[name] = new[] { primary, secondary };
	}

	/// <summary>An axis that reads -1 while the negative input is held, 1 for the positive one, else 0.</summary>
	public static void SetAxis(string name, string negative, string positive)
	{
		axes[name] = new[] { negative, positive };
	}

	public static bool GetButton(string name) { return Read(name, Input.GetKey); }

	public static bool GetButtonDown(string name) { return Read(name, Input.GetKeyDown); }

	public static bool GetButtonUp(string name) { return Read(name, Input.GetKeyUp); }

	public static float GetAxis(string name)
	{
		string[] axis;
		if (!axes.TryGetValue(name, out axis)) return 0f;
		return (GetButton(axis[1]) ? 1f : 0f) - (GetButton(axis[0]) ? 1f : 0f);
	}

	/// <summary>The name of the key bound in a slot (1 or 2), "None" if there is none.</summary>
	public static string GetText(string name, int slot)
	{
		KeyCode[] bound;
		return (keys.TryGetValue(name, out bound) ? bound[slot - 1] : KeyCode.None).ToString();
	}

	/// <summary>
	/// Starts scanning: the next key pressed of the allowed kinds becomes the input's key in that slot.
	/// </summary>
	public static void ChangeKey(string name, int slot, bool allowMouseAxis, bool allowMouseButtons, bool allowJoystickButtons, bool allowJoystickAxis, bool allowKeyboard)
	{
		scanName = name;
		scanSlot = slot;
		scanMouse = allowMouseButtons;
		scanJoystick = allowJoystickButtons;
		scanKeyboard = allowKeyboard;
	}

	/// <summary>True while scanning; each read looks at this frame's key presses.</summary>
	public static bool inDetectingMode
	{
		get
		{
			if (scanName != null) Scan();
			return scanName != null;
		}
	}

	public static void CancelScanning() { scanName = null; }

	/// <summary>Forgets every input and axis.</summary>
	public static void Clear()
	{
		keys.Clear();
		axes.Clear();
		scanName = null;
	}

	static void Scan()
	{
		foreach (KeyCode key in Enum.GetValues(typeof(KeyCode)))
		{
			string keyName = key.ToString();
			bool allowed = keyName.StartsWith("Mouse") ? scanMouse : keyName.StartsWith("Joystick") ? scanJoystick : scanKeyboard;
			if (key == KeyCode.None || !allowed || !Input.GetKeyDown(key)) continue;
			KeyCode[] bound;
			if (!keys.TryGetValue(scanName, out bound)) keys[scanName] = bound = new KeyCode[2];
			bound[scanSlot - 1] = key;
			scanName = null;
			return;
		}
	}

	static bool Read(string name, Func<KeyCode, bool> test)
	{
		KeyCode[] bound;
		if (!keys.TryGetValue(name, out bound)) return false;
		return bound[0] != KeyCode.None && test(bound[0]) || bound[1] != KeyCode.None && test(bound[1]);
	}
}
