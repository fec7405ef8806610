/// <summary>
/// Audio options window that only forwards open and close to SubOptionsWindow.
/// </summary>
public class OptionsAudioWindow : SubOptionsWindow
{
	public override void OnOpen()
	{
		base.OnOpen();
	}

	public override void OnClose()
	{
		base.OnClose();
	}
}
