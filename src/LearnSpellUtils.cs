/*
 * Resolves an attempt to learn a spell from an item: a random roll against a formula-derived
 * chance either adds or upgrades the spell on the learner, or picks one failure penalty from
 * cumulative probability bands. TryToLearn is the entry point. It refuses on the world map, calls
 * TryToLearnNoHandicap for the roll and ApplyFailedToLearnSpellEvent on a miss, charges energy,
 * notifies registered listeners and then removes the item whatever the outcome. The listeners live
 * in a static set shared by all callers. The last helpers build tooltip text naming the playable
 * classes whose schools allow the spell.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SmartLocalization;

/// <summary>
/// Utils to learn a new spell. The way the spell is learned might vary (scrolls, tomes, etc.).
/// </summary>
public class LearnSpellUtils
{
    /// <summary>
    /// Prefix for Resources.Load paths; the sound file name is appended to it, so the trailing
    /// slash is required.
    /// </summary>
    private static readonly string SOUND_FOLDER = "Audio/FX/Other/";

    /// <summary>
    /// Localization key; the value shown to the player comes from LanguageManager or GenericInform,
    /// not from this string.
    /// </summary>
    public static readonly string I18N_SPELL_LEARNING_NOT_SUCCESFULL = "spell.learning.unsuccesfull";

    private static readonly string I18N_SPELL_LEARNING_SUCCESSFULL = "spell.learning.succesfull";

    private static readonly string I18N_SPELL_CAN_NOT_LEARN_ON_THE_WORLD_MAP = "spell.learning.not.on.worldmap";

    /// <summary>
    /// The failure thresholds are cumulative upper bounds compared against one roll in [0,1]: 0.55,
    /// 0.75, 0.75, 0.85 and 1.0. That gives bands of 55% plain failure, 20% summoned monsters, 0%
    /// gear loss, 10% attribute loss and 15% explosion.
    /// </summary>
    private static readonly float SIMPLE_FAILURE = 55 / 100f;

    /// <summary>
    /// 0.55 + 0.20 = 0.75.
    /// </summary>
    private static readonly float SUMMONS_MONSTERS = SIMPLE_FAILURE + 20 / 100f;

    /// <summary>
    /// Adds 0, so this bound equals SUMMONS_MONSTERS and the gear band between them has zero width.
    /// </summary>
    private static readonly float DESTOROYS_RANDOM_GEAR = SUMMONS_MONSTERS + 0 / 100f;

    /// <summary>
    /// 0.75 + 0.10 = 0.85; rolls from here up to EXPODES fall into the explosion band.
    /// </summary>
    private static readonly float REDUCE_ATTRIBUTE = DESTOROYS_RANDOM_GEAR + 10 / 100f;

    private static readonly float EXPODES = 1f;

    /// <summary>
    /// Pool for SummonMonstersFailure; each summoned monster draws its template uniformly from this
    /// array.
    /// </summary>
    private static readonly NPCTemplate.Id[] POSSIBLE_MONSTERS_TEMPLATES = new NPCTemplate.Id[]{ NPCTemplate.Id.BlueBlob, NPCTemplate.Id.RedBlob, NPCTemplate.Id.Lich, NPCTemplate.Id.LesserAirElemental, NPCTemplate.Id.LesserEarthElemental, NPCTemplate.Id.LesserFireElemental,
        NPCTemplate.Id.LesserShadowGhoul, NPCTemplate.Id.LesserWaterElemental,
        NPCTemplate.Id.GreenSnake, NPCTemplate.Id.GreenBlob, NPCTemplate.Id.Craws, NPCTemplate.Id.FungalWarrior,
        NPCTemplate.Id.Wolf, NPCTemplate.Id.BlackSnake, NPCTemplate.Id.HugeBat, NPCTemplate.Id.GiantRat,
        NPCTemplate.Id.MutatedScorpion
    };

    private static readonly string I18N_SPELL_LEARNING_MONSTERS_SUMMONED = "spell.learning.monsters.summoned";

    private static readonly string I18N_SPELL_LEARNING_GEAR_DESTROYED_1 = "spell.learning.gear.destroyed.1";

    private static readonly string I18N_SPELL_LEARNING_GEAR_DESTROYED_2 = "spell.learning.gear.destroyed.2";

    private static readonly string I18N_SPELL_LEARNING_GEAR_IS_ARTEFACT_1 = "spell.learning.gear.is.artefact.1";

    private static readonly string I18N_SPELL_LEARNING_GEAR_IS_ARTEFACT_2 = "spell.learning.gear.is.artefact.2";

    private static readonly string I18N_SPELL_LEARNING_ITEM_EXPLODED = "exploded";
    private static readonly string I18N_LEARNABLE_BY = "learnable.by";
    /// <summary>
    /// Callbacks run after every learning attempt with the learner and the success flag. A HashSet
    /// ignores a second registration of the same delegate. Created lazily, so it can be null until
    /// the first Add or Remove call.
    /// </summary>
    private static HashSet<Action<Entity, bool>> onTryLearnActions;

    /// <summary>
    /// Thin wrapper so callers and TryToLearn share one source for the chance; the formula itself
    /// lives in Formulas.ChanceToLearnSpell.
    /// </summary>
    public static float GetChanceToLearn(Entity e, Spell s, float instrumentLearningHandicap)
    {
        return Formulas.ChanceToLearnSpell(e, s, instrumentLearningHandicap);
    }

    /// <summary>
    /// Registers a listener that TryToLearn invokes; since the set is static, it stays registered
    /// until RemoveOnTryLearningAction is called.
    /// </summary>
    public static void AddOnTryLearningAction(Action<Entity, bool> onTryLearnAction)
    {
        if (onTryLearnActions == null)
        {
            onTryLearnActions = new HashSet<Action<Entity, bool>>();
        }
        onTryLearnActions.Add(onTryLearnAction);
    }

    /// <summary>
    /// Removes a listener if present; removing one that was never added does nothing apart from
    /// creating the empty set.
    /// </summary>
    public static void RemoveOnTryLearningAction(Action<Entity, bool> onTryLearnAction)
    {
        if (onTryLearnActions == null)
        {
            onTryLearnActions = new HashSet<Action<Entity, bool>>();
        }
        if (onTryLearnActions.Contains(onTryLearnAction))
        {
            onTryLearnActions.Remove(onTryLearnAction);
        }
    }

    /// <summary>
    /// Returns true if succesfull.
    /// </summary>
    /// <returns>The to learn.</returns>
    public static bool TryToLearn(Entity e, Spell s, float instrumentLearningHandicap, Item itemLearnedFrom)
    {
        //Can't learn spells on the worldmap
        if (!LevelMetaInfo.WORLD_MAP.id.Equals(GameManager.instance.GetCurrentLevel().levelId))
        {
            // The chance is computed once and passed in, so TryToLearnNoHandicap performs only the
            // roll and applies no handicap of its own.
            float chanceToLearn = GetChanceToLearn(e, s, instrumentLearningHandicap);
            bool success = false;
            if (LearnSpellUtils.TryToLearnNoHandicap(e, s.GetTemplate(), chanceToLearn))
            {
                success = true;
                if (e is Player)
                {
                    AchievementManager.Instance().ShowAchievementIfNeeded(AchievementManager.AchievementId.LEARN_A_SPELL);
                }
            }
            else
            {
                success = false;
                // Runs exactly one randomly chosen penalty; the item is still passed because the
                // explosion penalty names it.
                LearnSpellUtils.ApplyFailedToLearnSpellEvent(e, s, itemLearnedFrom);
            }

            if (success)
            {
                // A success costs five times the energy of a failure: 5000 against 1000.
                e.ChangeEnergyBy(-5000);
            }
            else
            {
                e.ChangeEnergyBy(-1000);
            }

            // Listeners fire after the penalty and the energy change but before the item is
            // removed, so a callback still sees the item on the learner.
            if (onTryLearnActions != null && onTryLearnActions.Count > 0)
            {
                foreach (Action<Entity, bool> a in onTryLearnActions)
                {
                    a(e, success);
                }
            }

            // The item is consumed on success and on failure alike.
            e.RemoveItem(itemLearnedFrom);

            return success;
        }
        else
        {
            // On the world map nothing is rolled, no energy is spent, listeners are not called and
            // the item is kept; only a message is shown.
            e.uiDynamicWorldTextGroup.GenericInformValue(LanguageManager.Instance.GetTextValue(I18N_SPELL_CAN_NOT_LEARN_ON_THE_WORLD_MAP));
            return false;
        }
    }

    /// <summary>
    /// Rolls Random.value against chanceToLearn; a chance of 0 never succeeds. On success the spell
    /// is added or upgraded by one level, then a message, a gendered sound and, for players, action
    /// bar mapping follow. Returns false and changes nothing on a miss.
    /// </summary>
    public static bool TryToLearnNoHandicap(Entity learner, SpellTemplate spellTemplate, float chanceToLearn)
    {
        //LEARNED SPELL
        if (UnityEngine.Random.value < chanceToLearn)
        {
            // Returns the resulting Spell, whose level decides below whether it is new enough to
            // map to the action bar.
            Spell spell = learner.UpgrateOrAddSpell(spellTemplate.GetId());
            learner.uiDynamicWorldTextGroup.GenericInformValue(spell.GetName() + LanguageManager.Instance.GetTextValue(I18N_SPELL_LEARNING_SUCCESSFULL));

            AudioClip sound;
            // Non-players and male players both get the male sound; only a female Player gets the
            // female one.
            if (learner is Player && (learner as Player).GetGender() == Gender.FEMALE)
            {
                sound = Resources.Load<AudioClip>(LearnSpellUtils.SOUND_FOLDER + "SpellLearnedFemale");
            }
            else
            {
                sound = Resources.Load<AudioClip>(LearnSpellUtils.SOUND_FOLDER + "SpellLearnedMale");

            }
            GameManager.instance.audioManager.PlaySFXAt(sound, learner.tile, 1f);

            //This function will check if the spell is eligible.
            if (learner is Player && spell.GetSpellLevel() <= 1)
            {
                GameManager.instance.GetCurrentlyActiveActionBar().MapToFreeSlot(spell);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Builds a standalone Spell one level above the learner's known copy (level 1 if unknown)
    /// without changing the learner's known spells. For example, a known level-2 spell gives a
    /// level-3 result.
    /// </summary>
    public static Spell GetNextLevelSpell(SpellTemplate spellTemplate, Entity learner)
    {
        Spell result = new Spell(spellTemplate.GetId());

        Spell previousSpell = learner.knownSpells.Find((Spell s) => { return s.GetTemplate().GetId() == spellTemplate.GetId(); });
        if (previousSpell != null)
        {
            result.SetLevel(previousSpell.GetSpellLevel() + 1);
        }
        else
        {
            result.SetLevel(1);
        }

        return result;
    }

    private static void ApplyFailedToLearnSpellEvent(Entity learner, Spell s, Item itemLearnedFrom)
    {
        // One uniform roll picks the penalty by comparing against the cumulative thresholds in
        // order; the first bound it is below wins.
        float eventToApply = UnityEngine.Random.value;
        // The learner's current level in this spell scales every penalty below: monster count and
        // level, attribute loss and explosion dice.
        int spellLevel = learner.GetSpellLevelFor(s.GetTemplate().GetId());
        if (eventToApply < SIMPLE_FAILURE)
        {
            learner.uiDynamicWorldTextGroup.GenericInform(I18N_SPELL_LEARNING_NOT_SUCCESFULL);
        }
        else if (eventToApply < SUMMONS_MONSTERS)
        {
            SummonMonstersFailure(learner, spellLevel);
        }
        else if (eventToApply < DESTOROYS_RANDOM_GEAR)
		{
			DestroyGearFailure(learner, spellLevel);
        }
        else if (eventToApply < REDUCE_ATTRIBUTE)
		{
			ReduceAttributeFailure(learner, spellLevel);
        }
        else if (eventToApply < EXPODES)
		{
			ExplodesFailure(learner, spellLevel, itemLearnedFrom);
        }
    }

    private static void SummonMonstersFailure(Entity learner, int spellLevel)
    {
        // Unity's integer Random.Range excludes the upper bound, so the count lies in [max(1,
        // L-1), L+1]. For example, L = 3 gives 2 to 4 monsters, and L = 0 gives exactly 1.
        int numMonsters = UnityEngine.Random.Range(Mathf.Max(1, spellLevel - 1), spellLevel + 2);
        if (numMonsters > 0)
        {
            // Monsters scale with both the learner and the spell. A level-10 learner failing a
            // level-3 spell gets level 12 monsters.
            int monstersLevel = learner.level - 1 + spellLevel;
            List<NPCTemplate.Id> summonableTemplates = new List<NPCTemplate.Id>(POSSIBLE_MONSTERS_TEMPLATES);

            // Passing a null actor makes SummonAction mark the monsters as ownerless. They are
            // placed around the learner's own tile as enemies, with no tearing and with a computed
            // summon area.
            SummonSpell.SummonAction(null, learner.tile, numMonsters, monstersLevel, new EntityFaction[] { EntityFaction.Enemy }, summonableTemplates, true, 0, false, -1, false);
            learner.uiDynamicWorldTextGroup.GenericInform(I18N_SPELL_LEARNING_MONSTERS_SUMMONED);
        }
    }

    private static void DestroyGearFailure(Entity learner, int spellLevel)
    {
        // Picks one equipped item uniformly. Artefacts are spared with a message, and other items
        // are unequipped with effects. If nothing is equipped, the attribute penalty is applied
        // instead.
        List<Item> equippedItems = learner.currentlyEquiped.GetEquipedGear();
        Item chosenItem = null;
        if (equippedItems.Count > 0)
        {
            chosenItem = equippedItems[UnityEngine.Random.Range(0, equippedItems.Count)];
            if (chosenItem.IsArtefact())
            {
                learner.uiDynamicWorldTextGroup.GenericInformValue(LanguageManager.Instance.GetTextValue(I18N_SPELL_LEARNING_GEAR_IS_ARTEFACT_1)
                + chosenItem.GetTranslatedName() + LanguageManager.Instance.GetTextValue(I18N_SPELL_LEARNING_GEAR_IS_ARTEFACT_2));
            }
            else
            {
                learner.currentlyEquiped.UnEquip(chosenItem);
                // Only PlayerBodyRenderer bodies show equipment, so only those are redrawn after
                // the unequip.
                if (learner.bodyHandler is PlayerBodyRenderer)
                {
                    (learner.bodyHandler as PlayerBodyRenderer).UpdateBodyRender(learner.currentlyEquiped);
                }
                GameManager.instance.fxManager.CreateFXAt(BaseSpecialEffect.Id.CREATE_FOOD_SPELL, learner.tile.transform.position, true);
                AudioClip sound = Resources.Load<AudioClip>(LearnSpellUtils.SOUND_FOLDER + "ItemBreaking");
                GameManager.instance.audioManager.PlaySFXAt(sound, learner.tile, 1f);

                learner.uiDynamicWorldTextGroup.GenericInformValue(LanguageManager.Instance.GetTextValue(I18N_SPELL_LEARNING_GEAR_DESTROYED_1)
                    + chosenItem.GetTranslatedName() + LanguageManager.Instance.GetTextValue(I18N_SPELL_LEARNING_GEAR_DESTROYED_2) + "!");
            }
        }
        else
        {
            // With nothing equipped, this penalty falls back to the attribute loss so the failure
            // still costs something.
            LearnSpellUtils.ReduceAttributeFailure(learner, spellLevel);
        }
    }

    private static void ReduceAttributeFailure(Entity learner, int spellLevel)
    {
        // Picks one attribute type uniformly from the cached list of all types.
        Attributes.AttributeType chosenAttribute = Attributes.attributeTypesCache[UnityEngine.Random.Range(0, Attributes.attributeTypesCache.Length)];
        // The float Random.Range includes both ends; the result is rounded. For example, L = 3
        // gives a value in [1, 2.5], a loss of 1 or 2; L = 6 gives [2, 4]; L = 0 gives [0, 1],
        // which can round to a loss of 0.
        int value = Mathf.RoundToInt(UnityEngine.Random.Range((float)spellLevel / 3, 1 + (float)spellLevel / 2));
        // A pooled Attributes object carries the single negative value into the learner's fixed
        // attributes; the release at the end must stay after the Add.
        Attributes fixedAttributesReduction = Attributes.PoolAttributes();

        fixedAttributesReduction.SetTypeValue(chosenAttribute, -value);
        learner.fixedAttributes.Add(fixedAttributesReduction);
        // Passes the reduction prefix joined with the attribute's enum name to GenericInform.
        learner.uiDynamicWorldTextGroup.GenericInform(TranslateUtils.I18N_ATTRIBUTE_REDUCTION_PREFIX + chosenAttribute.ToString());

        GameManager.instance.fxManager.CreateFXAt(BaseSpecialEffect.Id.CREATE_FOOD_SPELL, learner.tile.transform.position, true);
        AudioClip sound = Resources.Load<AudioClip>(LearnSpellUtils.SOUND_FOLDER + "ReducingAttributes");
        GameManager.instance.audioManager.PlaySFXAt(sound, learner.tile, 1f);

        Attributes.ReleaseAttributeToPool(fixedAttributesReduction);
    }

    private static void ExplodesFailure(Entity learner, int spellLevel, Item itemLearnedFrom)
    {
        // One d6 per spell level. For example, a level-2 spell rolls 2d6.
        int numExplosionDamageDice = spellLevel;
        int damageDone = Dice.RollSeveral(Dice.d6.X(numExplosionDamageDice));
        GameManager.instance.fxManager.CreateFXAt(BaseSpecialEffect.Id.ARCANE_EXPLOTION, learner.tile.transform.position);
        // The hit is shown as critical when the roll beats the dice's average as Dice.GetAverage
        // reports it. The learner is recorded as its own damage source.
        learner.ReduceHitPoints(learner, DamageType.Arcane, damageDone, 0, damageDone > Dice.GetAverage(Dice.d6.X(numExplosionDamageDice)), WeaponType.DamageType.NOT_PHYSICAL);
        // Names the item in the message, so itemLearnedFrom must not be null when this penalty is
        // chosen.
        learner.uiDynamicWorldTextGroup.GenericInformValue(itemLearnedFrom.GetTranslatedName() + " " + LanguageManager.Instance.GetTextValue(I18N_SPELL_LEARNING_ITEM_EXPLODED) + "!");
    }

    /// <summary>
    /// Descriptions for the UI Tooltips
    /// </summary>
    /// <returns>The by description.</returns>
    /// <param name="spell">Spell.</param>
    public static string GetLearnableByDescription(SpellTemplate spell)
    {
        // The localized prefix comes first and the class list is appended directly, so any
        // separating space must come from the localized text.
        string learnableBy = LanguageManager.Instance.GetTextValue(LearnSpellUtils.I18N_LEARNABLE_BY);

        learnableBy += ClassesThatCanLearnNames(spell);

        return learnableBy;
    }

    public static string ClassesThatCanLearnNames(SpellTemplate spell)
    {
        string learnableBy = TranslateUtils.EnumerateClasses(ClassesThatCanLearnSpell(spell));

        return learnableBy;
    }

    /// <summary>
    /// Filters the playable classes by whether each accepts the spell's school; returns an empty
    /// list when none does.
    /// </summary>
    public static List<EntityClass> ClassesThatCanLearnSpell(SpellTemplate spell)
    {
        List<EntityClass> classes = new List<EntityClass>();
        foreach (EntityClass c in EntityClass.GetPlayableClasses())
        {
            if (c.CanLearnSpellsFromSchoolType(spell.GetSchoolType()))
            {
                classes.Add(c);
            }
        }
        return classes;
    }
}
