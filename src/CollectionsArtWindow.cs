/*
 * Shows the art collection. On awake it restores the unlocked entries saved under "ArtCollection".
 * On start it builds panels from the master art collection. Choosing a panel hands the artwork
 * path to the art viewer and switches to it.
 */
using UnityEngine;

/// <summary>
/// Art collection.
/// </summary>
public class CollectionsArtWindow : SubCollectionsWindow {
	private ArtViewerWindow artViewer;
	
	protected override void OnAwake() {
		base.OnAwake ();
		if(SaveManager.HasData("ArtCollection")) {
			collectionsUnlocked = GameCollection.UnpackCollection(SaveManager.Load("ArtCollection") as string);
		}
	}
	
	protected override void OnStart ()
	{
		// Returns at once when setup has already finished, so panels are not built twice.
		if(hasFinishedInit) {
			return;
		}
		base.OnStart ();
		if(SetCollection(masterCollection.ArtCollection)) {
			PopulateCollectionWindow();
			UpdatePanelPositions();
		}
	}
	
	public override void OnOpen ()
	{
		base.OnOpen ();
		if(hasFinishedInit) {
			return;
		}
		// artViewer is fetched only while hasFinishedInit is false. ActivatePanel depends on it.
		artViewer = mainmenu.artViewerWindow as ArtViewerWindow;
		if(!hasFinishedInit) {
			UpdatePanelPositions();
		}
		
		UpdatePagePositions();
		
		BuildButtonMap();
		SetActiveButton(startingButtonName);
	}
	
	public override void ActivatePanel (string assetID, GameObject panelToActivate)
	{
		base.ActivatePanel (assetID, panelToActivate);
		mainmenu.activeWindow = mainmenu.artViewerWindow;
		// The path must be set before OpenWindow, because the viewer loads the sprite in its
		// OnOpen.
		artViewer.spritePath = "Collections/artwork/" + assetID;
		mainmenu.OpenWindow(MainMenu.ArtViewer);
		CloseWindow();
	}
}
