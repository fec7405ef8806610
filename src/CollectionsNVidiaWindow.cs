/*
 * Shows a collection whose entries come from the fixed artwork list instead of saved unlock data,
 * with wantsToSave cleared. Panels are built through an overridden BuildCollectionsPanel that
 * marks each one available, so every entry shows as unlocked. Choosing a panel sends its id, under
 * Collections/special/, to the art viewer and switches to that window.
 */
using UnityEngine;

/// <summary>
/// Art collection.
/// </summary>
public class CollectionsNVidiaWindow : SubCollectionsWindow {
	private ArtViewerWindow artViewer;
	
	/// <summary>
	/// Twenty fixed asset names. Each becomes one panel and is appended to the Collections/special/
	/// path when chosen.
	/// </summary>
	private string[] artwork = new string[]{ "ncomic_01", "ncomic_02", "ncomic_03", "ncomic_04", "ncomic_05",
		 "ncomic_06", "ncomic_07", "ncomic_08", "ncomic_09", "ncomic_10",
		 "ncomic_11", "ncomic_12", "ncomic_13", "ncomic_14", "ncomic_15",
		 "ncomic_16", "ncomic_17", "ncomic_18", "ncomic_19", "ncomic_20"};
	
	protected override void OnAwake() {
		// Cleared before base.OnAwake runs, so the base setup sees it.
		wantsToSave = false;
		// This copies availableCollections before base.OnAwake runs; OnStart sets it to the artwork
		// list again.
		savedCollectables = availableCollections;
		base.OnAwake ();
		// The list that base.OnAwake leaves behind is replaced with the fixed artwork names.
		availableCollections = artwork;
	}
	
	protected override void OnStart ()
	{
		if(hasFinishedInit) {
			return;
		}
		base.OnStart ();
		availableCollections = artwork;
		savedCollectables = availableCollections;
		PopulateCollectionWindow();
		UpdatePanelPositions();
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
	
	public override GameObject BuildCollectionsPanel(string panelName) {
		// The panel is created far off, at 1000 on each axis, then parented under this window and
		// added to panelList.
		GameObject go = GameObject.Instantiate(collectionPanel, Vector3.one * 1000, Quaternion.identity) as GameObject;
		UICollectionsPanel panel = go.GetComponent<UICollectionsPanel>();
		
		go.transform.parent = transform;
		panelList.Add(go);

		// Set before UpdatePanelInfo and GetCollectionThumb, so both treat the entry as unlocked.
		panel.isAvailable = true;

		panel.UpdatePanelInfo(panelName);
		
		panel.thumbSprite.sprite = GetCollectionThumb(panelName, panel.isAvailable);

		// The button key is "k" followed by the panel name. The same key is used to attach the
		// listener.
		ButtonList.Add("k" + panelName, go.GetComponent<UIButton>());
		// The delegate captures panel and go, so panel.targetAsset is read when the button is
		// released, not when the panel is built.
		AddButtonListener("k" + panelName, delegate { ActivatePanel(panel.targetAsset, go); }, HitPhase.up);	

			return panel.gameObject;
	}
	
	public override void ActivatePanel (string assetID, GameObject panelToActivate) {
		base.ActivatePanel (assetID, panelToActivate);
		mainmenu.activeWindow = mainmenu.artViewerWindow;
		// Must be set before OpenWindow, because the viewer loads the sprite in its OnOpen.
		artViewer.spritePath = "Collections/special/" + assetID;
		mainmenu.OpenWindow(MainMenu.ArtViewer);
		CloseWindow();
	}
}
