/*
 * Adds a fixed set of attributes to a player's fixed attributes at game start. The attributes come
 * from a chained setter call after construction, and if that call never happened, Apply logs an
 * error and changes nothing.
 */
using UnityEngine;

public class AdditionalStatSoulEnhancement : SoulEnhancement, IGameStartSoulEnhancement
{
    public Attributes additionalStats;

    public AdditionalStatSoulEnhancement(SoulEnhancement.Id id, string resourceKey, params Id[] dependencies) : base(id, resourceKey, dependencies)
    {

    }

    public AdditionalStatSoulEnhancement SetStartingAdditionalStat(Attributes additionalStats)
    {
        this.additionalStats = additionalStats;
        return this;
    }

    public void Apply(Player p)
    {
        if (additionalStats == null)
        {
            Debug.LogError("Enhancement " + id.ToString() + " not applied correctly!");
            return;
        }

        p.fixedAttributes.Add(additionalStats);
    }
}
