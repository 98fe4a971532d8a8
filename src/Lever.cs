/*
 * A wall lever is pulled by a player standing below it, toggling isActive for doors, activable
 * portals and pillar effects listed in activables. Interact only flips isActive, plays the pull
 * animation and sound, and locks the actor's scheduling briefly. TriggerActivables, which this
 * class never calls itself, pushes the current isActive to each target. Both isActive and the
 * activables array are persisted.
 */
using UnityEngine;

public class Lever : TileNearbyInteractable
{
    private static readonly string I18N_IN_THE_WAY = "interactable.in.the.way";

    private Entity actor;
    public bool isActive;
    public AudioSource audioSource;
    /// <summary>
    /// CanInteract and TriggerActivables loop over this array without a null check, so it must be
    /// assigned in the inspector or through SetUp before use.
    /// </summary>
    public ActivableInfo[] activables;

    public Animator animator;
    public SpriteRenderer noneAnimatorSpriteRenderer;
    public Sprite upSprite;
    public Sprite downSprite;

    void Start()
    {
        // A lever that starts active is put into its down pose.
        if (isActive)
        {
            animator.SetTrigger("StartsDown");
        }

        SortingLayersHelper.UpdateSortingLayers(animator.gameObject, this.transform.position, SortingLayersHelper.INTERACTABLE_PRIORITY);
        SortingLayersHelper.UpdateSortingLayers(noneAnimatorSpriteRenderer.gameObject, this.transform.position, SortingLayersHelper.INTERACTABLE_PRIORITY);
    }

    void Update()
    {

    }

    public void SetUp(ActivableInfo[] activables)
    {
        this.activables = activables;
    }

    public override bool Interact(Entity actor)
    {
        if (CanInteract(actor, false) && (actor is Player))
        {
            // A pull is accepted only while the animator rests in one of the two idle states. A
            // pull during the transition is ignored and returns false.
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("LeverDown") ||
                animator.GetCurrentAnimatorStateInfo(0).IsName("LeverUp"))
            {
                animator.SetTrigger("PullLever");
                // Locks scheduling for the actor's id for 0.5 seconds.
                GameManager.instance.LockShedullingFor(actor.GetUniqueId(), 0.5f);
                audioSource.Play();

                if (isActive)
                {
                    isActive = false;
                }
                else
                {
                    isActive = true;
                }
                    
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns false when there are no activables or the actor stands on any target's coordinates.
    /// Nothing in this class calls it.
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
        // Only the bottom, bottom-left and bottom-right neighbours of the lever's tile count as in
        // reach.
        bool isInTheRightPlace = (actor.tile.Equals(location.bottomNeighbour) ||
                                  actor.tile.Equals(location.bottomLeftNeighbour) ||
                                  actor.tile.Equals(location.bottomRightNeighbour));

        foreach (ActivableInfo ai in activables)
        {
            // Only door targets are checked. An actor standing on one is refused, with the
            // in-the-way message when informing.
            if (ai.activableType == ActivableType.Door && new Coordinates(actor.tile).Equals(ai.activableLocation))
            {
                if (informWhenCantInteract)
                {
                    actor.uiDynamicWorldTextGroup.GenericInform(I18N_IN_THE_WAY);
                }

                return false;
            }
        }

        // The generic refusal is shown only when informing, the location exists and the location
        // is explored.
        if (!isInTheRightPlace && informWhenCantInteract && location != null && !location.IsUnexplored())
        {
            InformCanNotInteract(actor);
        }

        return isInTheRightPlace;
    }

    public void TriggerActivables()
    {
        foreach (ActivableInfo ai in activables)
        {
            // A missing tile logs a warning, and the loop goes on to the remaining targets.
            Tile tile = GameManager.instance.GetCurrentLevel().GetTileByCoordinates(ai.activableLocation);
            if (tile != null)
            {
                // Door targets without a door log a warning. Portal and pillar entries are applied
                // only when the tile's levelChange or interactable has the matching type;
                // otherwise they are skipped silently.
                if (ai.activableType == ActivableType.Door)
                {
                    if (tile.HasDoor())
                    {
                        // Each target receives the lever's tile and current state and reacts on
                        // its own.
                        tile.door.LeverWasActivated(location, isActive);
                    }
                    else
                    {
                        Debug.LogWarning("Tile at " + ai.activableLocation + " has no door.");
                    }
                }
                else if (ai.activableType == ActivableType.Portal && (tile.levelChange is ActivableLevelChange))
                {
                    (tile.levelChange as ActivableLevelChange).LeverWasActivated(location, isActive);
                }
                else if (ai.activableType == ActivableType.PilarEffect && (tile.interactable is PilarEffectActivable))
                {
                    (tile.interactable as PilarEffectActivable).LeverWasActivated(location, isActive);
                }
            }
            else
            {
                Debug.LogWarning("Tile with coordinates " + ai.activableLocation + " not found!");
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
        Portal,
        PilarEffect,
    }

    #region PersistentInfo

    /// <summary>
    /// The activables array is stored by reference, along with the toggle state.
    /// </summary>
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
