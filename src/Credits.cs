using UnityEngine;

/// <summary>
/// The staff roll: plain text lines that scroll up while the window it sits in (its parent) is
/// open.
/// </summary>
public class Credits : MonoBehaviour
{
    public string[] lines;

    public float linesPerSecond = 1.0f;

    /// <summary>
    /// How far the roll has moved, in lines; the line at this index is at the top.
    /// </summary>
    public float scroll;

    private UIWindow window;

    void Awake()
    {
        window = transform.parent.GetComponent<UIWindow>();
    }

    void Update()
    {
        if (window.isOpen)
        {
            scroll = Mathf.Min(scroll + linesPerSecond * Time.deltaTime, lines.Length);
        }
    }

    /// <summary>
    /// Starts the roll again from the first line.
    /// </summary>
    public void Reset()
    {
        scroll = 0.0f;
    }
}
