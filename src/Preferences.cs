/// <summary>
/// PlayerPrefs keys of the audio switches, and the full volumes they restore.
/// </summary>
public static class Preferences
{
	public const string PREF_MUSIC_ON = "MusicOn";
	public const string PREF_SOUND_ON = "SoundOn";

	public const float MAX_VOLUME_MUSIC = 1f;
	public const float MAX_VOLUME_SFX = 1f;
}
