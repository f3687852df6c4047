// Stands in for the SoundManager audio plug-in (the audio device): keeps the music and effects
// volumes and logs each effect played while the effects volume is above 0.
using UnityEngine;

public class SoundManager
{
    static float volumeMusic = 1f;
    static float volumeSFX = 1f;

    public static void SetVolumeMusic(float volume) { volumeMusic = volume; }
    public static void SetVolumeSFX(float volume) { volumeSFX = volume; }
    public static void PlaySFX(AudioClip clip) { PlaySFX(clip, false, 0f, 1f); }

    public static void PlaySFX(AudioClip clip, bool loop, float delay, float volume)
    {
        if (volumeSFX > 0f) Debug.Log("Sound " + clip.name);
    }
}
