using UnityEngine;

/// <summary>
/// HUD display of the tokens left and the credits inserted. One per game scene.
/// </summary>
public class TokenCounter : MonoBehaviour
{
    public static TokenCounter Instance;

    public TextMesh tokenText;
    public TextMesh creditText;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        CheckTokens();
        PlayerSpawner.RegisterForEvent(Players.Any, PlayerMessages.TokensChanged, CheckTokens);
    }

    /// <summary>
    /// Shows the current counts.
    /// </summary>
    public void CheckTokens()
    {
        tokenText.text = GameInfo.credits.ToString();
        creditText.text = GameInfo.CreditCount.ToString();
    }
}
