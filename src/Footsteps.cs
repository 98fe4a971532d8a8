/*
 * Plays random footstep clips back to back between Play and Stop, checking the AudioSource every
 * frame.
 */
using UnityEngine;

public class Footsteps : MonoBehaviour
{
    public AudioClip[] footSteps;

    public AudioSource audioSource;

    private bool playSteps;

    public void Play(float pitch)
    {
        audioSource.pitch = pitch;
        playSteps = true;
    }

    /// <summary>
    /// Only stops queuing new steps. A clip already playing runs to its end.
    /// </summary>
    public void Stop()
    {
        playSteps = false;
    }

    private void Update()
    {
        // A new clip starts only once the previous one has finished, so steps never overlap.
        if (playSteps && !audioSource.isPlaying)
        {
            AudioClip nextStep = SelectStep();
            audioSource.clip = nextStep;
            audioSource.Play();
        }
    }

    private AudioClip SelectStep()
    {
        // Integer Random.Range excludes its upper bound, so the index runs from 0 to Length - 1.
        // An empty array throws.
        return footSteps[Random.Range(0, footSteps.Length)];
    }
}
