/*
 * Works as an on/off button for either music or sound effects, chosen by isMusic. The saved flag
 * lives in PlayerPrefs and defaults to 1 (on). Start applies it, and each click flips it, sets the
 * SoundManager volume to its maximum or to 0, and fades the widget to half alpha while muted.
 */
using UnityEngine;

public class AudioController : MonoBehaviour {
	public bool isMusic;
	/// <summary>
	/// Holds the fade tween made when muting; the unmute branches reuse it to bring the widget back
	/// to its starting alpha.
	/// </summary>
	private TweenAlpha ta;

	// Use this for initialization
	void Start () 
	{
		if(isMusic == true)
		{
			int active = PlayerPrefs.GetInt (Preferences.PREF_MUSIC_ON, 1);
			if(active == 1) SoundManager.SetVolumeMusic(Preferences.MAX_VOLUME_MUSIC);
			else 
			{
				SoundManager.SetVolumeMusic(0);
				ta = TweenAlpha.Begin(gameObject, 0.5f, 0.5f);
			}
		}
		else
		{
			int active = PlayerPrefs.GetInt (Preferences.PREF_SOUND_ON, 1);
			if(active == 1) SoundManager.SetVolumeSFX(Preferences.MAX_VOLUME_SFX);
			else 
			{
				SoundManager.SetVolumeSFX(0);
				ta = TweenAlpha.Begin(gameObject, 0.5f, 0.5f);
			}
		}
	}

	void OnClick()
	{
		if(isMusic == true)
		{
			// The flag is read again on every click, so PlayerPrefs is the only record of the
			// current state.
			int active = PlayerPrefs.GetInt (Preferences.PREF_MUSIC_ON, 1);
			if(active == 1) 
			{
				SoundManager.SetVolumeMusic(0);
				ta = TweenAlpha.Begin(gameObject, 0.5f, 0.5f);
				PlayerPrefs.SetInt(Preferences.PREF_MUSIC_ON, 0);
			}
			else 
			{
				SoundManager.SetVolumeMusic(Preferences.MAX_VOLUME_MUSIC);
				ta.ResetToBeginning();
				PlayerPrefs.SetInt(Preferences.PREF_MUSIC_ON, 1);
			}
		}
		else
		{
			int active = PlayerPrefs.GetInt (Preferences.PREF_SOUND_ON, 1);
			if(active == 1) 
			{
				SoundManager.SetVolumeSFX(0);
				ta = TweenAlpha.Begin(gameObject, 0.5f, 0.5f);
				PlayerPrefs.SetInt(Preferences.PREF_SOUND_ON, 0);
			}
			else 
			{
				SoundManager.SetVolumeSFX(Preferences.MAX_VOLUME_SFX);
				ta.ResetToBeginning();
				PlayerPrefs.SetInt(Preferences.PREF_SOUND_ON, 1);
			}
		}
	}
}
