using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerSpawner : MonoBehaviour
{
    /// <summary>
    /// Used for spawning players at scene start, at the position
    /// of the spawner.
    /// 
    /// Also handles transforming players and dispatching player events.
    /// </summary>

	// Duration of the 1P transformation effects.
	public const float SpawnDuration 			 = 5.5f;
	// Duration of the 2-player transformation.
	public const float MultiPlayerSpawnDuration  = 4f;

	/// <summary>
	/// Holds an entry only for players spawned by InitializePlayers, so lookups for an absent
	/// player find nothing.
	/// </summary>
	public Dictionary<Players, PlayerEventReporter> eventReporters;
	public Dictionary<Players, PlayerMessages> currentMessages;

	/// <summary>
	/// Every PlayerMessages value in declaration order; FireEvent tests a combined message against
	/// each one.
	/// </summary>
	private List<PlayerMessages> _jukebox;

	private PlayerController _playerOne;
	private PlayerController _playerTwo;

	/// <summary>
	/// Last spawner to run Awake; the static player accessors read through it.
	/// </summary>
	public static PlayerSpawner _spawner;

	/// <summary>
	/// Static, so it outlives the spawner; Awake clears it instead of replacing it.
	/// </summary>
	private static List<Renderer> _playerRenderers;
	/// <summary>
	/// Static so health and wonder carry over a scene reload; ResetStats clears it so the next
	/// Awake rebuilds it from max health.
	/// </summary>
	private static PlayerStats[] _playerStats;

	public bool isFirstScene;
	public GameObject transformFX;

	/// <summary>
	/// Stored with z forced to 0 so players spawn on the 2D plane whatever the spawner's depth.
	/// </summary>
	private static Vector2 _spawnPosition;

	public bool AutoInit = true;

	private WaitForEndOfFrame _endOfFrame = new WaitForEndOfFrame();

	public static PlayerController playerOne
	{
		get { return _spawner._playerOne; }
	}

	public static PlayerController playerTwo
	{
		get { return _spawner._playerTwo; }
	}

	/// <summary>
	/// Returns a copy, so callers cannot add to or remove from the list.
	/// </summary>
	public static Renderer[] playerRenderers
	{
		get { return _playerRenderers.ToArray(); }
	}

	private void Awake()
	{
		Vector2 position = gameObject.transform.position;
		_spawnPosition = new Vector3(position.x, position.y, 0);
		
		// Set before InitializePlayers and SetStats, which reach the players through the static
		// accessors.
		_spawner = this;
		
        // Initialize renderer list.
		if (_playerRenderers != null)
            _playerRenderers.Clear();
		else
            _playerRenderers = new List<Renderer>();

        // Must run before InitializePlayers, which adds to both dictionaries.
        InitializeEventList();
		
        // Optionally initialize player GameObjects. 
		if (AutoInit) 
		{
			InitializePlayers();
		}
        
        // Initialize stats - this happens after both player GameObjects have been created.
		SetStats();
	}

    /// <summary>
    /// Makes 2 dictionaries, one mapping each player to their reporter. Event reporter contains an 
    /// event and event messages.
    /// 
    /// The other maps each player to an enum containing the messages of what was last fired.
    /// </summary>
	private void InitializeEventList()
	{
		_jukebox = new List<PlayerMessages>();
		System.Array enumerations = System.Enum.GetValues(typeof(PlayerMessages));
		for (int i = 0; i < enumerations.Length; i++)
			this._jukebox.Add((PlayerMessages)enumerations.GetValue(i));
		
		
        eventReporters  = new Dictionary<Players, PlayerEventReporter>();
        currentMessages = new Dictionary<Players, PlayerMessages>();
    }

	/// <summary>
    /// Sets the stats again if the player spawner destroys one of the players, e.g. 
    /// when transforming, or when the scene gets reloaded.
    /// </summary>
    private void InitializeStats()
	{
        var p1Stats = new PlayerStats();
        var p2Stats = new PlayerStats();

        if (GameInfo.PlayerCount == 2)
		{
            p1Stats._health = playerOne.baseStats.maxHealth;
            p2Stats._health = playerTwo.baseStats.maxHealth;
            p1Stats._wonder = p2Stats._wonder = 0;
            _playerStats = new []{ p1Stats, p2Stats };
		}
		else
		{
            p1Stats._health = playerOne.baseStats.maxHealth;
            p1Stats._wonder = 0;
            _playerStats = new []{p1Stats};
		}
	}
	
	/// <summary>
	/// Reapplies carried-over stats to the new players, then keeps them current through UpdateStats
	/// on every health or wonder change.
	/// </summary>
	private void SetStats()
	{
		if (_playerStats == null && playerOne)
            InitializeStats();

        // 1P
		if (playerOne)
		{
			playerOne.SetHealth (_playerStats [0]._health);
			playerOne.Energize (_playerStats [0]._wonder);
			
			RegisterForEvent (Players.One, PlayerMessages.HealthChanged, UpdateStats);
			RegisterForEvent (Players.One, PlayerMessages.WonderChanged, UpdateStats);
		}

        // 2P
		if (playerTwo)
		{
			// Needs a two-entry _playerStats; stats built in a one-player scene hold only index 0.
			playerTwo.SetHealth (_playerStats [1]._health);
			playerTwo.Energize (_playerStats [1]._wonder);	
			
			RegisterForEvent (Players.Two, PlayerMessages.HealthChanged, UpdateStats);
			RegisterForEvent (Players.Two, PlayerMessages.WonderChanged, UpdateStats);
		}
	}

    /// <summary>
    /// Copies live values back so they survive the next reload.
    /// </summary>
    public void UpdateStats()
    {
        // 1P
        _playerStats[0]._health = playerOne.baseStats.health;
        _playerStats[0]._wonder = playerOne.wonderMeter;

        // 2P
        if (GameInfo.PlayerCount == 2)
        {
            _playerStats[1]._health = playerTwo.baseStats.health;
            _playerStats[1]._wonder = playerTwo.wonderMeter;
        }
    }

    public static void ResetStats()
	{
        _playerStats = null;
	}

	/// <summary>
    /// Spawns the player(s) at the spawn position,
    /// hooking up events and dictionaries in the process.
    /// </summary>
	public void InitializePlayers()
	{
        // 1P.
        if (!playerOne)
        {
            // Player one always starts as Momoko, player two as Mama; the form byte decides the
            // later Wonder form.
            _playerOne = AddPlayer(Players.One, PlayerForms.Momoko);
            eventReporters.Add(Players.One, new PlayerEventReporter());
            currentMessages.Add(Players.One, PlayerMessages.Nil);
        }

        // 2P.
		if (GameInfo.PlayerCount == 2)
		{
			if (!playerTwo)
			{
                _playerTwo = AddPlayer(Players.Two, PlayerForms.Mama);
                eventReporters.Add(Players.Two, new PlayerEventReporter());
                currentMessages.Add(Players.Two, PlayerMessages.Nil);
			}
		}
	}
	
	/// <summary>
	/// Adds the player. Internal spawner method.
	/// </summary>
	/// <param name="player">Player.</param>
	/// <param name="formID">Form ID</param>
	private PlayerController AddPlayer(Players player, byte formID)
	{
		var form = PlayerForms.GetForm(formID);
		form = Object.Instantiate(form) as GameObject;
		form.name = player.ToString();
		form.transform.parent = transform;
		// Player two spawns one unit to the left of player one.
		form.transform.position = (Vector3)(_spawnPosition + (player != Players.Two ? Vector2.zero : -Vector2.right));
		var p = form.GetComponent<PlayerController>();
        p.playerID = player;
		p.Spawner = this;
        p.SetPlayerForm(formID, false);
		// Renderers are collected in spawn order and never removed when a player is destroyed.
		_playerRenderers.AddRange(form.GetComponentsInChildren<Renderer>());
        return p;

	}

	/// <summary>
	/// Transforms the normal player into Wonder mode.
	/// 1. Gets player by player ID.
	/// 2. Toggles the form back and forth.
	/// 3. Create a screen fade and flash effect for single player.
	///    Play different actions for multiplayer.
	/// 4. Fire a transformed event.
	/// </summary>
	/// <param name="player">Player.</param>
	public void TransformPlayer(Players player)
	{
        var p = GetPlayer(player);

        // Play animation and effects to convert to Wonder mode
        // or back, depending on current form.
        if (!PlayerForms.InWonderForm(p.CurrentForm))
		{
			if (p.IsMomoko)
			{
				PlayerInfo.DI_Wonder.WonderIdle();
				p.SetPlayerForm(PlayerForms.Wonder, true);
			}
			else
			{
				PlayerInfo.DI_WonderMom.WonderIdle();
				p.SetPlayerForm(PlayerForms.WonderMom, true);
			}

			// Perform transforming special fx and spawn a wonder hoop.
			if (transformFX && playerTwo == null)
			{
				// Disable gamepause so player can still control avatar during pause
				var flags = PauseManager.EntityMask.All & ~(PauseManager.EntityMask.Player | PauseManager.EntityMask.Hud);
				PauseManager.PauseEntities(flags);

                // With a full wonder meter, wait briefly before running the transform effects.
                if (p.wonderMeter >= 100.0f)
                {
                    Timer.CreateTimer(0.5f, () => RunTransformEffects(p));
                }
                else
                {
                    RunTransformEffects(p);
                }
            }
            // Otherwise spawn a hoop after a delay.
			else
			{
                RunMPTransformEffects(p);
			}
		}
		// If the player is in wonder form, transform back to base form.
		else
		{
            if (p.IsMomoko)
            {
                p.SetPlayerForm(PlayerForms.Momoko, true);
            }
            else
            {
                p.SetPlayerForm(PlayerForms.Mama, true);
            }

			// The hoop is removed both as the player's projectile and from its tracker when
			// leaving Wonder form.
			if (p.projectile != null)
                p.projectile.Destroy();

			GetHoopTracker(player).RemoveHoop();
		}
		
		// Queued, so listeners hear Transformed on a later frame, not during this call.
		SetEvent(player, PlayerMessages.Transformed);
	}

    /// <summary>
    /// Main routine for 1P Wonder form transformation. Performs a transformation animation,
    /// full-screen flash effect, then spawns a hoop effect.
    /// </summary>
    /// <param name="player"></param>
    private void RunTransformEffects(PlayerController player)
    {
        var wonderTextPos = GameUI.Hud.transform.position + new Vector3(0, -0.25f, 1);
        GameObject sleight = null;

        // Start a blank screen fader to produce a sudden full-screen flash.
        var fader = ScreenFader.AdvancedFade(Color.clear, Color.clear, 0f, null, 0, 100, null, () => { });
        fader.EndFade();

        // 1.75s turn to Wonderform. 
        Timer.CreateModalTimer(1.75f, () =>
        {
            SoundPlayer.PlaySound(PlayerSounds.GetActionEntrySound(PlayerSounds.PlayerSoundActions.TransformScreenEffect));
            // Set up and perform screen flash.
            fader.CustomFade(Color.clear, new Color(0f, 0f, 0f, 0.8f), 0.15f, null, 0, 100, null, () =>
            {
                sleight = Object.Instantiate(this.transformFX, wonderTextPos, Quaternion.identity) as GameObject;

                // Set up turning effects.
                var hoopAnim = sleight.GetComponentInChildren<Animator>();
                if (hoopAnim)
                    hoopAnim.SetBool("Typhoon", (player.wonderMeter >= 100.0f));
            });
        });

        var effectDuration = PlayerSpawner.SpawnDuration;
        // This path only runs without player two, so the 5.5s duration applies here.
        if (playerTwo)
            effectDuration = PlayerSpawner.MultiPlayerSpawnDuration;

        // Wait for an additional duration.
        Timer.CreateModalTimer(effectDuration, () =>
        {
            // Destroy the transform effect, and spawn a Hoop.
            Object.Destroy(sleight);
            var hoop = PlayerProjectile.SpawnHoop(player.playerID);
            player.projectile = hoop;
            hoop.owner = player.playerID;
            hoop.transform.localPosition = Vector3.zero;
            GetHoopTracker(player.playerID).AssignHoop(hoop.gameObject);

            // Stop flashing screen, disable pauses.
            fader.CustomFade(new Color(1f, 1f, 1f, 0.8f), new Color(1f, 1f, 1f, 0f), 0.25f, null, 0, 100, null, () =>
            {
                // Ends the pause begun in TransformPlayer only after the fade finishes.
                PauseManager.UnpauseAll();
                fader.EndFade();
                Object.Destroy(fader.gameObject);
            });
        });
    }

    /// <summary>
    /// Routine for 2P Wonder form transformation. Spawns a hoop for the
    /// player after a delay.
    /// </summary>
    /// <param name="p"></param>
    private void RunMPTransformEffects(PlayerController p)
    {
        // No screen effects in two-player; the hoop comes after 4s.
        Timer.CreateModalTimer(PlayerSpawner.MultiPlayerSpawnDuration, () =>
        {
            var hoop = PlayerProjectile.SpawnHoop(p.playerID);
            p.projectile = hoop;
            hoop.owner = p.playerID;
            hoop.transform.localPosition = Vector3.zero;
            GetHoopTracker(p.playerID).AssignHoop(hoop.gameObject);

            PauseManager.UnpauseAll();
        });
	}

    private WonderHoopTracker GetHoopTracker(Players player)
    {
        if (player == Players.One)
            return WonderHoopTracker.HoopOne;
        if (player == Players.Two)
            return WonderHoopTracker.HoopTwo;

        // Default to 1P.
        return WonderHoopTracker.HoopOne;
    }
    
    /// <summary>
    /// Starts a coroutine to queue up an event request for a player's gamestate.
    /// Event request will fire on the next update.
    /// </summary>
    /// <param name="player">Player.</param>
    /// <param name="msgs">Msgs.</param>
	public void SetEvent(Players player, PlayerMessages msgs)
    {
		StartCoroutine(ScheduleEvent(player, msgs));
	}
	
    /// <summary>
    /// Waits for the end of the frame, then or-s the message into
    /// the current gamestate of that player.
    /// </summary>
    /// <returns>The event.</returns>
    /// <param name="player">Player.</param>
    /// <param name="msgs">Msgs.</param>
	private IEnumerator ScheduleEvent(Players player, PlayerMessages msgs)
	{
		// Waiting for frame end makes the message show in the next Update rather than one already
		// running.
		yield return _endOfFrame;
		
		if (this.currentMessages.ContainsKey(player))
            currentMessages[player] |= msgs;
	}
    
	/// <summary>
    /// Fires off player events if they exist for a player's gamestate,
    /// then clears the storage dictionary afterwards.
    /// </summary>
    private void Update() 
	{
		foreach (var pair in currentMessages)
		{
			// Nil is assumed to be zero, so only set flags fire.
			if (pair.Value > 0)
				FireEvent(pair.Key, pair.Value);
		}
		
		// In one-player scenes this adds a Players.Two entry, so from then on ScheduleEvent
		// accepts messages for it.
		currentMessages[Players.One] = PlayerMessages.Nil;
        currentMessages[Players.Two] = PlayerMessages.Nil;
	}

    /// <summary>
    /// Actually executes actions on events that have been fired off for a particular gamestate.
    /// </summary>
    /// <param name="player">Player.</param>
    /// <param name="msg">Message.</param>
	private void FireEvent(Players player, PlayerMessages msg)
    {
		PlayerEventReporter reporter;
		if (eventReporters.TryGetValue(player, out reporter))
		{
			foreach (var message in _jukebox)
			{
				// Each flag in the combined value fires its own listeners, in _jukebox order.
				if ((msg & message) > 0)
					reporter.FireEvent(message);
			}
		}
	}

    /// <summary>
    /// Registers a listener for a gamestate event that is fired in PlayerSpawner's Update for a particular player.
    /// </summary>
    /// <param name="player">Player if 1P, Players.Any if shared.</param>
    /// <param name="eventID">Event ID.</param>
    /// <param name="action">Action.</param>
	private void RegisterListener(Players player, PlayerMessages eventID, System.Action action)
	{
		PlayerEventReporter reporter;
		if (eventReporters.TryGetValue(player, out reporter))
			reporter.RegisterListener(eventID, action);
		else
		{
			// Any is never a dictionary key, so it fans out to both players; a missing single
			// player is silently ignored.
			if (player == Players.Any)
			{
				RegisterListener(Players.One, eventID, action);
				RegisterListener(Players.Two, eventID, action);
			}
		}
	}
	
	private void UnregisterListener(Players player, PlayerMessages eventID, System.Action action)
	{
		PlayerEventReporter reporter;
		if (eventReporters.TryGetValue(player, out reporter))
			reporter.UnregisterListener(eventID, action);
		else
		{
			if (player == Players.Any)
			{
				UnregisterListener(Players.One, eventID, action);
				UnregisterListener(Players.Two, eventID, action);
			}
		}
	}

    /// <summary>
    /// Gets a reference to a player from the current scene. For this game, both players
    /// are initialized at the start anyways.
    /// </summary>
    /// <param name="p">P.</param>
	public static PlayerController GetPlayer(Players p)
	{
		return (p == Players.One) ? playerOne : playerTwo;
	}

    /// <summary>
    /// Returns if a player is currently in Wonder form. Any returns true if any player is.
    /// </summary>
    /// <returns><c>true</c>, if the player is in wonder form, <c>false</c> otherwise.</returns>
    /// <param name="player">Player.</param>
	public static bool PlayerInWonderForm(Players player)
	{
        switch (player)
        {
            case Players.One: return playerOne.CurrentForm == PlayerForms.Wonder;
            // Short-circuits so playerTwo is not read in single player.
            case Players.Two: return GameInfo.PlayerCount == 2 && playerTwo.CurrentForm == PlayerForms.WonderMom;
            // Recurses into One and Two only, never back into Any.
            case Players.Any: return PlayerInWonderForm(Players.One) || PlayerInWonderForm(Players.Two);
        }

		return false;
	}
    
	public static PlayerController GetClosestPlayer(Vector3 v)
	{
		if (GameInfo.PlayerCount == 2)
		{
			// Compares squared distances to avoid square roots; a tie returns player one.
			if ((v - playerTwo.transform.position).sqrMagnitude < (v - playerOne.transform.position).sqrMagnitude)
				return playerTwo;
		}

		return playerOne;
	}
	
	public static PlayerController GetFurthestPlayer(Vector3 v)
	{
		if (GameInfo.PlayerCount == 2)
		{
			if ((v - playerTwo.transform.position).sqrMagnitude > (v - playerOne.transform.position).sqrMagnitude)
                return playerTwo;
		}
	
		return playerOne;
	}
    
    /// <summary>
    /// Wrappers to register and unregister event listeners to a player.
    /// </summary>
    /// <param name="player">Player.</param>
    /// <param name="pEventID">P event I.</param>
    /// <param name="action">Action.</param>
	public static void RegisterForEvent(Players player, PlayerMessages pEventID, System.Action action) 
	{
		// Calls before any spawner exists are dropped, not queued.
		if (_spawner)
			_spawner.RegisterListener(player, pEventID, action);
	}

	public static void UnregisterForEvent(Players player, PlayerMessages pEventID, System.Action action) 
	{
		if (_spawner)
			_spawner.UnregisterListener(player, pEventID, action);
	}

    /// <summary>
    /// A struct, so stats must be written through the array index; a local copy would not update
    /// the stored value.
    /// </summary>
    private struct PlayerStats
    {
        public float   _health;
        public float _wonder;

        public override string ToString ()
        {
            return string.Format("[PlayerStats] h:{0}, w:{1}", _health, _wonder);
        }
    }
}
