/*
 * Plays one-shot sound effects and crossfading looped clips, with music and sound volume levels
 * persisted in PlayerPrefs. Instance finds or creates the single manager. Each looped clip gets
 * its own AudioSource, wrapped in a LevelAudio that FixedUpdate steps through fades. A source's
 * volume is its fade volume multiplied by the music or sound level.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour
{
    private static SoundManager instance = null;
    private AudioSource mainAudioSource;
    private bool needUpdateVolume = false;
    private List<LevelAudio> loopSounds = new List<LevelAudio>();
    private Dictionary<AudioClip, LevelAudio> dictionaryOfLevelAudio = new Dictionary<AudioClip, LevelAudio>();
    private float musicVolume = 1f;
    private float soundVolume = 1f;

    public static SoundManager Instance()
    {
        if (instance == null)
        {
            instance = FindObjectOfType(typeof(SoundManager)) as SoundManager;
            if (instance == null)
            {
                GameObject s = new GameObject("SoundManager");
                instance = s.AddComponent<SoundManager>();
            }
        }
        return instance;
    }

    private void Awake()
    {
        // Both levels default to 0.7 when nothing is stored.
        musicVolume = PlayerPrefs.GetFloat("musicVolume", 0.7f);
        soundVolume = PlayerPrefs.GetFloat("soundVolume", 0.7f);
        mainAudioSource = base.gameObject.AddComponent<AudioSource>();
    }

    public void PlayLoop(AudioClip clip, float volume, bool withFade, bool isSound, bool isLoop)
    {
        // A clip that is already known fades from its current volume to the new one over 0.3
        // seconds and is replayed on its existing source. A new clip gets its own source and
        // starts from zero.
        if (dictionaryOfLevelAudio.ContainsKey(clip))
        {
            LevelAudio curAudio = dictionaryOfLevelAudio[clip];
            curAudio.SetVolume(volume, 0.3f);
            curAudio.Play(isLoop);
            curAudio.isSound = isSound;
        }
        else
        {
            LevelAudio newLevelAudio = new LevelAudio();
            AudioSource newAudioSource = base.gameObject.AddComponent<AudioSource>();
            newLevelAudio.source = newAudioSource;
            newLevelAudio.currentClip = clip;
            newLevelAudio.fadeStartVolume = 0;
            newLevelAudio.fadeStopVolume = volume;
            newLevelAudio.isFading = withFade;
            newLevelAudio.isSound = isSound;

            loopSounds.Add(newLevelAudio);
            dictionaryOfLevelAudio[clip] = newLevelAudio;

            newLevelAudio.Play(isLoop);
        }
    }

    public void StopLoopSound(AudioClip clip, bool withFade)
    {
        if (dictionaryOfLevelAudio.ContainsKey(clip))
        {
            LevelAudio currentLevelAudio = dictionaryOfLevelAudio[clip];
            // Fades the clip to silence over 0.3 seconds without calling Stop on its source.
            currentLevelAudio.SetVolume(0f, 0.3f);
        }
    }

    public void StopAllLoopSounds()
    {
        foreach (var kvp in dictionaryOfLevelAudio)
        {
            LevelAudio audio = kvp.Value;
            audio.SetVolume(0, 1);
        }
    }

    public void PlaySound(AudioClip sound, float volume = 1f)
    {
        // One shared source plays all one-shot sounds, scaled by the sound level.
        mainAudioSource.volume = volume * Instance().GetSoundVolume();
        mainAudioSource.PlayOneShot(sound);
    }

    public void PlaySoundFromArray(AudioClip[] clips, float volume)
    {
        if (clips != null && clips.Length > 0)
        {
            int clipIndex = UnityEngine.Random.Range(0, clips.Length);
            PlaySound(clips[clipIndex], volume);
        }
        else
        {
            Debug.LogWarning("SoundManager :: Trying to play null or empty clips array");
        }
    }

    public void PlayMusic(AudioClip clip)
    {
        PlayLoop(clip, 1f, true, false, true);
        Debug.Log("Play music: " + clip);
    }

    private void FixedUpdate()
    {
        foreach (LevelAudio audio in loopSounds)
        {
            // After Apply, every loop is recalculated once so that a changed level reaches sources
            // that are not fading.
            if (audio.isFading || needUpdateVolume)
                audio.CalculateVolume(Time.fixedDeltaTime);
        }
        needUpdateVolume = false;
    }

    private class LevelAudio
    {
        public AudioSource source;

        public AudioClip currentClip;

        public bool isFading;

        public float fadeStopVolume;

        public float fadeStartVolume;

        public float fadeWeight;

        public float fadeTime = 0.5f;

        public bool isSound = true;

        public void Play(bool isLoop)
        {
            source.clip = currentClip;
            source.loop = isLoop;
            CalculateVolume(0);
            source.Play();
        }

        public void SetVolume(float vol, float time)
        {
            // Starts the new fade from the volume currently heard. Interrupting a fade from 0 to 1
            // at weight 0.4 restarts it from 0.4, with no jump.
            fadeStartVolume = Mathf.Lerp(fadeStartVolume, fadeStopVolume, fadeWeight);
            fadeStopVolume = vol;
            fadeTime = time;
            fadeWeight = 0;
            isFading = true;
        }

        public void CalculateVolume(float dt)
        {
            float v = 1;
            if (isSound)
            {
                v = SoundManager.Instance().GetSoundVolume();
            }
            else
            {
                v = SoundManager.Instance().GetMusicVolume();
            }
            float volume = 1;

            if (isFading)
            {
                // Mathf.Lerp clamps its weight, so a fadeWeight past 1 holds the end volume. A
                // fade of 0.5 at a music level of 0.7 gives a source volume of 0.35.
                fadeWeight += dt / fadeTime;
                if (fadeWeight >= 1)
                {
                    isFading = false;
                }

                volume = Mathf.Lerp(fadeStartVolume, fadeStopVolume, fadeWeight);
            }
            else
            {
                volume = fadeStopVolume;
            }
            source.volume = volume * v;

        }
    }

    public void Apply()
    {
        PlayerPrefs.SetFloat("musicVolume", musicVolume);
        PlayerPrefs.SetFloat("soundVolume", soundVolume);

        needUpdateVolume = true;
    }

    public void SetMusicVolume(float volume)
    {
        musicVolume = volume;
        Apply();
    }

    public void SetSoundVolume(float volume)
    {
        soundVolume = volume;
        Apply();
    }

    public float GetMusicVolume()
    {
        return musicVolume;
    }

    public float GetSoundVolume()
    {
        return soundVolume;
    }

    public void StopAll()
    {
        foreach (LevelAudio audio in loopSounds)
        {
            audio.SetVolume(0, 0.6f);
        }
    }
}
