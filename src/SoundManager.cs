/*
 * Stores the music and sound-effect switches as PlayerPrefs ints (0 off, anything above 0 on, on
 * by default), and applies them through the music source's mute flag and by skipping PlayOneShot
 * on the effects source when off.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public AudioSource music;
    public AudioSource sounds;

    public virtual void Start() { music.mute = !GetMusicEnabled(); music.Play(); }

    public virtual bool GetMusicEnabled() { return PlayerPrefs.GetInt("MusicEnabled", 1) > 0; }

    public virtual bool GetSoundsEnabled() { return PlayerPrefs.GetInt("SoundsEnabled", 1) > 0; }

    public virtual void MusicSwitch() { PlayerPrefs.SetInt("MusicEnabled", GetMusicEnabled() ? 0 : 1); music.mute = !GetMusicEnabled(); }

    public virtual void SoundsSwitch() { PlayerPrefs.SetInt("SoundsEnabled", GetSoundsEnabled() ? 0 : 1); }

    public virtual void PlaySound(AudioClip clip) { if (GetSoundsEnabled()) { sounds.PlayOneShot(clip); } }
}
