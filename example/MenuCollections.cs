using UnityEngine;

/// <summary>
/// The collections windows of the main menu (hub, art, music, special set, art viewer) and the
/// prefabs and art they load.
/// </summary>
public static class MenuCollections
{
	const string Master = "Collections/MasterCollections";

	/// <summary>Blank thumbnails and pictures for every entry, and a music track for each music entry.</summary>
	public static void Register()
	{
		GameCollection master = Resources.Load<GameCollection>(Master);
		foreach (string id in master.ArtCollection)
		{
			Build.Art("Collections/artwork_thumbs/" + id);
			Build.Art("Collections/artwork/" + id);
		}
		// Paths ignore case, so "Collections/Music/M02" is the same track.
		foreach (string id in master.MusicCollection)
		{
			Build.Art("Collections/music_thumbs/" + id);
			Build.Music("Collections/music/" + id, id);
		}
		for (int i = 1; i <= 20; i++)
		{
			Build.Art("Collections/special_thumbs/ncomic_" + i.ToString("00"));
			Build.Art("Collections/special/ncomic_" + i.ToString("00"));
		}
		Build.Art("Collections/artwork_thumbs/Unknown");
		Build.Art("Collections/music_thumbs/Unknown");
	}

	public static void AddTo(MainMenu menu)
	{
		Transform ui = menu.transform;

		// The hub: art, music and the special set in a row, Back below, and the two counters.
		CollectionsWindow hub = Build.Window<CollectionsWindow>("CollectionsWindow", ui);
		hub.startingButtonName = "CollectionsArt";
		Build.Button("CollectionsArt", hub, -1f, 0f);
		Build.Button("CollectionsMusic", hub, 0f, 0f);
		Build.Button("CollectionsNVidia", hub, 1f, 0f);
		Build.Button("BackButton", hub, 0f, -2f);
		hub.gameCollection = Resources.Load<GameCollection>(Master);
		hub.mArtCounterText = Build.Add<TextMesh>("ArtCounter", hub.transform);
		hub.mMusicCounterText = Build.Add<TextMesh>("MusicCounter", hub.transform);

		// The tile windows lay their tiles out in the collections camera's view; Back sits at its top left.
		GameObject tile = Panel<UICollectionsPanel>("CollectionPanel");
		GameObject track = Panel<UIMusicCollectionsPanel>("MusicPanel");
		track.GetComponent<UIMusicCollectionsPanel>().soundTestButton = Build.Obj("SoundTest", track.transform);
		Grid<CollectionsArtWindow>("CollectionsArtWindow", ui, tile);
		Grid<CollectionsMusicWindow>("CollectionsMusicWindow", ui, track);
		Grid<CollectionsNVidiaWindow>("CollectionsNVidiaWindow", ui, tile);

		// The viewer zooms ArtTransform and pans the picture inside it, 2 units a second.
		ArtViewerWindow viewer = Build.Window<ArtViewerWindow>("ArtViewerWindow", ui);
		viewer.mScrollSpeed = 2f;
		viewer.artSpriteObject = Build.Add<SpriteRenderer>("ArtSprite", Build.Obj("ArtTransform", viewer.transform).transform).gameObject;
	}

	/// <summary>A tile prefab: a button with the panel script and its thumbnail.</summary>
	static GameObject Panel<T>(string name) where T : UICollectionsPanel
	{
		GameObject prefab = Engine.CreatePrefab(name);
		prefab.AddComponent<UIButton>();
		prefab.AddComponent<T>().thumbSprite = Build.Add<SpriteRenderer>("Thumb", prefab.transform);
		return prefab;
	}

	static void Grid<T>(string name, Transform ui, GameObject panel) where T : SubCollectionsWindow
	{
		T window = Build.Window<T>(name, ui);
		Build.Button("BackButton", window, 1005f, 984.5f);
		Build.Text("CollectionLabel", window);
		window.collectionPanel = panel;
	}
}
