/*
 * Base type for talents, kept in a static registry keyed by talent id and then by level. Each
 * constructor call registers itself there and throws if that id and level pair is already taken.
 * The fluent With methods set per-class rarity, prerequisite talents, the icon path and an
 * optional modifier that a talent needs in order to be active. Talents are equal when their ids
 * match, whatever their level, and FilterNewVersion relies on the same id to keep only the highest
 * level a learner has. Display text comes from localization keys built from the i18n key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using SmartLocalization;

public class Talent
{

    /// <summary>
    /// Maps each talent id to its registered levels; the enum comparer is passed in so that lookups
    /// use it instead of the default comparer.
    /// </summary>
    public static Dictionary<TalentRepository.TalentId, Dictionary<int, Talent>> gameTalents = new Dictionary<TalentRepository.TalentId, Dictionary<int, Talent>>(new TalentRepository.TalentIdEnumComparer());

    public TalentRepository.TalentId id;
    public int lvl;
    protected string i18nKey;
    protected string iconResource;
    public Sprite icon;

    private TalentRarity defaultRarity;
    private Dictionary<EntityClass, TalentRarity> rarityByClass;

    /// <summary>
    /// Filled only through WithSpecificTalentDependencies; the set starts empty, so a talent has no
    /// prerequisites by default.
    /// </summary>
    private HashSet<TalentRepository.TalentId> talentDependencies;//This cannot be chosen without this talents.

    //By default talent are always enabled but you can force the talent to be enabled under some condition and only be enabled when entity has a modifier
    private ModifierType enabledUnderThisEffect;

    public Talent(TalentRepository.TalentId id, int lvl, string i18nKey, string iconResource)
    {
        this.id = id;
        this.lvl = lvl;
        this.i18nKey = i18nKey;
        this.iconResource = iconResource;
        defaultRarity = TalentRarity.COMMON;
        rarityByClass = new Dictionary<EntityClass, TalentRarity>();

        // The inner dictionary is created on first use, so the first level registered for an id
        // also creates its entry.
        if (!gameTalents.ContainsKey(id))
        {
            gameTalents.Add(id, new Dictionary<int, Talent>());
        }
        Dictionary<int, Talent> talentsByLvl = gameTalents[id];
        if (talentsByLvl.ContainsKey(lvl))
        {
            throw new ArgumentException("Id " + id + " and lvl " + lvl + " already used for talent with i18n " + i18nKey + " by talent with i18n " + talentsByLvl[lvl].i18nKey + "\\n Check if talent added to class twice.");
        }
        talentsByLvl.Add(lvl, this);

        talentDependencies = new HashSet<TalentRepository.TalentId>();
    }

    public Sprite GetTalentIcon()
    {
        // The sprite is loaded lazily on first request. A null path means the talent has no icon,
        // and a failed load leaves icon null, so the next call tries again.
        if (icon == null && iconResource != null)
        {
            icon = Resources.Load<Sprite>(iconResource);
            if (icon == null)
            {
                Debug.LogError("Could not load icon resource for talent " + i18nKey + " at: " + iconResource);
            }
        }
        return icon;
    }

    public Talent WithIconResourceLocation(string iconResourceLocation)
    {
        iconResource = iconResourceLocation;
        return this;
    }

    public Talent WithSpecificTalentDependencies(TalentRepository.TalentId[] talentDependencies)
    {
        // UnionWith ignores ids that are already present, so repeated calls simply accumulate
        // prerequisites.
        this.talentDependencies.UnionWith(talentDependencies);
        return this;
    }

    public HashSet<TalentRepository.TalentId> GetTalentDependencies()
    {
        return talentDependencies;
    }

    public Talent ShallowCopy()
    {
        // MemberwiseClone shares rarityByClass and talentDependencies with the original, so
        // changing either through the copy also changes the original; the copy is not added to
        // gameTalents.
        return this.MemberwiseClone() as Talent;
    }

    public Talent WithRarity(EntityClass entityClass, TalentRarity rarity)
    {
        if (entityClass != null)
        {
            // Dictionary.Add throws if this class was already given a rarity, so each class can be
            // set only once per talent.
            rarityByClass.Add(entityClass, rarity);
        }
        else
        {
            defaultRarity = rarity;
        }
        return this;
    }

    public Talent WithRarity(TalentRarity rarity)
    {
        return WithRarity(null, rarity);
    }

    public TalentRarity GetRarity(EntityClass entityClass)
    {
        return rarityByClass.ContainsKey(entityClass) ? rarityByClass[entityClass] : defaultRarity;
    }

    public Talent EnabledOnlyUnderThisEffect(ModifierType enabledUnderThisEffect)
    {
        this.enabledUnderThisEffect = enabledUnderThisEffect;
        return this;
    }

    public bool IsTalentEnabled(Entity owner)
    {
        // A talent with no required modifier is always enabled.
        if (enabledUnderThisEffect == null) return true;
        return owner.HasTemporalModifier(enabledUnderThisEffect);
    }

    public override bool Equals(object obj)
    {
        if (obj is Talent)
        {
            Talent other = ((Talent)obj);
            // Level is ignored, so levels 1 and 3 of one talent compare equal and hash alike, and
            // hash-based sets keep only one of them.
            return other.id == id;
        }
        return false;
    }

    public override int GetHashCode()
    {
        return id.GetHashCode();
    }

    public override string ToString()
    {
        return i18nKey;
    }

    public string GetTalentTranslatedName()
    {
        // For an i18n key "dash", the name key is "talent.dash" and the description key is
        // "talent.dash.desc".
        return LanguageManager.Instance.GetTextValue(I18N_TALENT_PREFIX + i18nKey);
    }

    protected static readonly string I18N_TALENT_DESCRIPTION_SUFIX = ".desc";
    protected static readonly string I18N_TALENT_PREFIX = "talent.";

    public virtual string GetTalentTranslatedDescription()
    {
        return LanguageManager.Instance.GetTextValue(I18N_TALENT_PREFIX + i18nKey + I18N_TALENT_DESCRIPTION_SUFIX);
    }

    protected static void FillJson(Talent t, JsonTalent jT)
    {
        // Only the id and level are written; other state has to be rebuilt from the registry when
        // loading.
        jT.id = t.id;
        jT.lvl = t.lvl;
    }

    protected void FillFromJson(JsonTalent jT)
    {
        id = jT.id;
        lvl = jT.lvl;
    }

    //By default all talents can be learned except for some stated ones (those that have extra conditions)
    public virtual bool EntityCanLearn(Entity entity)
    {
        return true;
    }

    /// <summary>
    /// Returns the talent that was replaced, or null when the new one was appended or rejected. A
    /// talent of equal level also replaces the current one. For example, current level 2 and new
    /// level 3 replaces it and returns level 2; new level 1 leaves the list unchanged and returns
    /// null.
    /// </summary>
    public static Talent FilterNewVersion(List<Talent> currentTalents, Talent newTalent)
    {
        for (int i = 0; i < currentTalents.Count; i++)
        {
            Talent currentTalent = currentTalents[i];
            if (currentTalent.id == newTalent.id)
            {
                if (currentTalent.lvl <= newTalent.lvl)
                {
                    currentTalents[i] = newTalent;
                    return currentTalent;
                }
                else
                {//Talent is not learned because there is a better version of it in place.
                    return null;
                }
            }
        }
        //Talent not present in list so add it.
        currentTalents.Add(newTalent);
        return null;
    }

    /// <summary>
    /// Same rules as the list version, keyed by talent id.
    /// </summary>
    public static Talent FilterNewVersion(Dictionary<TalentRepository.TalentId, Talent> currentTalents, Talent newTalent)
    {
        if (currentTalents.ContainsKey(newTalent.id))
        {
            Talent currentTalent = currentTalents[newTalent.id];
            if (currentTalent.lvl <= newTalent.lvl)
            {
                currentTalents[newTalent.id] = newTalent;
                return currentTalent;
            }
            else
            {//Talent is not learned because there is a better version of it in place.
                return null;
            }
        }
        //Talent not present in list so add it.
        currentTalents.Add(newTalent.id, newTalent);
        return null;
    }

    public virtual void OnActorDestroy(Entity actor)
    {

    }

}
