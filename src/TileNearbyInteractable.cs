/*
 * Limits interaction to actors standing on a tile next to the object's tile. When the actor is out
 * of range it can show a too-far message, which subclasses may replace.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public abstract class TileNearbyInteractable : TileInteractable
{

    protected static readonly string I18N_INTERACTABLE_TOO_FAR = "interactable.too.far";

    public override bool CanInteract(Entity actor, bool informWhenCantInteract)
    {
        if (!location.GetNeighbors().Contains(actor.tile))
        {
            // The caller decides whether a refusal is shown to the actor.
            if (informWhenCantInteract)
            {
                InformCanNotInteract(actor);
            }
            return false;
        } else
        {
            return true;
        }
    }

    protected virtual void InformCanNotInteract(Entity actor)
    {
        actor.uiDynamicWorldTextGroup.GenericInform(I18N_INTERACTABLE_TOO_FAR);
    }
}
