using UnityEngine;

public class SoundManagerScript : MonoBehaviour
{
    public static AudioSource playerAudioSource, buttonAudioSource;

    // The first AudioSource on this object plays the player's sounds, the second the buttons'.
    void Awake()
    {
        AudioSource[] sources = GetComponents<AudioSource>();
        playerAudioSource = sources[0];
        buttonAudioSource = sources[1];
    }
}
