/*
 * Defines eight fixed entity tiers, each with an Id, a display label, a hpPerLevelIncIgnoreChance
 * and a powerLevel, and indexes them by label. The private constructor adds each tier to a shared
 * label list and a label-keyed dictionary as the static initializers run in declaration order. In
 * that order powerLevel climbs from 0 to 7 while hpPerLevelIncIgnoreChance falls from 0.55 to 0.
 */
using System.Collections.Generic;

public class EntityTier
{
    public readonly Id id;

    public readonly string label;

    /// <summary>
    /// Holds labels in registration order: Object, Spawn, Common, Uncommon, Rare, Elite, Champion,
    /// Boss.
    /// </summary>
    private static List<string> labels;

    /// <summary>
    /// Keyed by label, not by the Id enum. Labels must be unique or Add throws.
    /// </summary>
    private static Dictionary<string, EntityTier> byId;

    public readonly float hpPerLevelIncIgnoreChance;

    public readonly int powerLevel;

    public static readonly EntityTier Object = new EntityTier(Id.Object, "Object", hpPerLevelIncIgnoreChance: 0.55f, powerLevel: 0);
    
    public static readonly EntityTier Spawn = new EntityTier(Id.Spawn, "Spawn", hpPerLevelIncIgnoreChance: 0.5f, powerLevel: 1);
    
    public static readonly EntityTier Common = new EntityTier(Id.Common, "Common", hpPerLevelIncIgnoreChance: 0.15f, powerLevel: 2);
    
    public static readonly EntityTier Uncommon = new EntityTier(Id.Uncommon, "Uncommon", hpPerLevelIncIgnoreChance: 0.1f, powerLevel: 3);
    
    public static readonly EntityTier Rare = new EntityTier(Id.Rare, "Rare", hpPerLevelIncIgnoreChance: 0.07f, powerLevel: 4);
    
    /// <summary>
    /// The field is named Epic but is registered with Id.Elite and the label "Elite", so
    /// GetByLabel("Epic") finds nothing.
    /// </summary>
    public static readonly EntityTier Epic = new EntityTier(Id.Elite, "Elite", hpPerLevelIncIgnoreChance: 0.04f, powerLevel: 5);
    
    public static readonly EntityTier Champion = new EntityTier(Id.Champion, "Champion", hpPerLevelIncIgnoreChance: 0.01f, powerLevel: 6);
    
    public static readonly EntityTier Boss = new EntityTier(Id.Boss, "Boss", hpPerLevelIncIgnoreChance: 0f, powerLevel: 7);

    public enum Id
    {
        Common = 1,
        Uncommon = 2,
        Rare = 3,
        Elite = 4,
        Champion = 5,
        Boss = 6,
        Spawn = 7,
        Object = 8
    }

    private EntityTier(Id id, string label, float hpPerLevelIncIgnoreChance, int powerLevel)
    {
        this.hpPerLevelIncIgnoreChance = hpPerLevelIncIgnoreChance;
        this.id = id;
        this.powerLevel = powerLevel;
        // Both collections are recreated together if either is null. This happens only for the
        // first tier, because later tiers find both already set.
        if (labels == null || byId == null)
        {
            labels = new List<string>();
            byId = new Dictionary<string, EntityTier>();
        }
        this.label = label;
        labels.Add(label);
        byId.Add(label, this);
    }

    public override string ToString() => label;


    /// <summary>
    /// Returns the shared list itself, so a caller that edits it changes what later calls see.
    /// </summary>
    public static List<string> GetLabels() => labels;

    /// <summary>
    /// The argument is a label. An unknown label throws KeyNotFoundException.
    /// </summary>
    public static EntityTier GetByLabel(string id)
    {
        return byId[id];
    }
}
