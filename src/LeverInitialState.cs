/*
 * While a lever's animator is in its initial state, shows the down sprite for an active lever or
 * the up sprite for an inactive one, and calls TriggerActivables on every entry to that state. The
 * static sprite is cleared on exit.
 */
using UnityEngine;

public class LeverInitialState : StateMachineBehaviour {
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        Lever lever = animator.transform.parent.GetComponentInParent<Lever>();
        if (lever.isActive) {
            lever.noneAnimatorSpriteRenderer.sprite = lever.downSprite;
        } else {
            lever.noneAnimatorSpriteRenderer.sprite = lever.upSprite;
        }
        lever.TriggerActivables();
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        Lever lever = animator.transform.parent.GetComponentInParent<Lever>();
        lever.noneAnimatorSpriteRenderer.sprite = null;
    }
}
