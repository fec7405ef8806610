using UnityEngine;

/// <summary>
/// State of the run: the number of players, tokens and credits, the level to load next, and the
/// settings and progress that are saved.
///
/// Tokens are the player's wallet (4 in a new save). Inserting a token (UseToken) turns one into a
/// credit, up to 9 credits; a continue or a catcher play spends a credit (UseCredit).
/// </summary>
public static class GameInfo
{
    /// <summary>
    /// The story levels in order; a level that ends with nothing queued goes on to the next one.
    /// </summary>
    private static readonly string[] levels = { "1-1", "2-1", "3-1", "4-1", "5-1" };

    /// <summary>
    /// Seconds the Loader scene shows before the queued level loads.
    /// </summary>
    private const float loaderTime = 1f;

    private const int maxCredits = 9;

    private static int _playerCount = 1;
    private static int _tokens = 4;
    private static int _credits;
    private static string _nextLevel;
    private static int _lastLevel = -1;

    /// <summary>
    /// Level select (time trials) is unlocked; saved as "LevelSelectUnlocked".
    /// </summary>
    public static bool showTimeTrials;

    /// <summary>
    /// 1 or 2; player two exists only when it is 2.
    /// </summary>
    public static int PlayerCount
    {
        get { return _playerCount; }
    }

    /// <summary>
    /// The tokens the player holds, which can still be inserted as credits.
    /// </summary>
    public static int credits
    {
        get { return _tokens; }
    }

    /// <summary>
    /// Credits inserted and not spent yet (0 to 9).
    /// </summary>
    public static int CreditCount
    {
        get { return _credits; }
    }

    /// <summary>
    /// Starts a new run with this many players; stats left from an earlier run are dropped.
    /// </summary>
    public static void SetCurrentMode(byte players)
    {
        _playerCount = players;
        PlayerSpawner.ResetStats();
    }

    /// <summary>
    /// The kind of run; Story is the only one and nothing reads it back, so nothing is kept.
    /// </summary>
    public static void SetCurrentMode(GameMode mode)
    {
    }

    public static void SetTokensAndCredits(int tokens, int credits)
    {
        _tokens = tokens;
        _credits = credits;
    }

    /// <summary>
    /// Inserts a token: one token becomes a credit (saved at once) and the players hear
    /// TokensChanged. Refused with no tokens left or with 9 credits.
    /// </summary>
    public static bool UseToken()
    {
        if (_tokens <= 0 || _credits >= maxCredits)
            return false;

        _tokens--;
        _credits++;
        Save();
        // The wallet is shared: player one's events carry it to every listener, those registered
        // for Any included.
        if (PlayerSpawner._spawner)
            PlayerSpawner._spawner.SetEvent(Players.One, PlayerMessages.TokensChanged);
        return true;
    }

    /// <summary>
    /// Spends a credit (saved at once); false if there is none.
    /// </summary>
    public static bool UseCredit()
    {
        if (_credits <= 0)
            return false;

        _credits--;
        Save();
        return true;
    }

    /// <summary>
    /// Forgets the queued level, so the next run starts from the first one.
    /// </summary>
    public static void SetNextLevel()
    {
        _nextLevel = null;
        _lastLevel = -1;
    }

    /// <summary>
    /// Queues the scene to load next. Every caller passes false for skipLoader, so the Loader scene
    /// always shows first.
    /// </summary>
    public static void SetNextLevel(string scene, bool skipLoader)
    {
        _nextLevel = scene;
    }

    /// <summary>
    /// Loads the Loader scene, which shows while the queued level (or the first level) loads.
    /// </summary>
    public static void LoadLoaderScene()
    {
        Application.LoadLevel("Loader");
        Timer.CreateTimer(loaderTime, LoadNextLevel);
    }

    private static void LoadNextLevel()
    {
        string scene = _nextLevel ?? levels[0];
        _nextLevel = null;
        Application.LoadLevel(scene);
    }

    /// <summary>
    /// Ends the level (the screen is already faded out): saves, and goes to the queued level, or
    /// else to the level after the last story level played. The last level unlocks level select
    /// and returns to the menu.
    /// </summary>
    public static void LevelEnd()
    {
        int played = System.Array.IndexOf(levels, Application.loadedLevelName);
        if (played >= 0)
            _lastLevel = played;

        if (_nextLevel == null)
        {
            if (_lastLevel + 1 < levels.Length)
            {
                SetNextLevel(levels[_lastLevel + 1], false);
            }
            else
            {
                showTimeTrials = true;
                SetNextLevel("Menu", false);
            }
        }

        Save();
        UIController.Instance.SetState(GameState.Loader);
        LoadLoaderScene();
    }

    /// <summary>
    /// Restores what was saved: level select, tokens and credits, volumes and language.
    /// </summary>
    public static void Load()
    {
        if (SaveManager.HasData("LevelSelectUnlocked"))
            showTimeTrials = (bool)SaveManager.Load("LevelSelectUnlocked");
        if (SaveManager.HasData("Tokens"))
            SetTokensAndCredits((int)SaveManager.Load("Tokens"), (int)SaveManager.Load("Credits"));
        if (SaveManager.HasData("MusicVolume"))
        {
            MusicPlayer.musicVol = (float)SaveManager.Load("MusicVolume");
            if (MusicPlayer.GetMusic())
                MusicPlayer.GetMusic().SetVolume(MusicPlayer.musicVol);
        }
        if (SaveManager.HasData("SoundVolume"))
            SoundPlayer.soundVol = (float)SaveManager.Load("SoundVolume");
        if (SaveManager.HasData("Language"))
            Localizer.language = (SystemLanguage)System.Enum.Parse(typeof(SystemLanguage), (string)SaveManager.Load("Language"));
    }

    /// <summary>
    /// Saves progress, tokens and credits, and writes the save to disk.
    /// </summary>
    public static void Save()
    {
        SaveManager.Save("LevelSelectUnlocked", showTimeTrials);
        SaveManager.Save("Tokens", _tokens);
        SaveManager.Save("Credits", _credits);
        SaveManager.WriteToDisk();
    }

    public static void SaveLanguage()
    {
        SaveManager.Save("Language", Localizer.language.ToString());
    }
}
