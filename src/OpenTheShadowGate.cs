/*
 * A pressure-plate variant opens the shadow gate once per quest requirement. On step-on, DoFX
 * drains the player's energy, locks scheduling and fires a beam at each activable. Activate
 * toggles isActive, triggers the activables, then marks the requirement completed. Both do nothing
 * once that requirement is completed. CanInteract also requires the sealing gem to be attuned. The
 * step-on path relies only on the base hook, which accepts any player.
 */
using UnityEngine;
using System.Collections;

public class OpenTheShadowGate : PresurePlateTrigger
{
    protected override IEnumerator Activate(Entity e)
    {
        if (!DestroyTheBarriersOpenTheShadowGateRequirement.CheckIfCompleted(e))
        {
            // Queued moves are cleared before the delay, so the player halts on the plate.
            e.ClearMovementQueue(e.GetUniqueId());
            yield return new WaitForSeconds(delay);

            if (isActive)
            {
                isActive = false;
            }
            else
            {
                isActive = true;
            }

            TriggerActivables();
            // Completion is recorded two seconds after the activables fire.
            yield return new WaitForSeconds(2f);

            DestroyTheBarriersOpenTheShadowGateRequirement.CheckAsCompletedForEntity(e);
        }
    }

    protected override void DoFX(Entity e)
    {
        if (!DestroyTheBarriersOpenTheShadowGateRequirement.CheckIfCompleted(e))
        {
            Tile[][] tiles = GameManager.instance.GetCurrentLevel().tiles;
            FXManager fxManager = GameManager.instance.fxManager;

            e.ChangeEnergyBy(-e.GetSpeed());                                                        // Prevent from running away
            // Locks scheduling for the player's id for 4.5 seconds.
            GameManager.instance.LockShedullingFor(e.GetUniqueId(), 4.5f);

            for (int i = 0; i < activables.Length; i++)
            {
                Coordinates activableLocation = activables[i].activableLocation;
                // Tiles are indexed as tiles[x][y] straight from each activable's coordinates.
                Tile currentActivableTile = tiles[activableLocation.x][activableLocation.y];

                fxManager.CreateProjectilFXAt(BaseSpecialEffect.Id.OPEN_THE_SHADOW_GATE_BEAM,
                                              this.location,
                                              currentActivableTile.gameObject);
            }
        }
    }

    public override bool CanInteract(Entity actor, bool informWhenCantInteract)
    {
        // All three must hold: the base check, the requirement not yet completed, and the gem
        // attuned.
        return (base.CanInteract(actor, informWhenCantInteract) &&
               (!DestroyTheBarriersOpenTheShadowGateRequirement.CheckIfCompleted(actor))) &&
               AttunedTheSealingGem(actor);
    }

    private bool AttunedTheSealingGem(Entity actor)
    {       
        // Non-players always fail; a player needs a positive count on the attunement counter.
        return (actor is Player && (actor as Player).GetCounterCount(MainCampaign.ATTUNED_THE_SEALING_GEM_PLAYER_COUNTER_KEY) > 0);
    }

    #region PersistentInfo

    public override void SetUpPersistantInformation(System.Object persistentInformation)
    {
        base.SetUpPersistantInformation(persistentInformation);
    }

    /// <summary>
    /// The subtype is saved with only the inherited fields set, so wasActivated keeps its default
    /// false.
    /// </summary>
    public override System.Object GetPersistantInformation()
    {
        return new OpenTheShadowGateInformation()
        {
            isActive = isActive,
            activables = activables
        };
    }

    public class OpenTheShadowGateInformation : PresurePlateTrigger.PersistentInfo
    {
        public bool wasActivated;
    }
    #endregion
}
