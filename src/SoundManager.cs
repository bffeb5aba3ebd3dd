using UnityEngine;

// Plays the game's sound effects and music. The menu scene makes it once and leaves it running.
public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance;
    public AudioSource soundSource;
    public AudioSource musicSource;
    public AudioClip[] sounds;
    public AudioClip[] musics;

    void Awake()
    {
        Instance = this;
    }
    public void PlaySound(int index)
    {
        soundSource.PlayOneShot(sounds[index]);
    }
    public void PlayMusic(int index)
    {
        musicSource.clip = musics[index];
        musicSource.Play();
    }
}
