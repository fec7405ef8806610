using UnityEngine;

/// <summary>
/// Per-level settings and the horizontal bounds that the camera and the players stay within. One
/// per level scene; it must wake before the scripts that read it in their Awake. It starts the
/// level (fade-in, music, a fresh HUD, the intro) and ends it when player one reaches the exit.
/// </summary>
public class LevelInfo : MonoBehaviour
{
	[System.Serializable]
	public class Settings
	{
		/// <summary>
		/// Whether the level opens with the level name and begin message.
		/// </summary>
		public bool enableLevelIntro = true;

		/// <summary>
		/// A player falling below this height has fallen into a pit.
		/// </summary>
		public float pitHeight = -10f;

		/// <summary>
		/// A player reaching this x has finished the level.
		/// </summary>
		public float exitPosition = Mathf.Infinity;
	}

	[System.Serializable]
	public class LevelBounds
	{
		public float leftBounds;
		public float rightBounds;

		/// <summary>
		/// The bounds as (left, right).
		/// </summary>
		public Vector2 GetBounds()
		{
			return new Vector2(leftBounds, rightBounds);
		}

		/// <summary>
		/// Restores bounds given as (left, right).
		/// </summary>
		public void SetBounds(Vector2 bounds)
		{
			leftBounds = bounds.x;
			rightBounds = bounds.y;
		}

		/// <summary>
		/// Locks the bounds to what the game camera shows now.
		/// </summary>
		public void SetBounds()
		{
			float center = GameCamera.singleton.cameraCenter.x;
			leftBounds = center - GameCamera.singleton.viewWidth;
			rightBounds = center + GameCamera.singleton.viewWidth;
		}
	}

	public static LevelInfo singleton;

	public Settings levelData = new Settings();
	public LevelBounds levelBounds = new LevelBounds();

	/// <summary>
	/// The level's music prefab.
	/// </summary>
	public GameObject music;

	private GameHUDBase hud;

	/// <summary>
	/// The settings of the current level (the defaults until a level scene has woken: the level HUD
	/// starts as soon as the UI goes to the Loader state, before the level loads).
	/// </summary>
	public static Settings LevelData = new Settings();

	void Awake()
	{
		singleton = this;
		LevelData = levelData;

		ScreenFader.FadeScreen(Color.white, 1f, null);
		MusicPlayer.PlayMusic(music, 0f);

		// Each level gets the HUD afresh, so that it starts with this level's players.
		if (UIController.instance)
		{
			UIController.instance.gameObject.SetActive(false);
			Destroy(UIController.instance.gameObject);
			UIController.instance = null;
		}
		UIController.Instance.SetState(GameState.Loader);
		hud = (GameHUDBase)GameUI.Instance;
		hud.transform.FindChild(GameHUDBase.goIndicatorWindow).gameObject.SetActive(true);
	}

	void Start()
	{
		if (levelData.enableLevelIntro)
			hud.BeginLevel();
		PlayerSpawner.RegisterForEvent(Players.One, PlayerMessages.FinishedLevel, EndLevel);
	}

	/// <summary>
	/// Shows the end message, then fades out and goes on to the next level.
	/// </summary>
	private void EndLevel()
	{
		hud.EndLevel();
		ScreenFader.FadeScreen(Color.clear, 2f, GameInfo.LevelEnd);
	}
}
