using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sound singleton that persists across scenes. The PlayerPrefs key "sound" set to 0 means sound is
/// on, and a missing key also reads as 0. The background track is started or paused only in Awake,
/// so later changes to the setting need StopBackgoundSound or PlayBackgoundSound to be called.
/// </summary>
public class SoundManagerController : MonoBehaviour {
    public static SoundManagerController Instance;
    public List<AudioSource> AudioSources;
    public AudioSource BackgroundSound;
    public AudioClip Jump, doubleJump, Danhthuong, rasengan, untill, playerDie, click,
        khoacat, anxu, DamDat, btnLuot, AnMana_Mau, bossDie, chonboss, bgBoss, bgEnless;
    public SoundManagerController()
    {
        
    }

    // Use this for initialization
    void Awake () {
	    // Unity converts the instance to false once it is destroyed, so a copy that arrives with a
	    // reloaded scene is removed and the first one stays.
	    if(Instance)
        {
            DestroyImmediate(this.gameObject);
        }
        else
        {
            DontDestroyOnLoad(this.gameObject);
            Instance = this;
            if(PlayerPrefs.GetInt("sound") == 0)
            {
                PlayBackgoundSound();
            }
            else
            {
                StopBackgoundSound();
            }
        }
	}
    public void PlaySound(AudioClip audio)
    {
        // Returns quietly when "sound" is anything other than 0.
        if(PlayerPrefs.GetInt("sound") != 0)
        {
            return;
        }
        GetAudioSource(audio);
    }
    /// <summary>
    /// Reuses the first idle source; when every source is busy it adds a new one.
    /// </summary>
    public void GetAudioSource(AudioClip sound)
    {
        foreach (AudioSource audiosource in AudioSources)
        {
            if(!audiosource.isPlaying)
            {
                audiosource.clip = sound;
                audiosource.Play();
                return;
            }
        }
        // The list only grows, so it ends up as large as the greatest number of sounds that have
        // played at once.
        AudioSource audio = gameObject.AddComponent<AudioSource>();
        audio.clip = sound;
        audio.Play();
        AudioSources.Add(audio);
    }
    public void StopBackgoundSound()
    {
            BackgroundSound.Pause();
    }
    public void PlayBackgoundSound()
    {
            BackgroundSound.Play();
    }
}
