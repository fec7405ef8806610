/*
 * Shows the music collection. It restores the unlocked entries saved under "MusicCollection" and
 * builds panels from the master music collection. Choosing a panel plays the prefab loaded from
 * Collections/music/ plus the asset id, while this window stays open.
 */
using UnityEngine;

/// <summary>
/// Music collection.
/// </summary>
public class CollectionsMusicWindow : SubCollectionsWindow {
	
	protected override void OnAwake() {
		base.OnAwake ();
		if(SaveManager.HasData("MusicCollection")) {
			collectionsUnlocked = GameCollection.UnpackCollection(SaveManager.Load("MusicCollection") as string);
		}
	}
	
	protected override void OnStart ()
	{
		if(hasFinishedInit) {
			return;
		}
		base.OnStart ();
		if(SetCollection(masterCollection.MusicCollection)) {
			PopulateCollectionWindow();
			UpdatePanelPositions();
		}
	}
	
	public override void OnOpen ()
	{
		base.OnOpen ();
		// Panel and page layout is refreshed only before setup finishes. The button map and
		// starting selection are rebuilt on every open.
		if(!hasFinishedInit) {
			UpdatePanelPositions();
			UpdatePagePositions();
		}
		
		BuildButtonMap();
		SetActiveButton(startingButtonName);
	}
	
	public override void ActivatePanel (string assetID, GameObject panelToActivate)
	{
		base.ActivatePanel (assetID, panelToActivate);
		playSongs = true;
		// Resources.Load returns null when no asset exists at that path.
		MusicPlayer.PlayMusic(Resources.Load("Collections/music/" + assetID) as GameObject, 0.0f);
	}
}
