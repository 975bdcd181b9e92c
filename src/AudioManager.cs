/*
 * The two enums name sounds that the manager, found in the scene once and cached, can start. Each
 * play method sets the clip for the value on its source and plays it. The muted flag makes both
 * play methods return early. Mute(true) also stops both sources, while Mute(false) only clears the
 * flag, so nothing restarts until the next play call.
 */
using UnityEngine;

public enum Music
{
    CHIPS
}

public enum Effects
{
    COIN_ANIMATION
}

/// <summary>
/// Plays the chip sounds, the effects and the wheel's spin sound, and mutes them all.
/// </summary>
public class AudioManager : MonoBehaviour
{
    private static AudioManager audioManager;

    public AudioSource musicSource;
    public AudioSource effectsSource;
    public AudioSource wheelSpinSound;

    public AudioClip chipsClip;
    public AudioClip coinAnimationClip;
    public AudioClip wheelSoundClipTC;
    public AudioClip wheelSoundClipJJ;
    public AudioClip wheelSoundClipAB;
    public AudioClip wheelSpinSTW;
    public AudioClip wheelR;

    public bool muted;

    public static AudioManager Instance
    {
        get
        {
            if (audioManager == null)
            {
                audioManager = FindObjectOfType<AudioManager>();
            }
            return audioManager;
        }
    }

    public void PlayMusic(Music music)
    {
        if (muted)
        {
            return;
        }
        // A value with no case keeps the source's current clip and plays it again.
        switch (music)
        {
            case Music.CHIPS: musicSource.clip = chipsClip; break;
        }
        musicSource.Play();
    }

    public void PlayEffects(Effects effect)
    {
        if (muted)
        {
            return;
        }
        switch (effect)
        {
            case Effects.COIN_ANIMATION: effectsSource.clip = coinAnimationClip; break;
        }
        effectsSource.Play();
    }

    public void StopMusic()
    {
        musicSource.Stop();
    }

    public void StopEffects()
    {
        effectsSource.Stop();
    }

    public void Mute(bool mute)
    {
        muted = mute;
        if (mute)
        {
            StopMusic();
            StopEffects();
        }
    }
}
