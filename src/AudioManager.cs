using UnityEngine;

/// <summary>
/// Plays button and game sounds once each, only while sound is on.
/// </summary>
public class AudioManager : MonoBehaviour
{
    AudioSource source;

    void Awake()
    {
        source = gameObject.AddComponent<AudioSource>();
    }

    public void Play(AudioClip clip, float volume)
    {
        if (Vars.snd == 0)
        {
            source.PlayOneShot(clip, volume);
        }
    }
}
