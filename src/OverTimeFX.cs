/*
 * Plays a timed reaction: it shows an optional sub-effect and a random sound for reactionTime
 * seconds, then hides the sub-effect and, if asked, destroys the effect. Errors from starting the
 * coroutine or playing the sound are swallowed.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// FXs de efectos temporales a los personajes: veneno, aturdimiento, etc.
/// </summary>
public class OverTimeFX : BaseSpecialEffect, IHasReactionFX {

    public GameObject subFx;

    public float reactionTime;
    public AudioClip[] reactionSounds;

    private void Awake() {
        doNotDestroy = true;
    }

    public void DoReaction(bool destroyAtEnd) {
        try {
            StartCoroutine(DoReactionCoroutine(destroyAtEnd));
        } catch {}
    }

    IEnumerator DoReactionCoroutine(bool destroyAtEnd) {
        if(subFx != null) {
            subFx.SetActive(true);
        }

        if(reactionSounds != null && reactionSounds.Length > 0) {
            try {
                // The integer Random.Range excludes its upper bound, so the index always falls
                // inside the array.
                var asd = reactionSounds[UnityEngine.Random.Range(0, reactionSounds.Length)];
                soundSource.clip = asd;
                soundSource.Play();    
            } catch {}
        }
        
        yield return new WaitForSeconds(reactionTime);

        if(subFx != null) {
            subFx.SetActive(false);   
        }

        if(destroyAtEnd) {
            DestroyFX(0f);
        }
    }
}
