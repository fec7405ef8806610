using UnityEngine;

/// <summary>
/// Base for the scripts that turn a character to face where it looks; it adds nothing itself.
/// </summary>
public class LookerBase : MonoBehaviour
{
}
