using UnityEngine;

/// <summary>
/// The Splash and Menu scenes, and the main menu GameUI under the UIController prefab.
/// </summary>
public static class MenuScenes
{
	public static void Register()
	{
		Engine.RegisterScene("Splash", SplashScene);
		Engine.RegisterScene("Menu", delegate { Build.Add<MenuStarter>("MenuStarter"); });
		Build.Music("Prefabs/Music/MenuMusic", "MenuMusic");
		MenuCollections.Register();
	}

	/// <summary>The splash: its own GameUI, camera and a window that shows one logo after another, each with its sound.</summary>
	static void SplashScene()
	{
		Splash splash = Build.Add<Splash>("Splash");
		Build.Add<Camera>("Camera", splash.transform);
		Build.Add<UIIcon>("SplashIcon", Build.Window<UIWindow>("SplashWindow", splash.transform, true).transform);
		splash.splashIcon = new Texture("SplashIcon");
		splash.splashIconPS = new Texture("SplashIconPS");
		splash.OIMSplash = new Texture("OIMSplash");
		splash.playSounds = new[] { "Splash_Logo", "Splash_PS", "Splash_OIM" };
	}

	/// <summary>
	/// The main menu: the camera that pans between the splash, the main menu and the collections, the
	/// splash and background windows shown from the start, the menu and its sub-windows, and the prompt.
	/// </summary>
	public static GameUI MainMenu(Transform controller)
	{
		MainMenu menu = Build.Add<MainMenu>("MainMenu", controller);
		Transform ui = menu.transform;
		Build.Obj("HUD Camera", ui).AddComponent<Camera>().transform.localPosition = Vector3.one * 1000f;
		UIWindow splash = Build.Window<UIWindow>("SplashScreen", ui, true);
		menu.anyButton = Build.Add<SpriteRenderer>("AnyButton", splash.transform).gameObject;

		// The background follows MenuState: 1 pans to the main menu, 3 to the collections, 5 back, -1 to the splash.
		// The move to the collections lasts as long as its camera pan (7 + 13.5 units at 2 a second, and the two
		// frames that float steps add), so the hub opens as the pan arrives. The hub's Back shows the main menu at
		// once (state 2), and the other moves open no window: they take no time.
		Animator background = Build.Window<UIWindow>("MenuBackground", ui, true).gameObject.AddComponent<Animator>();
		foreach (string state in new[] { "Splash", "Main", "Collections" })
			background.AddState(state);
		background.AddState("Main_to_Collections", 10.3f, "Collections");
		background.AddTransition("Splash", "Main", "MenuState", 1);
		background.AddTransition("Main", "Main_to_Collections", "MenuState", 3);
		background.AddTransition("Collections", "Main", "MenuState", 5);
		background.AddTransition("Collections", "Main", "MenuState", 2);
		background.AddTransition("Main", "Splash", "MenuState", -1);
		// The big character comes in (2 s) and waits in "done"; Finished sends it off, and it comes back in.
		Animator momo = Build.Add<Animator>("MomoBig", background.transform);
		momo.AddState("Enter", 2f, "done");
		momo.AddState("done");
		momo.AddState("Exit", 1f, "Enter");
		momo.AddTransition("done", "Exit", "Finished", null);

		// The game buttons in a column over a row of the others, as ShowMainMenu links them (the row wraps down to the top).
		UIWindow main = Build.Window<UIWindow>("MenuWindow", ui);
		Build.Column(main, "OnePlayerButton", "TwoPlayerButton", "CollectionsButton");
		string[] row = { "OptionsButton", "CreditsButton", "ExtrasButton", "QuitButton" };
		for (int i = 0; i < row.Length; i++)
			Build.Button(row[i], main, i, -3f);
		// Levels go up from 1, above the back button; 5 wraps up to it (as LevelSelectWindow links them).
		LevelSelectWindow levels = Build.Window<LevelSelectWindow>("LevelSelectWindow", ui);
		for (int i = 1; i <= 5; i++)
			Build.Button("L" + i + "Button", levels, 0f, i);
		Build.Button("BackButton", levels, 0f, 0f);
		Build.Column(Build.Window<ExtrasWindow>("ExtrasWindow", ui), "ComicButton", "BackButton", "StaffRollButton");
		CreditsWindow credits = Build.Window<CreditsWindow>("CreditsWindow", ui);
		Build.Column(credits, "BackButton");
		credits.mCreditsText = Build.Add<Credits>("Credits", credits.transform);
		credits.mCreditsText.lines = new[] { "Staff", "Direction", "Programming", "Art", "Music", "Thank you for playing" };
		Build.YesNo(ui);

		MenuOptions.AddTo(menu);
		MenuCollections.AddTo(menu);
		return menu;
	}
}
