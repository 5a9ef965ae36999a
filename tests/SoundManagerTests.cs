using UnityEngine;
using Xunit;

public class SoundManagerTests : GameTest
{
    [Fact]
    public void SwitchesKeptInPlayerPrefsAndSoundsSilentWhileOff()
    {
        LoadGame();
        var soundManager = Find<SoundManager>("SoundManager");
        soundManager.MusicSwitch();
        soundManager.SoundsSwitch();
        PlayerPrefs.Open(prefsFile);
        Assert.False(soundManager.GetMusicEnabled());
        Assert.False(soundManager.GetSoundsEnabled());
        Assert.True(soundManager.music.mute);
        Engine.Show();
        soundManager.PlaySound(new AudioClip("splat"));
        Assert.DoesNotContain("sound splat", Engine.Show());
        soundManager.SoundsSwitch();
        soundManager.PlaySound(new AudioClip("splat"));
        Assert.Contains("sound splat", Engine.Show());
    }
}
