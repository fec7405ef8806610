using UnityEngine;

/// <summary>
/// Holds the GameUI of each game state below its object and keeps it through level loads until
/// the code destroys it (before going back to the menu or the splash).
/// </summary>
public class UIController : MonoBehaviour
{
    /// <summary>
    /// The Resources path of the controller's prefab.
    /// </summary>
    public const string PrefabPath = "Prefabs/UI/UIController";

    public static UIController instance;

    /// <summary>
    /// The controller, brought up from its prefab when none exists.
    /// </summary>
    public static UIController Instance
    {
        get
        {
            if (instance == null)
            {
                Instantiate(Resources.Load(PrefabPath));
            }
            return instance;
        }
    }

    /// <summary>
    /// The GameUI of each GameState, in the enum's order; all start switched off.
    /// </summary>
    public GameUI[] stateUIs;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Switches the other states' GameUIs off, then this state's on, which makes it the live GameUI
    /// at once.
    /// </summary>
    public void SetState(GameState state)
    {
        for (int i = 0; i < stateUIs.Length; i++)
        {
            if (i != (int)state)
            {
                stateUIs[i].gameObject.SetActive(false);
            }
        }
        stateUIs[(int)state].gameObject.SetActive(true);
    }
}
