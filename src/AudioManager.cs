/*
 * Gives each configured Sound its own AudioSource when the object wakes, then plays or pauses
 * those sources by name. Awake must run before Play or Pause, because those calls use the sources
 * it creates.
 */
using UnityEngine.Audio;
using System;
using UnityEngine;
using UnityEngine.UI;

public class AudioManager : MonoBehaviour
{
    public Sound[] sounds;

    void Awake()
    {
        foreach (Sound s in sounds)
        {
            s.source = gameObject.AddComponent<AudioSource>();
            s.source.clip = s.clip;
            // Music and effects read separate saved volumes, each falling back to the sound's own
            // volume. The result is written back into the Sound as well.
            if (s.isMusic)
            {
                float volume = PlayerPrefs.GetFloat("Music", s.volume);
                s.source.volume = volume;
                s.volume = volume;
            }
            else
            {
                float volume = PlayerPrefs.GetFloat("Effect", s.volume);
                s.source.volume = volume;
                s.volume = volume;
            }
            s.source.volume = s.volume;
            s.source.pitch = s.pitch;
            s.source.loop = s.loop;
        }
    }

    public void Play(string name)
    {
        // Array.Find returns the first sound with this name; an unknown name gives null, and the
        // call then does nothing.
        Sound s = Array.Find(sounds, sound => sound.name == name);
        if (s == null)
        {
            return;
        }
        s.source.Play();
    }

    public void Pause(string name)
    {
        Sound s = Array.Find(sounds, sound => sound.name == name);
        if (s == null)
        {
            return;
        }
        s.source.Pause();
    }
}
