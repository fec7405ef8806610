/// <summary>
/// MonoBehaviour with empty Start and Update, so it adds no behaviour.
/// </summary>
public class MiscMenuWindow : UnityEngine.MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
