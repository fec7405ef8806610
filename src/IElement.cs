using UnityEngine;

/// <summary>
/// Anything a window holds by name: a window, a button or a value field.
/// </summary>
public interface IElement
{
    /// <summary>
    /// The name it is registered under (its GameObject's name).
    /// </summary>
    string Identifier { get; }

    GameObject gameObject { get; }
}
