using UnityEngine;

/// <summary>
/// A picture (texture or sprite), registered with its window under its GameObject's name. Its size
/// is the object's scale in world units.
/// </summary>
public class UIIcon : MonoBehaviour, IElement
{
    /// <summary>
    /// The picture shown; null shows nothing.
    /// </summary>
    public Object image;

    public string Identifier { get { return name; } }

    public float width
    {
        get { return transform.localScale.x; }
        set { transform.localScale = new Vector3(value, transform.localScale.y, transform.localScale.z); }
    }

    public float height
    {
        get { return transform.localScale.y; }
        set { transform.localScale = new Vector3(transform.localScale.x, value, transform.localScale.z); }
    }
}
