using UnityEngine;

/// <summary>
/// Plays clips on the AudioSource of its own object.
/// </summary>
public class SoundPlayer : MonoBehaviour {

    public static SoundPlayer Instance;

    void Awake()
    {
        Instance = this;
    }

    public void Play(AudioClip clip, float volume)
    {
        GetComponent<AudioSource>().PlayOneShot(clip, volume);
    }
}
