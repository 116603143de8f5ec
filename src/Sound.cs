using UnityEngine;

/// <summary>
/// One entry of AudioManager's list; AudioManager gives it its source in Awake.
/// </summary>
[System.Serializable]
public class Sound
{
    public string name;
    public AudioClip clip;
    public float volume;
    public float pitch;
    public bool loop;
    public bool isMusic;
    public AudioSource source;
}
