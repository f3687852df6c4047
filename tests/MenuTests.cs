using UnityEngine;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void MusicAndSoundSwitches()
    {
        Run("click Music", "wait 1");
        Assert.Equal(0.5f, Get<UIWidget>("Music").alpha, 2);
        Assert.Equal(0, PlayerPrefs.GetInt(Preferences.PREF_MUSIC_ON, 1));
        Run("click Music");
        Assert.Equal(1f, Get<UIWidget>("Music").alpha, 2);
        Assert.Equal(1, PlayerPrefs.GetInt(Preferences.PREF_MUSIC_ON, 1));
        Assert.Contains("Sound click", Log);
    }
}
