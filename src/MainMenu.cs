/*
 * Runs the title and main menu as a state machine on menuState. Update polls the background
 * Animator's current state name to advance states, and feeds menuState back to that Animator. Each
 * frame the HUD camera moves toward desiredCameraPosition, one axis at a time. When it arrives,
 * OnCameraMoveFinish shows the window for the current state. The flow is splash (0), then a key
 * press (1), then the Main animation leads to main menu (2). Collections goes 3 then 4, the way
 * back is 5, and returning to the splash is -1 then 0. Start must run first: it finds the camera
 * and every window by name, wires the main menu buttons and fades the screen in.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// The main menu.
/// </summary>
public class MainMenu : GameUI {
	// The camera pan time.
	public float cameraPanTime = 2.0f;
	// The desired camera position.
	public Vector3 desiredCameraPosition = new Vector3(1000.0f, 1000.0f, 1000.0f);
	
	// Window names.
	public const string SplashScreen = "SplashScreen";
	/// <summary>
	/// Window names passed to GetWindow, OpenWindow and HideWindow.
	/// </summary>
	public const string MainWindow = "MenuWindow";
	public const string Credits = "CreditsWindow";
	public const string Extras = "ExtrasWindow";
	public const string DeleteData = "DeleteDataWindow";
	public const string LevelSelect = "LevelSelectWindow";
	public const string Collections = "CollectionsWindow";
	public const string CollectionsArt = "CollectionsArtWindow";
	public const string CollectionsMusic = "CollectionsMusicWindow";
	public const string ArtViewer = "ArtViewerWindow";
	public const string Options = "OptionsWindow";
	public const string OptionsInput = "OptionsInputWindow";
	public const string OptionsVideo = "OptionsVideoWindow";
	public const string OptionsAudio = "OptionsAudioWindow";
	public const string Background = "MenuBackground";
	
	private const string BackButton = "BackButton";
	private const string QuitButton = "QuitButton";
	
	/// <summary>
	/// True while the camera is at rest; MoveHUDCamera clears it and Update sets it back once the
	/// camera arrives, firing OnCameraMoveFinish once per pan.
	/// </summary>
	private bool cameraAtRest = true;
	
	/// <summary>
	/// Found by name in Start. Update reads it every frame.
	/// </summary>
	private Transform mainCamera;
	
	/// <summary>
	/// Each window is filled in by name lookup in Start.
	/// </summary>
	public IWindow splashWindow;
	public IWindow mainWindow;
	public IWindow creditsWindow;
	public IWindow extrasWindow;
	public IWindow levelSelectWindow;
	public IWindow collectionsWindow;
	public IWindow collectionArtWindow;
	public IWindow collectionMusicWindow;
	public IWindow artViewerWindow;
	public IWindow backgroundWindow;
	public IWindow optionsWindow;
	public IWindow optionsInputWindow;
	public IWindow optionsAudioWindow;
	public IWindow optionsVideoWindow;
	public IWindow deleteDataWindow;
	public IWindow controlBindWindow;
	
	public Vector3 mainMenuPosition;
	
	public Vector3 collectionsPosition;
	
	public bool useLevelSelect;
	
	public GameObject anyButton = null;
	
	/// <summary>
	/// States used here are -1, 0 to 5 and 10. No switch has a case for 10, so it leaves Update's
	/// state logic idle.
	/// </summary>
	public int menuState = 0;
	
	protected override void Start() {
		base.Start();
		// -2 is Unity's SleepTimeout.SystemSetting, which leaves screen sleep to the device's own
		// setting.
		Screen.sleepTimeout = -2;
		GameObject menuMusic = Resources.Load("Prefabs/Music/MenuMusic") as GameObject;
		MusicPlayer.PlayMusic(menuMusic, 0.0f);
		
		mainCamera = GameObject.Find("HUD Camera").transform;
		// Setup windows.
		deleteDataWindow = GetWindow(DeleteData);
		splashWindow = GetWindow(SplashScreen);
		mainWindow = GetWindow(MainWindow);
		creditsWindow = GetWindow(Credits);
		extrasWindow = GetWindow(Extras);
		levelSelectWindow = GetWindow(LevelSelect);
		collectionsWindow = GetWindow(Collections);
		collectionArtWindow = GetWindow(CollectionsArt);
		collectionMusicWindow = GetWindow(CollectionsMusic);
		artViewerWindow = GetWindow(ArtViewer);
		optionsWindow = GetWindow(Options);
		optionsInputWindow = GetWindow(OptionsInput);
		optionsVideoWindow = GetWindow(OptionsVideo);
		optionsAudioWindow = GetWindow(OptionsAudio);
		controlBindWindow = GetWindow("ControlPrompt");
		
		backgroundWindow = GetWindow(Background);
		
		SetupMainMenu();
		
		// Starting on the splash with targetWindow set to SplashScreen arms Update's press-any-key
		// check.
		activeWindow = splashWindow;
		targetWindow = SplashScreen;
		GameInfo.Load();
		StartCoroutine(DoFadeIn());
	}
	
	/// <summary>
	/// Waits at least 0.1 s of frame time before starting a one-second fade.
	/// </summary>
	private IEnumerator DoFadeIn() {
		float t = 0.0f;
		while(t < 0.1f) {
			t += Time.deltaTime;
			yield return null;
		}
		ScreenFader.FadeScreen(Color.white, 1.0f, null);
		yield return null;
	}
	
	protected override void Update() {
		base.Update();
		// All four must hold: the splash is the target, a key went down this frame, the MomoBig
		// animator is in "done", and the camera has stopped.
		if(targetWindow == SplashScreen && Input.anyKeyDown && SplashAnimFinished() && cameraAtRest) {
            Transition_SplashToMain();
        }
		
		// Mathf.MoveTowards lands exactly on its target, so exact equality is reached. The else
		// branch then runs once per pan.
		if(mainCamera.position != desiredCameraPosition) {
			MoveHUDCamera();
		} else if(!cameraAtRest) {
			cameraAtRest = true;
			OnCameraMoveFinish();
		}
		
		switch(menuState) {
		case 0:
			break;
		case 1:
			// Each waiting state advances as soon as layer 0 of the background Animator enters the
			// named state.
			if(BackgroundAnimFinished("Main")) {
				HideSplash();
				ChangeMenuState(2);
			}
			break;
		case 2:
			break;
		case 3:
			if(BackgroundAnimFinished("Collections") && menuState != 4) {
					ChangeMenuState(4);
			}
			break;
		case 4:
			break;
		case 5:
			if(BackgroundAnimFinished("Main")) {
				ChangeMenuState(2);
			}
			break;
		case -1:
			if(BackgroundAnimFinished("Splash")) {
				ChangeMenuState(0);
			}
			break;
		}
		
		// The background Animator's "MenuState" integer follows menuState every frame while that
		// window is open.
		if(backgroundWindow.isOpen) {
			backgroundWindow.gameObject.GetComponent<Animator>().SetInteger("MenuState", menuState);
		}
		
		// Back returns to the splash only from the main menu in state 2 with the camera stopped.
		if(cInput.GetButtonDown("BackA") || cInput.GetButtonDown("BackB")) {
			if(MainMenuOpen() && cameraAtRest) {
				if(targetWindow == MainWindow && menuState == 2) {
					ReturnToSplash();
				}
			}
		}
	}
	
	/// <summary>
	/// Determines whether main menu is open.
	/// </summary>
	/// <returns><c>true</c> if main menu is open; otherwise, <c>false</c>.</returns>
	private bool MainMenuOpen() {
		// True only when the main window is open and also holds input.
		if(IsWindowOpen(MainWindow)) {
			return activeWindow == mainWindow;
		}
		return false;
	}
	
	private void OnChangeMenuState() {
		switch(menuState) {
		case 0:
			// Entering state 0 shows the press-any-button prompt again.
			anyButton.renderer.enabled = true;
			break;
		case 1:
			break;
		case 2:
			break;
		case 3:
			break;
		case 4:
				// State 4 opens the collections window. The camera arriving while in state 4 then
				// gives it input.
				OpenWindow (Collections);
			break;
		case 5:
			break;
		default:
			break;
		}
		// States other than 0, 2 and 4 leave no window taking input during the transition.
		if(menuState != 4 && menuState != 2 && menuState != 0) {
			activeWindow = null;
		}
	}
	
	/// <summary>
	/// Setting menuState directly, as the options, extras and delete handlers do with 10, skips
	/// OnChangeMenuState's side effects.
	/// </summary>
	public void ChangeMenuState(int state) {
		menuState = state;
		OnChangeMenuState();
	}
	
	private void SetupMainMenu() {
		// On first run this stores false and writes it to disk at once.
		if(!SaveManager.HasData("LevelSelectUnlocked")){
			SaveManager.Save("LevelSelectUnlocked", false);
			SaveManager.WriteToDisk();
		}
		
		mainWindow.AddButtonListener("OnePlayerButton", delegate {
			StartGame(1, GameInfo.showTimeTrials);
		}, HitPhase.up);
		mainWindow.AddButtonListener("TwoPlayerButton", delegate {
			StartGame(2, GameInfo.showTimeTrials);
		}, HitPhase.up);
		mainWindow.AddButtonListener("CollectionsButton", OpenCollectionsMenu, HitPhase.up);
		mainWindow.AddButtonListener("OptionsButton", OpenOptionsMenu, HitPhase.up);
		// The credits button opens the delete-data prompt.
		mainWindow.AddButtonListener("CreditsButton", OpenDeletePopup, HitPhase.up);
		mainWindow.AddButtonListener("ExtrasButton", OpenExtrasMenu, HitPhase.up);
		mainWindow.AddButtonListener(QuitButton, QuitGame, HitPhase.up);
	}
	
	/// <summary>
	/// When showTimeTrials is true, mode is handed to the level select window instead of starting
	/// straight away.
	/// </summary>
	private void StartGame(int mode, bool showTimeTrials) {
		// Time trials route through level select, which receives the player count. Otherwise the
		// (byte) cast picks the overload that starts the game at once.
		if(showTimeTrials) {
			HideMainMenu();
			OpenWindow(LevelSelect);
			activeWindow = levelSelectWindow;
			(levelSelectWindow as LevelSelectWindow).chosenMode = mode;
			return;
		}
		StartGame((byte)mode);
	}
	
	private void MoveHUDCamera() {
		cameraAtRest = false;
		// Returns early when already at the target, but cameraAtRest has already been cleared, so
		// Update's arrival branch still fires.
		if(mainCamera.position == this.desiredCameraPosition) {
			return;
		}
		
		float newX = mainCamera.position.x;
		float newY = mainCamera.position.y;
		
		// The camera moves y first while its x is at or left of the target, otherwise x first.
		// From (1000,987) to (1013.5,980): y drops to 980, then x rises to 1013.5. The way back
		// moves x to 1000 first, then y, so it retraces the same path.
		if(mainCamera.position.y != desiredCameraPosition.y && (mainCamera.position.x == desiredCameraPosition.x || mainCamera.position.x < desiredCameraPosition.x)) {
			// cameraPanTime is the maximum step per second, for example 2 * 0.016 = 0.032 units in
			// a 0.016 s frame.
			newY = Mathf.MoveTowards(mainCamera.position.y, desiredCameraPosition.y, cameraPanTime * Time.deltaTime);
		} else {
			if(mainCamera.position.x != desiredCameraPosition.x) {
				newX = Mathf.MoveTowards(mainCamera.position.x, desiredCameraPosition.x, cameraPanTime * Time.deltaTime);
			}
		}
		if(mainCamera.position != desiredCameraPosition) {
			// Z is written as 1000, the same z as every target set in this class.
			mainCamera.position = new Vector3(newX, newY, 1000.0f);
		}
	}
		
	void OnCameraMoveFinish() {
		// States 1, 2 and 5 show the main menu on arrival. State 4 gives input to the collections
		// window.
		switch(menuState) {
		case 1:
			ShowMainMenu();
			break;
		case 2:
			ShowMainMenu();
			break;
		case 4:
			activeWindow = collectionsWindow;
			break;
		case 5:
			ShowMainMenu();
			break;
		}
	}
	
	private void SkipCameraMove() {
		// Placing the camera on the target lets Update run the arrival branch on its next frame,
		// if a pan was in progress.
		mainCamera.position = desiredCameraPosition;
	}
	
	private bool SplashAnimFinished() {
		// The child "MomoBig" is looked up again on every call. Its animator reaching "done"
		// unlocks the press-any-key step.
		Animator anim = backgroundWindow.gameObject.transform.FindChild("MomoBig").GetComponent<Animator>();
		if(anim.GetCurrentAnimatorStateInfo(0).IsName("done")) {
			return true;
		}
		return false;
	}
	
	private bool SplashToMainFinished() {
		Animator backgroundAnimator = backgroundWindow.gameObject.GetComponent<Animator>();
		// True while the background is in the "Splash_to_Main" state.
		if(backgroundAnimator.GetCurrentAnimatorStateInfo(0).IsName("Splash_to_Main")) {
			return true;
		}
		return false;
	}
	
	private bool BackgroundAnimFinished(string targetState) {
		Animator backgroundAnimator = backgroundWindow.gameObject.GetComponent<Animator>();
		// Compares only layer 0's current state, so it is true from the frame that state is
		// entered.
		if(backgroundAnimator.GetCurrentAnimatorStateInfo(0).IsName(targetState)) {
			return true;
		}
		return false;
	}
	
	private void Transition_SplashToMain() {
		Animator momoAnimator = backgroundWindow.gameObject.transform.FindChild("MomoBig").GetComponent<Animator>();
		// "Finished" ends the splash character's animation. State 1 then waits for the
		// background's "Main" state.
		momoAnimator.SetTrigger("Finished");
		SoundPlayer.PlaySound("Menu_PressStart");
		anyButton.renderer.enabled = false;
		ChangeMenuState(1);
	}
	
	private void Transition_MainToCollections() {
		ChangeMenuState(3);
	}
	
	private void Transition_CollectionsToMain() {
		ChangeMenuState(5);
	}
	
	private void HideSplash() {
		// The camera target moves down to y 987. When it arrives, menuState is already 2 and the
		// main menu is shown.
		targetWindow = MainWindow;
		desiredCameraPosition = new Vector3(1000.0f, 987.0f, 1000.0f);
	}
	
	private void HideMainMenu() {
		HideWindow("MenuWindow");
		// ShowMainMenu registers this Escape binding again, so hiding and showing keep the pair
		// balanced.
		UnregisterKeypress(KeyCode.Escape, QuitGame);
	}
	
	/// <summary>
	/// Shows the main menu.
	/// </summary>
	public void ShowMainMenu() {
		// Any other window that holds input is closed first.
		if(activeWindow != mainWindow) {
			if(activeWindow != null) {
				activeWindow.CloseWindow();
			}
		}
		// Set directly, so OnChangeMenuState does not run here.
		if(menuState != 2)
			menuState = 2;
		activeWindow = mainWindow;
		OpenWindow("MenuWindow");
		RegisterKeypress(KeyCode.Escape, QuitGame);
		
		IButton onePlayerButton = mainWindow.GetButton("OnePlayerButton");
		IButton twoPlayerButton = mainWindow.GetButton("TwoPlayerButton");
		IButton collectionsButton = mainWindow.GetButton("CollectionsButton");
		IButton optionsButton = mainWindow.GetButton("OptionsButton");
		IButton creditsButton = mainWindow.GetButton("CreditsButton");
		IButton extrasButton = mainWindow.GetButton("ExtrasButton");
		IButton quitButton = mainWindow.GetButton(QuitButton);
		
		// Up from one-player wraps to options. Down from quit, options, extras and credits wraps
		// back to one-player. One-player links down to collections only when there is no
		// two-player button.
		onePlayerButton.buttonMap.up = optionsButton;
		onePlayerButton.buttonMap.left = null;
		onePlayerButton.buttonMap.right = null;
		if(twoPlayerButton == null) {
			onePlayerButton.buttonMap.down = collectionsButton;
		}
		if(twoPlayerButton != null) {
			twoPlayerButton.buttonMap.left = null;
			twoPlayerButton.buttonMap.right = null;
		}
		collectionsButton.buttonMap.left = null;
		collectionsButton.buttonMap.right = null;
		collectionsButton.buttonMap.down = optionsButton;
		quitButton.buttonMap.down = onePlayerButton;
		optionsButton.buttonMap.down = onePlayerButton;
		extrasButton.buttonMap.down = onePlayerButton;
		creditsButton.buttonMap.down = onePlayerButton;
	}
	
	private void StartGame(byte mode) {
		activeWindow = null;
		SoundPlayer.PlaySound("Menu_PressStart");
		Color fadeToColor = Color.white;
		fadeToColor.a = 0.0f;
		// Starting a game adds these art and music entries to the collections.
		GameCollection.AddCollection(GameCollection.CollectionType.Art, "C21_COMIC001");
		GameCollection.AddCollection(GameCollection.CollectionType.Music, "M21");
		// The screen fades over one second. The callback switches the UI state to the loader and
		// sets the mode. One second later, IntroComic loads.
		ScreenFader.FadeScreen(fadeToColor, 1.0f, delegate {
			UIController.instance.SetState(GameState.Loader);
			GameInfo.SetCurrentMode(mode);
			Timer.CreateTimer(1.0f, delegate {
				Application.LoadLevel("IntroComic");
			});
		});
	}
	
	private void OpenOptionsMenu() {
			HideMainMenu();
			menuState = 10;
			OpenWindow(Options);
			activeWindow = optionsWindow;
	}
	
	private void OpenExtrasMenu() {
			HideMainMenu();
			menuState = 10;
			OpenWindow(Extras);
			activeWindow = extrasWindow;
	}
	
	private void OpenCollectionsMenu() {
		// State 3 waits for the background "Collections" state, then state 4 opens the window.
		// Meanwhile the camera pans to the new target.
		ChangeMenuState(3);
		HideMainMenu();
		this.desiredCameraPosition = new Vector3(1013.5f, 980.0f, 1000.0f);
	}
	
	private void OpenDeletePopup() {
		HideMainMenu();
		menuState = 10;
		// Yes runs KillData. Cancel brings the main menu back.
		UIPopupWindow popup = PopupUtilities.OpenYesNoPrompt("$MenuDeleteData", KillData);
		popup.useMouseHitZone = false;
		popup.RegisterForCancel(ShowMainMenu);
	}
		
		void KillData() {
			// This clears saved data and input bindings, restores default controls, resets time
			// trials, tokens and credits, and saves before starting the exit sequence.
			activeWindow.isActive = false;
			activeWindow = null;
			SaveManager.Clear();
			cInput.Clear();
			MomoInput.InitDefaults();
			GameInfo.showTimeTrials = false;
			GameInfo.SetTokensAndCredits(4, 0);
			GameInfo.Save();
			StartCoroutine(DoKillData());
		}

	/// <summary>
	/// Fades out music and screen over two seconds and plays a sound. After at least four seconds,
	/// it destroys the UI controller object and reloads the "Splash" scene.
	/// </summary>
	private IEnumerator DoKillData() {
		UnityEngine.Color fillInCol = UnityEngine.Color.white;
		fillInCol.a = 0f;
		MusicPlayer.GetMusic().FadeOut(1f, true);
		ScreenFader.FadeScreen(fillInCol, 2f, null);
		SoundPlayer.PlaySound("menu_hugeexplosion");
		float t = 0f;
		while (t < 4f)
		{
			t += Time.deltaTime;
			yield return null;
		}
		Destroy(UIController.instance.gameObject);
		Application.LoadLevel("Splash");
		ScreenFader.FadeScreen(Color.white, 0.7f, null);
		yield return null;
	}
	
	private void ReturnToSplash() {
		HideMainMenu();
		OpenWindow(SplashScreen);
		activeWindow = splashWindow;
		ChangeMenuState(-1);
		// The camera target returns to (1000,1000,1000). State -1 waits for the background
		// "Splash" state, then state 0 shows the any-button prompt.
		desiredCameraPosition = Vector3.one * 1000f;
		targetWindow = SplashScreen;
	}
	
	void QuitGame() {
		// Escape is unbound while the prompt is open, so it cannot open a second prompt. Cancel
		// binds it again.
		UnregisterKeypress(KeyCode.Escape, QuitGame);
		UIPopupWindow popup = PopupUtilities.OpenYesNoPrompt("$PromptExitGame", RunQuit);
		popup.RegisterForCancel(delegate {
			RegisterKeypress(KeyCode.Escape, QuitGame);
		});
	}
	
		void RunQuit() {
			// Input is shut off and the active GameUI is cleared before a two-second fade.
			// Application.Quit runs in the fade's callback.
			mainWindow.gameObject.SetActive(false);
			activeWindow = null;
			GameUI.activeGameUI = null;
			Color fadeToColor = Color.black;
			fadeToColor.a = 0.0f;
			ScreenFader.FadeScreen(fadeToColor, 2.0f, delegate {
				Application.Quit();
			});
		}

}
