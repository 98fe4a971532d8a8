/*
 * Interactable drinkable with a tooltip, giving usage audio clips and an integer id.
 */
using UnityEngine;

public interface IDrinkable : IItemInteractable, IHasTooltip
{
    AudioClip[] GetUsageAudio();
    int GetId();
}
