/*
 * Serializable snapshot of an entity: stats, position, inventory, equipment, talents, spells and
 * factions, with JsonPlayer adding player-only data. The static helpers turn talents into JSON and
 * back. Saving calls GetJson on each live talent. Loading looks up the template in
 * Talent.gameTalents by id and then level, shallow-copies it, and fills the copy from the JSON.
 * The loaders differ on bad entries: the dictionary loader logs and skips unknown ids or levels,
 * the passive loader catches any exception per talent, and the active list loader indexes
 * directly. Factions are stored as ids and converted by GetFactions and SetFactions.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// This class is the base class for serializing entities.
/// It contains fields for:
/// - Entity data (health, mana, name, level, etc.)
/// - Graphic data (position, animation, etc.)
/// - Entity faction
/// </summary>
[System.Serializable]
public class JsonEntity
{
    public int maxHitPoints = 5;
    public int hitPoints = 5;
    public string entityName = "Ninux";
    public int uniqueId;
    public int x;
    public int y;
    public int maxMana;
    public int mana;
    public int level = 1;
    public BaseBodyRenderer.JsonBodyRender jsonBodyRenderer;
    public int energy;
    public long currentXP;
    public Difficulty.Id difficulty = Difficulty.Id.Normal;
    public bool isInvisible;

    public HashSet<int> sensedEntityIds;
    public HashSet<Counter> counters;


    public List<string> customValuesKeys;
    public List<object> customValues;

    public List<ISmartJson<BaseModifier>> temporalModifiers;
    public Queue<int> summonedEntitiesIds;

    public JsonAttributes attributes;

    public List<ISmartJson<Item>> items;

    /// <summary>
    /// Location of the player's discovered traps
    /// </summary>
    public List<TrapLocation> trapsDiscovered;

    public int gold;
    
    public JsonCurrentlyEquiped currentlyEquiped;

    public List<JsonActiveTalent> currentUsableTalents;
    public List<JsonPassiveTalent> currentPasiveTalents;

    public HashSet<ISmartJson<Spell>> spells;

    public int recentlyUsedArcaneThreadStrenght;
    public int sustainedArcaneStrengthUsed;
    public int _arcaneThreadStrengthRecoverRate;

    public int arcaneThreadStrength;
    public int _maxArcaneThreadStrength;
    public HashSet<EntityFaction.Id> factionsIds;


    /// <summary>
    /// Struct for trap location
    /// </summary>
    public struct TrapLocation
    {
        public int x;
        public int y;
        public TrapLocation(int x, int y)
        {
            this.x = x;
            this.y = y;
        }
    }

    /// <summary>
    /// The foreach casts each dictionary value to ActiveTalent, so a non-active value throws
    /// InvalidCastException. The capacity is preset to the count, and the order follows the
    /// dictionary's enumeration.
    /// </summary>
    public static List<JsonActiveTalent> GetJsonActiveTalentsList(Dictionary<TalentRepository.TalentId, Talent> talents)
    {
        List<JsonActiveTalent> newList = new List<JsonActiveTalent>(talents.Count);

        foreach (ActiveTalent item in talents.Values)
        {
            JsonActiveTalent jsonTalent = item.GetJson();
            newList.Add(jsonTalent);
        }

        return newList;
    }

    /// <summary>
    /// Same as the active version, but each element is cast to PassiveTalent during iteration.
    /// </summary>
    public static List<JsonPassiveTalent> GetJsonPassiveTalentsList(List<Talent> talents)
    {
        List<JsonPassiveTalent> newList = new List<JsonPassiveTalent>(talents.Count);

        foreach (PassiveTalent item in talents)
        {
            JsonPassiveTalent jsonTalent = item.GetJson();
            newList.Add(jsonTalent);
        }

        return newList;
    }

    /// <summary>
    /// A null list yields an empty dictionary built with TalentIdEnumComparer. Each entry needs
    /// both its id and its level present in Talent.gameTalents, or it is logged and skipped.
    /// </summary>
    public static Dictionary<TalentRepository.TalentId, Talent> GetTalentDictionary(List<JsonActiveTalent> activeTalents, Entity entity)
    {
        var set = new Dictionary<TalentRepository.TalentId, Talent>(new TalentRepository.TalentIdEnumComparer());
        if (activeTalents != null)
        {
            foreach (JsonActiveTalent jsonTalent in activeTalents)
            {
                if (Talent.gameTalents.ContainsKey(jsonTalent.id))
                {
                    if (Talent.gameTalents[jsonTalent.id].ContainsKey(jsonTalent.lvl))
                    {
                        // The copy lets FillFromJson write saved state onto a per-entity instance
                        // instead of the shared template. Because it is shallow, reference-type
                        // fields still point at the template's objects.
                        ActiveTalent t = (Talent.gameTalents[jsonTalent.id][jsonTalent.lvl] as ActiveTalent).ShallowCopy() as ActiveTalent;
                        t.FillFromJson(jsonTalent);
                        // The key comes from the template's id. Dictionary.Add throws
                        // ArgumentException if the saved list holds the same id twice, for example
                        // at two levels.
                        set.Add(t.id, t);
                    }
                    else
                    {
                        UnityEngine.Debug.LogError("Talent with Id " + jsonTalent.id + " and talent lvl " + jsonTalent.lvl + " is none existent.");
                    }
                }
                else
                {
                    UnityEngine.Debug.LogError("Talent with Id " + jsonTalent.id + " is none existent.");
                }
            }
        }
        return set;
    }

    /// <summary>
    /// Unlike GetTalentDictionary, there is no lookup check here, so an unknown id or level throws
    /// KeyNotFoundException out of the call. Duplicates are kept in the list.
    /// </summary>
    public static List<Talent> GetTalentList(List<JsonActiveTalent> activeTalents, Entity entity)
    {
        var list = new List<Talent>();
        if (activeTalents != null)
        {
            foreach (JsonActiveTalent jsonTalent in activeTalents)
            {

                ActiveTalent t = (Talent.gameTalents[jsonTalent.id][jsonTalent.lvl] as ActiveTalent).ShallowCopy() as ActiveTalent;
                t.FillFromJson(jsonTalent);
                list.Add(t);
            }
        }
        return list;
    }

    public static List<Talent> GetTalentList(List<JsonPassiveTalent> passiveTalents, Entity entity)
    {
        var list = new List<Talent>();

        if (passiveTalents != null)
        {
            foreach (JsonPassiveTalent jsonTalent in passiveTalents)
            {
                try
                {
                    // If the entry is not a PassiveTalent, the as-cast yields null and ShallowCopy
                    // throws. The catch below handles that case as well as missing keys, logging
                    // and skipping only that talent.
                    PassiveTalent t = (Talent.gameTalents[jsonTalent.id][jsonTalent.lvl] as PassiveTalent).ShallowCopy() as PassiveTalent;
                    t.FillFromJson(jsonTalent);
                    list.Add(t);
                }
                catch(Exception e)
                {
                    UnityEngine.Debug.LogError("Talent with id " + jsonTalent.id + " and level " + jsonTalent.lvl + " could not be added to entity. Stack: \n\n" + e);
                }
            }
        }
        return list;
    }

    /// <summary>
    /// Resolves each stored id through EntityFaction.GetById. factionsIds must be non-null, or the
    /// foreach throws NullReferenceException.
    /// </summary>
    public HashSet<EntityFaction> GetFactions() {
        HashSet<EntityFaction> factions = new HashSet<EntityFaction>();

        foreach(EntityFaction.Id id in factionsIds) {
            factions.Add(EntityFaction.GetById(id));
        }
        return factions;
    }

    public void SetFactions(HashSet<EntityFaction> factions) {
        // Replaces the id set rather than merging into it. Two factions that report the same id
        // collapse into one entry.
        this.factionsIds = new HashSet<EntityFaction.Id>();
        foreach(EntityFaction faction in factions) {
            this.factionsIds.Add(faction.GetId());
        }
    }
}

public class JsonPlayer : JsonEntity
{
    public Gender.Id genderId;
    public int birthDay;
    public int birthMonth;
    public int age;
    public float height;
    public int characterWeight;
    public Race.Id raceId;
    public EntityClass.Id classId;
    public float currentFoodLevel;
    public float currentHealthinessLevel;

    public HashSet<ISmartJson<BaseQuest>> unfinishedQuests;
    public HashSet<ISmartJson<BaseQuest>> finishedQuests;
    public int soulPointsAcomulated;
    public bool killedInsectoidQueen;
    public List<JsonActionBar> actionBars;
}
