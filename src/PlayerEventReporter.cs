using UnityEngine;
using System.Collections.Generic;

public class PlayerEventReporter  
{
    /// <summary>
    /// Stores player event messages and their respective corresponding actions.
    /// </summary>
	public Dictionary<PlayerMessages, System.Action> _listeners;

	public PlayerEventReporter()
	{
        // Pre-fills every message with a null action so register and fire never meet a missing
        // key.
        this._listeners = new Dictionary<PlayerMessages, System.Action>();
        System.Array enumerations = System.Enum.GetValues(typeof(PlayerMessages));

        for (int i = 0; i < enumerations.Length; i++)
        {
            this._listeners.Add((PlayerMessages)enumerations.GetValue(i), null);
        }
	}

	/// <summary>
    /// Executes a player's gameplay event depending on a message.
    /// </summary>
    /// <param name="msgs">Msgs.</param>
    public void FireEvent(PlayerMessages msgs)
    {
		System.Action action;
		// A combined flag value has no entry and fires nothing.
		if (_listeners.TryGetValue(msgs, out action) && action != null)
			action();
	}

    /// <summary>
    /// Registers an event to a player message entry in a dictionary.
    /// </summary>
    /// <param name="eventID">Event I.</param>
    /// <param name="action">Action.</param>
	public void RegisterListener(PlayerMessages eventID, System.Action action)
	{
		if (_listeners.ContainsKey(eventID))
		{
			// Adding the same action twice makes it run twice per event.
			_listeners[eventID] += action;
		}
	}

    /// <summary>
    /// Removes an event from a player message entry in a dictionary.
    /// </summary>
    /// <param name="eventID">Event I.</param>
    /// <param name="action">Action.</param>
	public void UnregisterListener(PlayerMessages eventID, System.Action action)
	{
		if (_listeners.ContainsKey(eventID))
		{
			// Removes one registration; removing an unregistered action leaves the entry
			// unchanged.
			_listeners[eventID] -= action;
		}
	}

}
