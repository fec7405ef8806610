using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Which groups of entities are paused. Pauses add up until UnpauseAll. The game clock
/// (Time.timeScale) stops only while the player is paused too: the menu pause (Game) stops it,
/// while the transform pause, which leaves the player and HUD free, keeps time running.
/// </summary>
public static class PauseManager
{
    [Flags]
    public enum EntityMask : ushort
    {
        Player     = 1,
        Level      = 2,
        ToyCannons = 4,
        Hud        = 8,
        Game       = Player | Level | ToyCannons,
        All        = 0xFFFF
    }

    private static EntityMask _paused;
    private static List<Action<ushort>> _handlers = new List<Action<ushort>>();

    public static void PauseEntities(EntityMask mask)
    {
        _paused |= mask;
        OnChanged();
    }

    /// <summary>
    /// True if any group in the mask is paused.
    /// </summary>
    public static bool IsPaused(EntityMask mask)
    {
        return (_paused & mask) != 0;
    }

    public static void UnpauseAll()
    {
        _paused = 0;
        OnChanged();
    }

    /// <summary>
    /// The handler hears the whole paused mask on every change (0 when all is unpaused).
    /// </summary>
    public static void RegisterPauseHandler(Action<ushort> handler)
    {
        _handlers.Add(handler);
    }

    private static void OnChanged()
    {
        Time.timeScale = IsPaused(EntityMask.Player) ? 0f : 1f;

        // Handlers of objects destroyed since (an earlier scene's HUD) are dropped.
        _handlers.RemoveAll(h => h.Target is UnityEngine.Object && (UnityEngine.Object)h.Target == null);
        foreach (var handler in _handlers.ToArray())
            handler((ushort)_paused);
    }
}
