using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// The game's cInput setup: the default keys of both players, resetting and saving them.
/// Player one: arrows move, Z jump, X kick, C henshin, V shoot, A pose, S token, Return pause.
/// Player two: I J K L move, N jump, M kick, comma henshin, period shoot, H pose, Y token, P pause.
/// Menus: Space confirms and Backspace goes back (keypad Enter and Delete for the B pair);
/// Page Up and Page Down zoom the art viewer.
/// </summary>
public static class MomoInput
{
    /// <summary>
    /// While true, gameplay ignores input (a menu such as the pause menu has it).
    /// </summary>
    public static bool MenuMode;

    private static readonly Dictionary<string, KeyCode> defaults = new Dictionary<string, KeyCode>
    {
        { "Left1", KeyCode.LeftArrow }, { "Right1", KeyCode.RightArrow }, { "Up1", KeyCode.UpArrow }, { "Down1", KeyCode.DownArrow },
        { "Jump1", KeyCode.Z }, { "Kick1", KeyCode.X }, { "Henshin1", KeyCode.C }, { "Shoot1", KeyCode.V },
        { "Pose1", KeyCode.A }, { "Token1", KeyCode.S }, { "Pause1", KeyCode.Return },
        { "Left2", KeyCode.J }, { "Right2", KeyCode.L }, { "Up2", KeyCode.I }, { "Down2", KeyCode.K },
        { "Jump2", KeyCode.N }, { "Kick2", KeyCode.M }, { "Henshin2", KeyCode.Comma }, { "Shoot2", KeyCode.Period },
        { "Pose2", KeyCode.H }, { "Token2", KeyCode.Y }, { "Pause2", KeyCode.P },
        { "ConfirmA", KeyCode.Space }, { "BackA", KeyCode.Backspace },
        { "ConfirmB", KeyCode.KeypadEnter }, { "BackB", KeyCode.Delete },
        { "ZoomOut1", KeyCode.PageDown }, { "ZoomIn1", KeyCode.PageUp }
    };

    // Joystick axis numbers as the options screen names them ("Axis 3+").
    private static readonly string[] axisNames = { "", "Left Stick X", "Left Stick Y", "Triggers", "Right Stick X", "Right Stick Y", "D-Pad X", "D-Pad Y" };

    /// <summary>
    /// Binds every input to its default key, then lays the bindings saved by SaveInputs over them.
    /// </summary>
    public static void InitDefaults()
    {
        foreach (var pair in defaults)
            cInput.SetKey(pair.Key, pair.Value, KeyCode.None);
        cInput.SetAxis("LS_Horizontal1", "Left1", "Right1");
        cInput.SetAxis("LS_Vertical1", "Down1", "Up1");
        cInput.SetAxis("RS_Vertical1", "ZoomOut1", "ZoomIn1");

        string saved = SaveManager.Load("Inputs") as string;
        if (string.IsNullOrEmpty(saved))
            return;
        foreach (string entry in saved.Split(';'))
        {
            string[] binding = entry.Split('=', ',');
            cInput.SetKey(binding[0], Key(binding[1]), Key(binding[2]));
        }
    }

    /// <summary>
    /// Puts one player's inputs back to their defaults in one slot (the default of slot 2 is none).
    /// </summary>
    public static void ResetDefaultControls(Players player, int slot)
    {
        string suffix = ((int)player + 1).ToString();
        foreach (var pair in defaults)
        {
            if (!pair.Key.EndsWith(suffix))
                continue;
            KeyCode primary = slot == 1 ? pair.Value : Key(cInput.GetText(pair.Key, 1));
            KeyCode secondary = slot == 2 ? KeyCode.None : Key(cInput.GetText(pair.Key, 2));
            cInput.SetKey(pair.Key, primary, secondary);
        }
    }

    /// <summary>
    /// Saves every binding ("Jump1=Z,None;...") and writes the save to disk.
    /// </summary>
    public static void SaveInputs()
    {
        var text = new StringBuilder();
        foreach (string name in defaults.Keys)
        {
            if (text.Length > 0)
                text.Append(';');
            text.Append(name).Append('=').Append(cInput.GetText(name, 1)).Append(',').Append(cInput.GetText(name, 2));
        }
        SaveManager.Save("Inputs", text.ToString());
        SaveManager.WriteToDisk();
    }

    /// <summary>
    /// Names a joystick axis: "Axis 3+" gives "Triggers +".
    /// </summary>
    public static string GetAxisString(string s)
    {
        string number = s.Substring(5).TrimEnd('+', '-');
        int axis;
        if (!int.TryParse(number, out axis) || axis >= axisNames.Length)
            return s;
        return axisNames[axis] + " " + s.Substring(5 + number.Length);
    }

    private static KeyCode Key(string name)
    {
        return (KeyCode)System.Enum.Parse(typeof(KeyCode), name);
    }
}
