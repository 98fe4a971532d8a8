/*
 * A floor plate toggles when a player steps on it. OnTriggerEnter2D runs DoFX at once and starts
 * the Activate coroutine, which flips isActive after delay seconds. Subclasses customise
 * AdditionalConditionsAreMet, Activate and DoFX. Activate here does not call TriggerActivables.
 * TriggerActivables opens door targets when the plate is active and closes them when it is not.
 * Animator, sprite renderer and audio source are each optional. isActive and activables are
 * persisted.
 */
using UnityEngine;
using System.Collections;

public class PresurePlateTrigger : TileInteractable
{
    private Entity actor;
    public bool isActive;
    public AudioSource audioSource;
    public float delay;
    /// <summary>
    /// TriggerActivables loops over this without a null check, so it must be assigned before
    /// triggering.
    /// </summary>
    public ActivableInfo[] activables;
    public Animator animator;
    public SpriteRenderer noneAnimatorSpriteRenderer;
    public Sprite upSprite;
    public Sprite downSprite;

    void Start()
    {
        // The animator starts unpressed only when the plate starts active.
        if ((isActive) && (animator != null))
        {
            animator.SetTrigger("StartsUnpressed");
        }

        if (animator != null)
        {
            // Each renderer is sorted only if assigned.
            SortingLayersHelper.UpdateSortingLayers(animator.gameObject, this.transform.position, SortingLayersHelper.INTERACTABLE_PRIORITY);
        }

        if (noneAnimatorSpriteRenderer != null)
        {
            SortingLayersHelper.UpdateSortingLayers(noneAnimatorSpriteRenderer.gameObject, this.transform.position, SortingLayersHelper.INTERACTABLE_PRIORITY);
        }
    }

    void Update()
    {

    }

    public void SetUp(ActivableInfo[] activables)
    {
        this.activables = activables;
    }

    void OnTriggerEnter2D(Collider2D entityCollider)
    {
        Entity nearbyEntity = entityCollider.gameObject.GetComponent<Entity>();
        // Only players trigger the plate; AdditionalConditionsAreMet is the subclass hook and
        // accepts everyone here.
        if ((nearbyEntity != null) && (nearbyEntity is Player) && AdditionalConditionsAreMet(nearbyEntity))
        {
            DoFX(nearbyEntity);
            // Effects play immediately, while the state change waits delay seconds.
            StartCoroutine(Activate(nearbyEntity));
        }
    }

    protected virtual bool AdditionalConditionsAreMet(Entity e)
    {
        return true;
    }

    protected virtual IEnumerator Activate(Entity e)
    {
        yield return new WaitForSeconds(delay);

        if (isActive)
        {
            isActive = false;
        }
        else
        {
            isActive = true;
        }
    }

    protected virtual void DoFX(Entity e)
    {
        if (animator != null)
        {
            // The switch animation is triggered only from an idle state; the sound plays either
            // way.
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("PlateDown") ||
                animator.GetCurrentAnimatorStateInfo(0).IsName("PlateUp"))
            {
                animator.SetTrigger("PlateSwitch");
            }
        }

        if (audioSource != null)
        {
            audioSource.Play();
        }
    }

        /// <summary>
        /// Returns false when there are no activables or the actor stands on a target. Nothing in
        /// this class calls it.
        /// </summary>
        public bool ItsOkToPullTheLever(Entity actor)
    {
        if (activables == null)
        {
            return false;
        }
        foreach(ActivableInfo activableInfo in activables)
        {
            if (actor.tile.x == activableInfo.activableLocation.x && actor.tile.y == activableInfo.activableLocation.y)
            {
                return false;
            }
        }
        return true;
    }

    public override bool CanInteract(Entity actor, bool informWhenCantInteract)
    {
        // The base checks and informWhenCantInteract are bypassed; only the extra condition
        // decides.
        return AdditionalConditionsAreMet(actor);
    }
        
    public void TriggerActivables()
    {
        foreach (ActivableInfo ai in activables)
        {
            if (ai.activableType == ActivableType.Door)
            {
                Tile tile = GameManager.instance.GetCurrentLevel().GetTileByCoordinates(ai.activableLocation);
                if (tile != null)
                {
                    if (tile.HasDoor())
                    {
                        // Active opens closed or locked doors; inactive closes only open doors.
                        // Other door states are left alone.
                        if (isActive && tile.door.IsClosedOrLocked())
                        {
                            tile.door.ForceOpenDoor();
                        }
                        else if ((!isActive) && (tile.door.doorState == Door.DoorState.DoorOpen))
                        {
                            tile.door.ForceCloseDoor();
                        }
                    }
                    else
                    {
                        Debug.LogWarning("Tile at " + ai.activableLocation + " has no door.");
                    }
                }
                else
                {
                    Debug.LogWarning("Tile with coordinates " + ai.activableLocation + " not found!");
                }
            }
        }
    }

    [System.Serializable]
    public struct ActivableInfo
    {
        public Coordinates activableLocation;
        public ActivableType activableType;
    }

    public enum ActivableType
    {
        Door,
    }

    #region PersistentInfo

    public override System.Object GetPersistantInformation()
    {
        return new PersistentInfo()
        {
            isActive = isActive,
            activables = activables,
        };
    }

    public override void SetUpPersistantInformation(System.Object persistentInformation)
    {
        isActive = (persistentInformation as PersistentInfo).isActive;
        activables = (persistentInformation as PersistentInfo).activables;
    }

    public class PersistentInfo
    {
        public bool isActive;
        public ActivableInfo[] activables;
    }
    #endregion
}
