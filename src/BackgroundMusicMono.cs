/*
 * Plays a looping background music clip from an AudioSource added at startup. It starts at a
 * volume of 0.1, takes the master listener volume from the saved overall-audio option, and tears
 * itself down once the game state reaches Over.
 */
using System;
using System.Xml.XPath;

using UnityEngine;

public class BackgroundMusicMono : SingletonMonoBehaviour<BackgroundMusicMono>
{
    protected void Start()
    {
        // The saved option is capped at 1, so a stored 1.4 sets AudioListener.volume to 1.
        AudioListener.volume = Mathf.Min(GamePrefs.GetFloat(EnumGamePrefs.OptionsOverallAudioVolumeLevel), 1f);
        // The source is added by type name, and the base.audio calls below then act on this new
        // AudioSource.
        base.gameObject.AddComponent("AudioSource");
        this.audioListener = base.GetComponent<AudioListener>();
        base.audio.volume = .1f;
        this.currentVolume = .1f;
        base.audio.clip = this.backgroundMusicClip;
        base.audio.loop = true;
        base.audio.Play();
        this.fadeState = BackgroundMusicMono.FadeState.FadeIn;
        this.fadeCounter = 0;
        // The object moves to the first enabled listener found, so the music plays at the
        // listener's position.
        foreach (AudioListener audioListener in UnityEngine.Object.FindObjectsOfType(typeof(AudioListener)) as AudioListener[])
        {
            if (audioListener.enabled)
            {
                base.transform.position = audioListener.transform.position;
                break;
            }
        }
        return;
    }
    


    protected void Update()
    {
        int num = GameStats.GetInt(EnumGameStats.GameState);
        // The music plays until the game is over; then the clip is unloaded and the object destroyed.
        if (num != (int)EnumGameState.Over)
        {
            return;
        }
        Resources.UnloadAsset(this.backgroundMusicClip);
        UnityEngine.Object.Destroy(base.gameObject);
        return;
    }


    private float currentVolume;


    public AudioClip backgroundMusicClip;

    private AudioListener audioListener;

    private BackgroundMusicMono.FadeState fadeState = BackgroundMusicMono.FadeState.None;

    private int fadeCounter;

    private bool isFading;


    private enum FadeState
    {

        None,

        FadeIn,

        FadeOut
    }
}
