/*
 * Plays the game's three sound cues as one-shots through this object's AudioSource. Start fetches
 * that source, so a cue requested before Start has run has no source to play through.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public AudioClip successSound;
    public AudioClip failSound;
    public AudioClip gameOver;

    AudioSource audioSource;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    public void PlaySuccess()
    {
        audioSource.PlayOneShot(successSound, .3f);
    }
    public void PlayFail()
    {
        audioSource.PlayOneShot(failSound, .3f);
    }
    public void PlayGameOver()
    {
        audioSource.PlayOneShot(gameOver, .1f);
    }
}
