/*
 * A lever-driven pillar effect mirrors its state onto effectGO, both when a lever reports a change
 * and when saved state is restored. Only while active does it describe itself or drain a quarter
 * of a player's current hit points on entry.
 */
using UnityEngine;
using SmartLocalization;

public class PilarEffectActivable : TileInteractable, IActivableByLever
{
    private bool isActive;
    public GameObject effectGO;

    /// <summary>
    /// The lever's tile is ignored; only the reported state matters.
    /// </summary>
    public void LeverWasActivated(Tile leverLocation, bool leverStateIsActive)
    {
        if (leverStateIsActive)
        {
            isActive = true;
            effectGO.SetActive(true);
        }
        else
        {
            isActive = false;
            effectGO.SetActive(false);
        }
    }

    #region PersistentInfo

    public override object GetPersistantInformation()
    {
        return new PersistentInfo()
        {
            isActive = isActive
        };
    }

    public override void SetUpPersistantInformation(object persistentInformation)
    {
        // Re-applying effectGO's visibility here keeps a loaded pillar consistent with its saved
        // state.
        isActive = (persistentInformation as PersistentInfo).isActive;

        if (isActive)
        {
            effectGO.SetActive(true);
        }
        else
        {
            effectGO.SetActive(false);
        }
    }

    public class PersistentInfo
    {
        public bool isActive;
    }
    #endregion

    public override string Describe(Entity actor)
    {
        if (isActive)
        {
            return base.Describe(actor);
        }

        // An inactive pillar returns an empty description.
        return string.Empty;
    }

    void OnTriggerEnter2D(Collider2D entityCollider)
    {
        if (isActive)
        {
            Entity nearbyEntity = entityCollider.gameObject.GetComponent<Entity>();
            if ((nearbyEntity != null) && (nearbyEntity is Player))
            {
                // The drain is 25% of current hit points, truncated: 37 HP gives 9, and 3 HP gives
                // 0.
                int drain = (int)(nearbyEntity.GetHitPoints() * 0.25f);

                // Shadow damage is dealt with a null source.
                nearbyEntity.ReduceHitPoints(null, DamageType.Shadow, drain, 0, false, true, true, WeaponType.DamageType.NOT_PHYSICAL);
            }
        }
    }
}
