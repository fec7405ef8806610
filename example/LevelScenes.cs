using UnityEngine;

/// <summary>
/// The story levels GameInfo queues, the level HUD under the UIController prefab, and the player,
/// hoop, projectile and effect prefabs. A level: ground, the players' area from x = -10 to 40 with
/// crates to kick (for wonder) at the left, spikes at x = 9.75, the gimmicks beyond x = 30 and the
/// exit at x = 38; the camera, the spawner and the level's music, which the LevelInfo starts.
/// </summary>
public static class LevelScenes
{
	static readonly string[] levels = { "1-1", "2-1", "3-1", "4-1", "5-1" };

	static readonly string[] effects = {
		"Player/Fx_Momo_Jump", "Player/Fx_Momo_Land", "Player/Fx_Wonder_Wave_Flash", "Player/Fx_Momo_St_Kick_Arc",
		"Player/Fx_Momo_Jump_Kick_Arc", "Player/Fx_Momo_Crouching_Kick_Arc", "Player/Fx_Momo_Splits_Kick_Arc",
		"Player/Fx_Momo_Splits_KickGr_Arc", "Player/Fx_Momo_Typhoon", "Player/Fx_Pose_1_Trigger",
		"Nvidia/Fx_Momo_Depower_Nvidia", "Nvidia/Fx_Typhoon_Booster_Trigger_Nvidia" };

	static GameObject transformFX;

	public static void Register()
	{
		foreach (string name in levels)
		{
			GameObject music = Build.Music("Prefabs/Music/Stage" + name, "Stage" + name);
			Engine.RegisterScene(name, delegate { Level(name, music); });
		}
		Prefabs();
		GimmickScenes.Register();
	}

	static void Level(string name, GameObject music)
	{
		LevelInfo info = Build.Add<LevelInfo>(name);
		info.music = music;
		info.levelBounds.leftBounds = -10f;
		info.levelBounds.rightBounds = 40f;
		// 3-1 runs out over a pit at its far left, where its battle is; 5-1 has no exit: its endless battle ends it.
		if (name == "3-1")
			info.levelBounds.leftBounds = -110f;
		if (name != "5-1")
			info.levelData.exitPosition = 38f;
		Box(Build.Obj("Ground", null, 0f, -1f), 200f, 1f, false).gameObject.layer = LayerMask.NameToLayer("Ground");
		for (int i = 0; i < 3; i++)
		{
			Entity crate = Build.Add<Entity>("Crate", null, -3f - 2f * i);
			crate.baseStats.maxHealth = 1f;
			Box(crate.gameObject, 1f, 1f, false);
			crate.gameObject.AddComponent<ProxyCollider>().entity = crate;
		}
		AttackBase spikes = Build.Add<AttackBase>("Spikes", null, 9.75f, 0.25f);
		Box(spikes.gameObject, 0.5f, 0.5f, true);
		spikes.hitboxes = new[] { spikes.gameObject.AddComponent<ProxyCollider>() };
		spikes.currentAttack = new Attack { attackName = "Spikes" };

		GameCamera camera = Build.Add<GameCamera>("GameCamera", null, 0f, 3f);
		camera.gameObject.AddComponent<GrayscaleEffect>();
		Build.Add<PlayerSpawner>("PlayerSpawner").transformFX = transformFX;
		Build.Add<WonderHoopTracker>("HoopOne");
		Build.Add<WonderHoopTracker>("HoopTwo").player = Players.Two;
		TokenCounter tokens = Build.Add<TokenCounter>("TokenCounter");
		tokens.tokenText = Build.Add<TextMesh>("Tokens", tokens.transform);
		tokens.creditText = Build.Add<TextMesh>("Credits", tokens.transform);
		GimmickScenes.Populate();
	}

	/// <summary>
	/// The HUD: pause menu, in-game options, game over, go indicator, message prompt, dialog with
	/// portraits, and the yes/no prompt. The go indicator, which watches player one, is switched on
	/// by the level.
	/// </summary>
	public static GameUI Hud(Transform controller)
	{
		GameStoryHUD hud = Build.Add<GameStoryHUD>("GameStoryHUD", controller);
		Build.Column(Build.Window<PauseWindow>("PauseWindow", hud.transform), "ResumeGameButton", "OptionsButton", "MainMenuButton");
		Options(Build.Window<OptionsIngameWindow>("InGameOptions", hud.transform));

		GameOverWindow over = Build.Window<GameOverWindow>("GameOverWindow", hud.transform);
		over.countdownText = Build.Add<TextMesh>("Countdown", over.transform);
		over.tokenText = Build.Text("TokenText", over, "$InsertToken");
		over.gameOverText = Build.Text("GameOverText", over, "$GameOver").gameObject;
		over.gameOverText.SetActive(false);
		over.gameObject.AddComponent<Animation>().AddClip(new AnimationClip("closeAnim", 0.5f), "closeAnim");

		GoIndicatorWindow goIndicator = Build.Window<GoIndicatorWindow>("GoIndicatorWindow", hud.transform, true);
		Animator flash = goIndicator.gameObject.AddComponent<Animator>();
		flash.AddState("Off");
		flash.AddState("Go");
		flash.AddTransition("Off", "Go", "active", true);
		flash.AddTransition("Go", "Off", "active", false);
		goIndicator.gameObject.SetActive(false);

		PayerMessageWindow prompt = Build.Window<PayerMessageWindow>("PlayerMessagePrompt", hud.transform);
		prompt.closeAnim = new AnimationClip("closeAnim", 0.5f);
		Build.Text("Message", prompt);
		DialogBubble bubble = Build.Add<DialogBubble>("DialogBubble", Build.Window<UIWindow>("DialogWindow", hud.transform).transform);
		bubble.textField = Build.Text("DialogText", bubble);
		foreach (string side in new[] { "PortraitLeft", "PortraitRight" })
			Build.Add<UIIcon>("Portrait", Build.Window<UIWindow>(side, hud.transform).transform);
		Build.YesNo(hud.transform);
		return hud;
	}

	/// <summary>The in-game options: the two volume sliders and Back; the screen settings are hidden on open.</summary>
	static void Options(OptionsIngameWindow options)
	{
		string[] kinds = { "Music", "Sound" };
		for (int i = 0; i < kinds.Length; i++)
		{
			Transform slider = Build.Obj(kinds[i] + "Slider", options.transform, 0f, -i).transform;
			Build.Button(kinds[i] + "SliderButton", slider, 0f, 0f);
			Build.Add<UIScrollbar>(kinds[i] + "VolumeScroller", slider);
		}
		Build.Button("BackButton", options, 0f, -2f);
		foreach (string name in new[] { "ApplyButton", "ResolutionSliderButton", "NavButtonPanel", "ResetButton", "KeyBindingParent" })
			Build.Button(name, options, 10f, 0f);
		Build.Add<UICheckBox>("UseFullScreenButton", options.transform, 10f, 0f);
		Build.Add<UIScrollbar>("ResolutionScroller", options.transform);
		foreach (string name in new[] { "ResolutionDisplay", "ResLabel", "FullscreenLabel" })
			Build.Text(name, options);
	}

	/// <summary>The player (Momoko or Mama), the hoops, projectiles and effects.</summary>
	static void Prefabs()
	{
		GameObject momo = Engine.CreatePrefab("WonderMomo");
		momo.layer = LayerMask.NameToLayer("Player");
		Build.Add<SpriteRenderer>("Sprite", momo.transform).sprite = new Sprite("WonderMomo");
		PlayerController player = momo.AddComponent<PlayerController>();
		player.baseStats.maxHealth = 3f;
		Box(momo, 0.5f, 1f, false);
		momo.AddComponent<ProxyCollider>().entity = player;
		ProxyCollider kick = Build.Add<ProxyCollider>("Kick", momo.transform);
		Box(kick.gameObject, 1.2f, 0.8f, true).enabled = false;
		PlayerAttack attack = momo.AddComponent<PlayerAttack>();
		attack.hitboxes = new[] { kick };
		attack.currentAttack = new Attack { attackName = "Kick" };
		momo.AddComponent<PlayerAnimator>();
		momo.AddComponent<PlayerLooker>();
		Engine.RegisterAsset("Prefabs/Player/WonderMomo", momo);

		foreach (string name in new[] { "WonderHoop", "WonderHoop_2P" })
		{
			GameObject hoop = Engine.CreatePrefab(name);
			hoop.layer = LayerMask.NameToLayer("WonderHoop");
			hoop.AddComponent<WonderHoop>();
			hoop.AddComponent<CircleCollider2D>().isTrigger = true;
			Engine.RegisterAsset("Prefabs/Player/" + name, hoop);
		}
		foreach (string name in new[] { "Projectile", "Projectile_2P" })
		{
			GameObject shot = Engine.CreatePrefab(name);
			CircleCollider2D body = shot.AddComponent<CircleCollider2D>();
			body.center = new Vector2(0f, 0.5f);
			body.radius = 0.25f;
			body.isTrigger = true;
			ProjectileAttack fire = shot.AddComponent<ProjectileAttack>();
			fire.player = name == "Projectile" ? Players.One : Players.Two;
			fire.hitboxes = new[] { shot.AddComponent<ProxyCollider>() };
			fire.currentAttack = new Attack { attackName = "Shot" };
			Engine.RegisterAsset("Prefabs/Player/" + name, shot);
		}
		foreach (string path in effects)
			Engine.RegisterAsset("FX/" + path, Engine.CreatePrefab(path.Substring(path.IndexOf('/') + 1)));
		transformFX = Engine.CreatePrefab("Fx_Wonder_Transform");
	}

	/// <summary>A box collider standing on the object's position (centred on it when it is a trigger).</summary>
	public static BoxCollider2D Box(GameObject go, float width, float height, bool trigger)
	{
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(width, height);
		box.center = new Vector2(0f, trigger ? 0f : height / 2f);
		box.isTrigger = trigger;
		return box;
	}
}
