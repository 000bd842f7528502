/*
 * Keeps the most recently awakened instance in Instance and, on its own AudioSource, plays every
 * clip in clips whose name equals the one asked for; an unknown name plays nothing.
 */
using UnityEngine;

/// <summary>
/// Plays the sound clips by name.
/// </summary>
public class AudioControl : MonoBehaviour
{
    public static AudioControl Instance;
    public AudioClip[] clips;
    private AudioSource _audio;
    void Awake()
    {
        Instance = this;
        _audio = GetComponent<AudioSource>();
    }
    public void OpenSound(string name)
    {
        for (int i = 0; i < clips.Length; i++)
        {
            if (clips[i].name == name) _audio.PlayOneShot(clips[i]);
        }
    }
}
