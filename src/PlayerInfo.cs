/// <summary>
/// Voice of a Wonder form: DI_Wonder is Momoko's (player one), DI_WonderMom is Mama's (player two).
/// </summary>
public class PlayerInfo
{
	public static readonly PlayerInfo DI_Wonder = new PlayerInfo(Players.One);
	public static readonly PlayerInfo DI_WonderMom = new PlayerInfo(Players.Two);

	private Players voice;

	private PlayerInfo(Players voice)
	{
		this.voice = voice;
	}

	/// <summary>
	/// Calls out the change into Wonder form.
	/// </summary>
	public void WonderIdle()
	{
		SoundPlayer.PlaySound(PlayerSounds.GetActionEntryVoice(PlayerSounds.PlayerSoundActions.Henshin, voice));
	}
}
