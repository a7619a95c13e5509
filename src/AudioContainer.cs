using AlmeVik;
using UnityEngine;

/// <summary>
/// The game's effect clips by index, played through SoundEffectHandle.
/// </summary>
public class AudioContainer : MonoBehaviour
{
    public static AudioContainer current;
    public AudioClip[] clips;

    void Awake()
    {
        current = this;
    }

    public void play(int i)
    {
        SoundEffectHandle.instance.PlayOneShot(clips[i]);
    }
}
