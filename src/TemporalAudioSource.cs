/*
 * Plays one randomly chosen clip, optionally after a delay, and then destroys its own GameObject.
 * It is spawned by the audio manager for positioned effects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class TemporalAudioSource : MonoBehaviour
{
    public AudioSource audioSource;
    float timePlaying;

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update() {
        // The object lives for delay plus clip length plus 0.1 s, because the timer starts at
        // -delay.
        timePlaying += Time.deltaTime;
        if(timePlaying > audioSource.clip.length + 0.1f) {
            Destroy(gameObject);
        }
    }

    public void SetUpAndPlayOne(AudioClip[] audioClips) {
        SetUpAndPlayOne(audioClips, 1, 0);
    }

    public void SetUpAndPlayOne(AudioClip[] audioClips, float volume,float delay) {
        audioSource.Stop();
        audioSource.clip = audioClips[Random.Range(0, audioClips.Length)];
        audioSource.volume = volume;
        // Delays of 0.01 s or less play at once; longer ones wait in a coroutine.
        if (delay > 0.01f) {
            StartCoroutine(PlayWithDelay(delay));
        } else {
            audioSource.Play();
        }
        // Starting at -delay means a 0.5 s delay with a 2 s clip is destroyed after about 2.6 s.
        timePlaying = -delay;
    }

    IEnumerator PlayWithDelay(float delay) {
        yield return new WaitForSeconds(delay);
        audioSource.Play();
    }


}
