using UnityEngine;

/// <summary>
/// Feel free to delete this, this is just an example of how to start the main menu at start.
/// </summary>
public class MenuStarter : MonoBehaviour {
    void Awake()
    {
        // Restores time in case an earlier pause left it stopped.
        PauseManager.UnpauseAll(); //add unpausing to some part of the code, because all the pausing in debug might of left a timescale = 0 
        UIController.Instance.SetState(GameState.MainMenu); //so we don't use a callback system or anything important like that....we just need to start the menu
    }
}
