/*
 * Keeps one SoundManager alive across scene loads and plays named clips through AudioSources added
 * to its own object. Awake creates one source per SoundClass, using that entry's clip, loop,
 * volume and play-on-awake settings. PlaySound reuses an idle source of the first entry with a
 * matching name, or adds another source, so the same clip can overlap with itself. Entry 0 serves
 * as background music and is started in Start.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class SoundClass
{
    public AudioClip Clip;
    public bool IsLoop;
    public string SoundName = "Sound";
    [HideInInspector]
    public List<AudioSource> _sources = new List<AudioSource>();

    [Range(0f, 1f)]
    public float Volume = 1f;
    public bool PlayOnAwake;
}

public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;
    public List<SoundClass> Sounds = new List<SoundClass>();


    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else if (instance != this)
        {
            // A second copy destroys itself and returns before adding any sources.
            Destroy(this.gameObject);
            return;
        }


        for (int i = 0; i < Sounds.Count; i++)
        {
            AudioSource _source = gameObject.AddComponent<AudioSource>();
            _source.playOnAwake = Sounds[i].PlayOnAwake;
            _source.loop = Sounds[i].IsLoop;
            _source.clip = Sounds[i].Clip;
            _source.volume = Sounds[i].Volume;
            Sounds[i]._sources.Add(_source);

            if (Sounds[i].PlayOnAwake)
            {
                // Index 0 is the source just added, since Awake adds exactly one per entry.
                Sounds[i]._sources[0].Play();
            }
        }
    }

    void Start()
    {
        PlayBackgroundMusic();
    }


    public void PlayBackgroundMusic()
    {
        // Requires at least one entry in Sounds, and does nothing if the music is already playing.
        if (!(Sounds[0]._sources[0].isPlaying))
        {
            Sounds[0]._sources[0].Play();
        }
    }
    public void StopBackgroundMusic()
    {
        if(Sounds[0]._sources[0].isPlaying)
            Sounds[0]._sources[0].Stop();

    }

    //Sfx
    public void PlaySound(string soundName)
    {
        for (int i = 0; i < Sounds.Count; i++)
        {
            if (Sounds[i].SoundName == soundName)
            {
                for (int k = 0; k < Sounds[i]._sources.Count; k++)
                {
                    if (!(Sounds[i]._sources[k].isPlaying))
                    {
                        Sounds[i]._sources[k].Play();
                        return;
                    }
                }

                AudioSource _source = gameObject.AddComponent<AudioSource>();
                _source.playOnAwake = Sounds[i].PlayOnAwake;
                _source.loop = Sounds[i].IsLoop;
                _source.clip = Sounds[i].Clip;
                _source.volume = Sounds[i].Volume;
                Sounds[i]._sources.Add(_source);
                // The recursive call finds the new source idle and plays it, so it recurses only
                // once.
                PlaySound(soundName);
                return;
            }
        }
    }
    public void StopSound(string soundName)
    {
        for (int i = 0; i < Sounds.Count; i++)
        {
            if (Sounds[i].SoundName == soundName)
            {
                // Stops every playing source of the first matching entry, then stops searching.
                for (int k = 0; k < Sounds[i]._sources.Count; k++)
                {
                    if (Sounds[i]._sources[k].isPlaying)
                    {
                        Sounds[i]._sources[k].Stop();
                    }
                }
                return;
            }
        }
    }
}
