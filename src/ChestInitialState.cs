/*
 * While a chest's animator is in its initial state, shows the static open or closed sprite from
 * the chest's config to match isOpen, and clears that sprite on leaving the state so the animation
 * takes over.
 */
using UnityEngine;

public class ChestInitialState : StateMachineBehaviour {
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        Chest chest = animator.transform.parent.GetComponentInParent<Chest>();
        if (chest.isOpen) {
            chest.noneAnimatorSpriteRenderer.sprite = chest.chestConfig.openedSprite;
        } else {
            chest.noneAnimatorSpriteRenderer.sprite = chest.chestConfig.closedSprite;
        }
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        Chest chest = animator.transform.parent.GetComponentInParent<Chest>();
        chest.noneAnimatorSpriteRenderer.sprite = null;
    }
}
