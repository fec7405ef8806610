/*
 * Runs the collections hub menu. On open it shows the menu background window if needed, and starts
 * menu music unless it was entered from in-game or the current scene is "MenuWindow". It then
 * makes itself the active window. Each button opens one collection sub-window, hides the
 * background, hands activeWindow to that sub-window and closes this one. The counter texts are
 * refreshed from the collection data on every open.
 */
using System;
using UnityEngine;

public class CollectionsWindow : SubMenuWindow
{
	public GameCollection gameCollection;

	
	public TextMesh mMusicCounterText;

	public TextMesh mArtCounterText;

	protected override void OnAwake()
	{
		base.OnAwake();
	}

	public override void OnOpen()
	{
		base.OnOpen();
		// Looked up before any listener is registered, so the third collection button gets a
		// handler only where this menu contains it.
		IButton button = GetButton("CollectionsNVidia");
		if (!this.gameUI.IsWindowOpen("MenuBackground"))
		{
			this.gameUI.OpenWindow("MenuBackground");
		}
		if (!SubCollectionsWindow.sOpenInGame && UIWindow.CurrentSceneName != "MenuWindow")
		{
			MusicPlayer.PlayMusic(Resources.Load("Prefabs/Music/MenuMusic") as GameObject, 1f);
		}
		this.gameUI.activeWindow = this;
		AddButtonListener("CollectionsArt", new System.Action(this.OpenArtCollectionsWindow), HitPhase.up);
		AddButtonListener("CollectionsMusic", new System.Action(this.OpenMusicCollectionsWindow), HitPhase.up);
		if (button != null)
		{
			AddButtonListener("CollectionsNVidia", new System.Action(this.OpenNVidiaCollectionsWindow), HitPhase.up);
		}
		this.UpdateText();
	}

	public override void PostOpen()
	{
	}

	private void UpdateText()
	{
		// Each counter reads collected/total, e.g. 3 of 12 art pieces shows "3/12".
		int artCapacity = this.gameCollection.ArtCollection.Count;
		int musicCapacity = this.gameCollection.MusicCollection.Count;
		// Totals come from the list sizes on the gameCollection instance, while the collected
		// counts come from the static GetNumCollections lookup for each type.
		int artCount = GameCollection.GetNumCollections(GameCollection.CollectionType.Art);
		int musicCount = GameCollection.GetNumCollections(GameCollection.CollectionType.Music);

		string artString = artCount + "/" + artCapacity;
		string musicString = musicCount + "/" + musicCapacity;

		this.mArtCounterText.text = artString;
		this.mMusicCounterText.text = musicString;
	}

	private void OpenArtCollectionsWindow()
	{
		if (!this.CheckOpen())
		{
			return;
		}
		// Order: open the art window, hide the background, make the new window active, then close
		// this one.
		this.gameUI.OpenWindow("CollectionsArtWindow");
		this.gameUI.HideWindow("MenuBackground");
		// activeWindow is reassigned before CloseWindow, so anything reading it while this window
		// closes sees the new window.
		this.gameUI.activeWindow = this.menu.collectionArtWindow;
		this.CloseWindow();
	}

	private void OpenNVidiaCollectionsWindow()
	{
		if (!this.CheckOpen())
		{
			return;
		}
		this.gameUI.OpenWindow("CollectionsNVidiaWindow");
		this.gameUI.HideWindow("MenuBackground");
		this.gameUI.activeWindow = this.gameUI.GetWindow("CollectionsNVidiaWindow");
		this.CloseWindow();
	}
	

	private void OpenMusicCollectionsWindow()
	{
		if (!this.CheckOpen())
		{
			return;
		}
		this.gameUI.OpenWindow("CollectionsMusicWindow");
		this.gameUI.HideWindow("MenuBackground");
		this.gameUI.activeWindow = this.menu.collectionMusicWindow;
		this.CloseWindow();
	}

	public override void OnClose()
	{
		base.OnClose();
		ClearButtonListeners("CollectionsArt", HitPhase.up);
		ClearButtonListeners("CollectionsMusic", HitPhase.up);
		ClearButtonListeners("CollectionsNVidia", HitPhase.up);
		// Switches to the main menu state only when the window left active is not a
		// SubCollectionsWindow, so moving into a collection sub-window keeps the current menu
		// state.
		if (!(this.gameUI.activeWindow is SubCollectionsWindow))
		{
			this.gameUI.ChangeMenuState(GameUI.MenuState.mainMenu);
		}
	}
}
