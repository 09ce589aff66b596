/*
 * Holds four UI sound clips and registers itself in Vars.soundSource on Awake. It survives scene
 * loads and maps a clip name to its clip.
 */
using UnityEngine;

public class SoundSource : MonoBehaviour
{
    public AudioClip snd_btn;
    public AudioClip snd_select;
    public AudioClip snd_wrong;
    public AudioClip snd_clear;

    void Awake()
    {
        Vars.soundSource = gameObject.GetComponent<SoundSource>();

        DontDestroyOnLoad(this.gameObject);
    }

    /// <summary>
    /// Any name other than the four known ones falls back to snd_btn.
    /// </summary>
    public AudioClip getSnd(string name)
    {
        AudioClip aud = snd_btn;
        if (name == "snd_btn")
        {
            aud = snd_btn;
        }
        if (name == "snd_select")
        {
            aud = snd_select;
        }
        if (name == "snd_wrong")
        {
            aud = snd_wrong;
        }
        if (name == "snd_clear")
        {
            aud = snd_clear;
        }

        return aud;
    }
}
