/*
 * Keeps a static two-level table of level-up options, grouped first by entity class and then by
 * level, and draws several distinct options from it for one entity. AddOption fills the table,
 * creating the class and level entries on first use, and GetOptionsFor later reads it. For each
 * option requested, GetLevel rolls a level from the entity's fate influence, and GetAnOption makes
 * a weighted random pick from that level's list after dropping every option whose id was already
 * handed out in the same call. The rest of the class is a set of static read-only option instances
 * per class, each built with a class id and a tier from 1 to 3 in its second argument.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every field and method is static, so all callers and instances share the one table.
/// </summary>
public class LevelUpFocusOptionRepository {

    /// <summary>
    /// Class id, then level, then the options filed at that level. It stays null until the first
    /// AddOption call, so calling GetOptionsFor before any option has been added throws a
    /// NullReferenceException. The lists keep insertion order and accept the same option more than
    /// once, because AddOption checks nothing about the option itself.
    /// </summary>
    static Dictionary<EntityClass.Id, Dictionary<int, List<LvLUpContemplation>>> optionsByClassAndLevel;
    /// <summary>
    /// Highest level GetLevel can return, so levels run from 1 to MAX_LEVEL. GetOptionsFor indexes
    /// the rolled level directly, so raising this value means every class needs entries at the new
    /// levels, or the lookup throws KeyNotFoundException.
    /// </summary>
    private static readonly int MAX_LEVEL = 3;



    /// <summary>
    /// Empty, because there is no per-instance state to set up.
    /// </summary>
    public LevelUpFocusOptionRepository() {
    }

    /// <summary>
    /// Files an option under the given class and under the option's own level field, creating any
    /// missing dictionary on the way. The level comes from option.level and not from a parameter,
    /// so an option can only be drawn when GetLevel can return that level, from 1 to MAX_LEVEL. An
    /// option filed under level 0 or 4 is stored but never offered. The class comes from the
    /// entityClass argument alone.
    /// </summary>
    public static void AddOption(LvLUpContemplation option, EntityClass.Id entityClass) {
        // Lazy creation lets any call be the first use of the table, whenever that call happens.
        if (optionsByClassAndLevel == null) {
            optionsByClassAndLevel = new Dictionary<EntityClass.Id, Dictionary<int, List<LvLUpContemplation>>>();
        }

        // First option for this class: create its empty per-level map.
        if (!optionsByClassAndLevel.ContainsKey(entityClass)) {
            optionsByClassAndLevel.Add(entityClass, new Dictionary<int, List<LvLUpContemplation>>());
        }
        // First option for this class at this level: create the list that the append below writes
        // into.
        if (!optionsByClassAndLevel[entityClass].ContainsKey(option.level)) {
            optionsByClassAndLevel[entityClass].Add(option.level, new List<LvLUpContemplation>());
        }

        // Appended without checking whether an equal option or the same id is already present.
        optionsByClassAndLevel[entityClass][option.level].Add(option);
    }

    /// <summary>
    /// Returns one drawn option per unit of amount. Each draw rolls its own level, and each draw
    /// excludes the ids already in the result. The entity's class must have an entry for every
    /// level GetLevel can return; otherwise the dictionary indexer throws KeyNotFoundException. A
    /// zero or negative amount returns an empty list.
    /// </summary>
    public static List<LvLUpContemplation> GetOptionsFor(Entity e, int amount) {
        // This list is both the result and the exclusion list for the later draws, so its order is
        // the order of the draws.
        List<LvLUpContemplation> optionsGiven = new List<LvLUpContemplation>();

        int level;


        // The post-decrement tests the old value. With amount 3 the loop checks 3, 2 and 1, then
        // stops at 0, so the body runs exactly three times. A negative amount never enters the
        // loop.
        while ((amount--) > 0) {
            // The level is rolled anew on each pass, so one result can mix levels, for example two
            // level-1 options and one level-3 option.
            level = GetLevel(e);
            // Looks up the class, then the rolled level. The stored list is passed as it is, and
            // GetAnOption copies it before filtering.
            LvLUpContemplation lvLUpContemplation = GetAnOption(e, optionsByClassAndLevel[e.entityClass.id][level], optionsGiven);
            // Adding the pick here is what keeps its id out of the draws in the following passes.
            optionsGiven.Add(lvLUpContemplation);
        }

        // A new list on every call, holding amount entries when amount is positive.
        return optionsGiven;
    }

    /// <summary>
    /// Makes one weighted random pick from optionsToChooseFrom after removing every option whose id
    /// matches any entry of exclude. Matching is by id alone, and the tables reuse one id at all
    /// three tiers (ExtraStrength at 1, 2 and 3). So once a level-1 strength option is in exclude,
    /// the level-2 and level-3 strength options are filtered out too. The entity parameter is not
    /// read here.
    /// </summary>
    private static LvLUpContemplation GetAnOption(Entity entity, List<LvLUpContemplation> optionsToChooseFrom, List<LvLUpContemplation> exclude) {

        // Working copy. Calling RemoveAll on the stored list would delete options from the shared
        // table for every later call.
        List<LvLUpContemplation> filtered = new List<LvLUpContemplation>();
        filtered.AddRange(optionsToChooseFrom);
        // Find returns null when no excluded option has this id, and only then does the candidate
        // stay. Each candidate costs one scan of exclude, which holds at most the options already
        // drawn in this call.
        filtered.RemoveAll(e =>
            exclude.Find(m => m.id==e.id) != null
        );

        // Generate receives the filtered list, which is empty when every option filed at the
        // rolled level has already been given in this call.
        return WeightedRandomGenerator<LvLUpContemplation>.Generate(filtered, 0);
    }



    /// <summary>
    /// Starts at level 1 and climbs one level for each successful roll against the entity's fate
    /// influence, stopping at the first failed roll or at MAX_LEVEL. For a fate f between 0 and 1,
    /// the odds are 1-f for level 1, f(1-f) for level 2 and f*f for level 3. With f = 0.5 that
    /// gives 0.5, 0.25 and 0.25.
    /// </summary>
    private static int GetLevel(Entity e) {
        // Read once per call, so every roll in this call is tested against the same threshold.
        float fate = Formulas.GetFateInfluence(e);
        int level = 1;
        // UnityEngine.Random.value lies in [0, 1] inclusive. A fate of 0 or below therefore never
        // raises the level, and a fate above 1 always reaches MAX_LEVEL. The level check caps the
        // result at 3, however many rolls succeed.
        while (UnityEngine.Random.value < fate && level < MAX_LEVEL) {
            level++;
        }
        // Always between 1 and MAX_LEVEL, matching the level keys that GetOptionsFor indexes.
        return level;
    }


    /// <summary>
    /// Warrior options. Each family is defined three times, with a second argument of 1, 2 and 3
    /// that follows the name suffix, and with the same id throughout. The fourth argument is
    /// constant within a family but differs between families and classes, for example 400 here
    /// against 50 in the Mage strength family. Attribute options pass an Attributes value built
    /// with the suffix number.
    /// </summary>
    public static readonly LvLUpContemplation WarriorExtraStrength1 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraStrength ,1, Attributes.Strength(1), 400, EntityClass.Id.Warrior);
    public static readonly LvLUpContemplation WarriorExtraStrength2 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraStrength ,2, Attributes.Strength(2), 400, EntityClass.Id.Warrior);
    public static readonly LvLUpContemplation WarriorExtraStrength3 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraStrength ,3, Attributes.Strength(3), 400, EntityClass.Id.Warrior);

    /// <summary>
    /// Agility carries 250 in the Warrior set, below strength and constitution at 400.
    /// </summary>
    public static readonly LvLUpContemplation WarriorExtraAgility1 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraAgility ,1, Attributes.Agility(1), 250, EntityClass.Id.Warrior);
    public static readonly LvLUpContemplation WarriorExtraAgility2 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraAgility ,2, Attributes.Agility(2), 250, EntityClass.Id.Warrior);
    public static readonly LvLUpContemplation WarriorExtraAgility3 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraAgility ,3, Attributes.Agility(3), 250, EntityClass.Id.Warrior);

    public static readonly LvLUpContemplation WarriorExtraConstitution1 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraConstitution ,1, Attributes.Constitution(1), 400, EntityClass.Id.Warrior);
    public static readonly LvLUpContemplation WarriorExtraConstitution2 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraConstitution ,2, Attributes.Constitution(2), 400, EntityClass.Id.Warrior);
    public static readonly LvLUpContemplation WarriorExtraConstitution3 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraConstitution ,3, Attributes.Constitution(3), 400, EntityClass.Id.Warrior);

    /// <summary>
    /// Perception and fate both carry 200 for the Warrior.
    /// </summary>
    public static readonly LvLUpContemplation WarriorExtraPerception1 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraPerception, 1, Attributes.Perception(1), 200, EntityClass.Id.Warrior);
    public static readonly LvLUpContemplation WarriorExtraPerception2 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraPerception, 2, Attributes.Perception(2), 200, EntityClass.Id.Warrior);
    public static readonly LvLUpContemplation WarriorExtraPerception3 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraPerception, 3, Attributes.Perception(3), 200, EntityClass.Id.Warrior);

    /// <summary>
    /// Intelligence at 60 and spell power at 20 are the smallest fourth arguments among the Warrior
    /// attribute families.
    /// </summary>
    public static readonly LvLUpContemplation WarriorExtraIntelligence1 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraIntelligence ,1, Attributes.Intelligence(1),  60, EntityClass.Id.Warrior);
    public static readonly LvLUpContemplation WarriorExtraIntelligence2 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraIntelligence ,2, Attributes.Intelligence(2),  60, EntityClass.Id.Warrior);
    public static readonly LvLUpContemplation WarriorExtraIntelligence3 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraIntelligence ,3, Attributes.Intelligence(3),  60, EntityClass.Id.Warrior);

    public static readonly LvLUpContemplation WarriorExtraSpellPower1 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraSpellPower ,1, Attributes.SpellPower(1), 20, EntityClass.Id.Warrior);
    public static readonly LvLUpContemplation WarriorExtraSpellPower2 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraSpellPower ,2, Attributes.SpellPower(2), 20, EntityClass.Id.Warrior);
    public static readonly LvLUpContemplation WarriorExtraSpellPower3 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraSpellPower ,3, Attributes.SpellPower(3), 20, EntityClass.Id.Warrior);

    public static readonly LvLUpContemplation WarriorExtraFate1 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraFate, 1, Attributes.Fate(1), 200, EntityClass.Id.Warrior);
    public static readonly LvLUpContemplation WarriorExtraFate2 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraFate, 2, Attributes.Fate(2), 200, EntityClass.Id.Warrior);
    public static readonly LvLUpContemplation WarriorExtraFate3 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraFate, 3, Attributes.Fate(3), 200, EntityClass.Id.Warrior);
    
    /// <summary>
    /// Hit point options take a plain number instead of an Attributes value. The amounts are 2, 4
    /// and 6 for tiers 1 to 3, twice the tier. Every class uses this same 2/4/6 progression; only
    /// the fourth argument changes, here 300.
    /// </summary>
    public static readonly LvLUpContemplation WarriorExtraHP1 = new LevelUpHPFocusOption(LvLUpContemplation.Id.ExtraHitPoints ,1, 2, 300, EntityClass.Id.Warrior);
    public static readonly LvLUpContemplation WarriorExtraHP2 = new LevelUpHPFocusOption(LvLUpContemplation.Id.ExtraHitPoints ,2, 4, 300, EntityClass.Id.Warrior);
    public static readonly LvLUpContemplation WarriorExtraHP3 = new LevelUpHPFocusOption(LvLUpContemplation.Id.ExtraHitPoints ,3, 6, 300, EntityClass.Id.Warrior);

    /// <summary>
    /// Item options name an ItemRepository item and a count, and the ration counts double per tier:
    /// 2, 4, then 8. Reading ItemRepository's static fields here runs that class's static
    /// initialization if it has not run yet.
    /// </summary>
    public static readonly LvLUpContemplation WarriorExtraFood1 = new LevelUpGiveItemFocusOption(LvLUpContemplation.Id.ExtraFood, 1, ItemRepository.MagicRations, 2, 100, EntityClass.Id.Warrior);
    public static readonly LvLUpContemplation WarriorExtraFood2 = new LevelUpGiveItemFocusOption(LvLUpContemplation.Id.ExtraFood, 2, ItemRepository.MagicRations, 4, 100, EntityClass.Id.Warrior);
    public static readonly LvLUpContemplation WarriorExtraFood3 = new LevelUpGiveItemFocusOption(LvLUpContemplation.Id.ExtraFood, 3, ItemRepository.MagicRations, 8, 100, EntityClass.Id.Warrior);

    /// <summary>
    /// Coin options take an amount in place of an item: 300, 800 and 2500 for tiers 1 to 3. The
    /// step between tiers grows from 500 to 1700.
    /// </summary>
    public static readonly LvLUpContemplation WarriorExtraGold1 = new LevelUpGiveCoinsFocusOption(LvLUpContemplation.Id.ExtraGold, 1, 300, 70, EntityClass.Id.Warrior);
    public static readonly LvLUpContemplation WarriorExtraGold2 = new LevelUpGiveCoinsFocusOption(LvLUpContemplation.Id.ExtraGold, 2, 800, 70, EntityClass.Id.Warrior);
    public static readonly LvLUpContemplation WarriorExtraGold3 = new LevelUpGiveCoinsFocusOption(LvLUpContemplation.Id.ExtraGold, 3, 2500, 70, EntityClass.Id.Warrior);

    /// <summary>
    /// Three single-tier item options, each with its own id and each present only at the tier in
    /// its second argument: the mutation potion at 1, the rune at 2 and the miracle potion at 3.
    /// The counts are 2, 1 and 1.
    /// </summary>
    public static readonly LvLUpContemplation WarriorMutationPotions = new LevelUpGiveItemFocusOption(LvLUpContemplation.Id.MutationPotion, 1, ItemRepository.PotionOfBodyMutation, 2, 30, EntityClass.Id.Warrior);
    public static readonly LvLUpContemplation WarriorAncientRune = new LevelUpGiveItemFocusOption(LvLUpContemplation.Id.AncientRune, 2, ItemRepository.AncientRuneOfPower, 1, 30, EntityClass.Id.Warrior);
    public static readonly LvLUpContemplation WarriorMiraclePotion = new LevelUpGiveItemFocusOption(LvLUpContemplation.Id.MiraclePotion, 3, ItemRepository.MiracleInABottle, 1, 30, EntityClass.Id.Warrior);

    
    //---------------------------------------------------------------
    
    public static readonly LvLUpContemplation ArcherExtraStrength1 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraStrength, 1, Attributes.Strength(1), 200, EntityClass.Id.Archer);
    /// <summary>
    /// The Archer set repeats the Warrior layout field for field, with the same ids, tiers, items
    /// and amounts. Only the fourth arguments differ. Strength here carries 200, where the Warrior
    /// set has 400.
    /// </summary>
    public static readonly LvLUpContemplation ArcherExtraStrength2 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraStrength, 2, Attributes.Strength(2), 200, EntityClass.Id.Archer);
    public static readonly LvLUpContemplation ArcherExtraStrength3 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraStrength, 3, Attributes.Strength(3), 200, EntityClass.Id.Archer);

    /// <summary>
    /// Agility and perception are the Archer's highest families at 400.
    /// </summary>
    public static readonly LvLUpContemplation ArcherExtraAgility1 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraAgility, 1, Attributes.Agility(1), 400, EntityClass.Id.Archer);
    public static readonly LvLUpContemplation ArcherExtraAgility2 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraAgility, 2, Attributes.Agility(2), 400, EntityClass.Id.Archer);
    public static readonly LvLUpContemplation ArcherExtraAgility3 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraAgility, 3, Attributes.Agility(3), 400, EntityClass.Id.Archer);

    /// <summary>
    /// Constitution and hit points both carry 230 for the Archer.
    /// </summary>
    public static readonly LvLUpContemplation ArcherExtraConstitution1 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraConstitution, 1, Attributes.Constitution(1), 230, EntityClass.Id.Archer);
    public static readonly LvLUpContemplation ArcherExtraConstitution2 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraConstitution, 2, Attributes.Constitution(2), 230, EntityClass.Id.Archer);
    public static readonly LvLUpContemplation ArcherExtraConstitution3 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraConstitution, 3, Attributes.Constitution(3), 230, EntityClass.Id.Archer);

    public static readonly LvLUpContemplation ArcherExtraPerception1 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraPerception, 1, Attributes.Perception(1), 400, EntityClass.Id.Archer);
    public static readonly LvLUpContemplation ArcherExtraPerception2 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraPerception, 2, Attributes.Perception(2), 400, EntityClass.Id.Archer);
    public static readonly LvLUpContemplation ArcherExtraPerception3 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraPerception, 3, Attributes.Perception(3), 400, EntityClass.Id.Archer);

    /// <summary>
    /// Archer intelligence carries 160, against 60 for the Warrior. Spell power stays at 20 in both
    /// sets.
    /// </summary>
    public static readonly LvLUpContemplation ArcherExtraIntelligence1 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraIntelligence, 1, Attributes.Intelligence(1), 160, EntityClass.Id.Archer);
    public static readonly LvLUpContemplation ArcherExtraIntelligence2 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraIntelligence, 2, Attributes.Intelligence(2), 160, EntityClass.Id.Archer);
    public static readonly LvLUpContemplation ArcherExtraIntelligence3 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraIntelligence, 3, Attributes.Intelligence(3), 160, EntityClass.Id.Archer);

    public static readonly LvLUpContemplation ArcherExtraSpellPower1 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraSpellPower, 1, Attributes.SpellPower(1), 20, EntityClass.Id.Archer);
    public static readonly LvLUpContemplation ArcherExtraSpellPower2 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraSpellPower, 2, Attributes.SpellPower(2), 20, EntityClass.Id.Archer);
    public static readonly LvLUpContemplation ArcherExtraSpellPower3 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraSpellPower, 3, Attributes.SpellPower(3), 20, EntityClass.Id.Archer);

    public static readonly LvLUpContemplation ArcherExtraFate1 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraFate, 1, Attributes.Fate(1), 200, EntityClass.Id.Archer);
    public static readonly LvLUpContemplation ArcherExtraFate2 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraFate, 2, Attributes.Fate(2), 200, EntityClass.Id.Archer);
    public static readonly LvLUpContemplation ArcherExtraFate3 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraFate, 3, Attributes.Fate(3), 200, EntityClass.Id.Archer);
    
    public static readonly LvLUpContemplation ArcherExtraHP1 = new LevelUpHPFocusOption(LvLUpContemplation.Id.ExtraHitPoints, 1, 2, 230, EntityClass.Id.Archer);
    public static readonly LvLUpContemplation ArcherExtraHP2 = new LevelUpHPFocusOption(LvLUpContemplation.Id.ExtraHitPoints, 2, 4, 230, EntityClass.Id.Archer);
    public static readonly LvLUpContemplation ArcherExtraHP3 = new LevelUpHPFocusOption(LvLUpContemplation.Id.ExtraHitPoints, 3, 6, 230, EntityClass.Id.Archer);

    /// <summary>
    /// Food, gold and the three single-tier items are the same in every class, including their
    /// fourth arguments of 100, 70 and 30.
    /// </summary>
    public static readonly LvLUpContemplation ArcherExtraFood1 = new LevelUpGiveItemFocusOption(LvLUpContemplation.Id.ExtraFood, 1, ItemRepository.MagicRations, 2, 100, EntityClass.Id.Archer);
    public static readonly LvLUpContemplation ArcherExtraFood2 = new LevelUpGiveItemFocusOption(LvLUpContemplation.Id.ExtraFood, 2, ItemRepository.MagicRations, 4, 100, EntityClass.Id.Archer);
    public static readonly LvLUpContemplation ArcherExtraFood3 = new LevelUpGiveItemFocusOption(LvLUpContemplation.Id.ExtraFood, 3, ItemRepository.MagicRations, 8, 100, EntityClass.Id.Archer);

    public static readonly LvLUpContemplation ArcherExtraGold1 = new LevelUpGiveCoinsFocusOption(LvLUpContemplation.Id.ExtraGold, 1, 300, 70, EntityClass.Id.Archer);
    public static readonly LvLUpContemplation ArcherExtraGold2 = new LevelUpGiveCoinsFocusOption(LvLUpContemplation.Id.ExtraGold, 2, 800, 70, EntityClass.Id.Archer);
    public static readonly LvLUpContemplation ArcherExtraGold3 = new LevelUpGiveCoinsFocusOption(LvLUpContemplation.Id.ExtraGold, 3, 2500, 70, EntityClass.Id.Archer);

    public static readonly LvLUpContemplation ArcherMutationPotions = new LevelUpGiveItemFocusOption(LvLUpContemplation.Id.MutationPotion, 1, ItemRepository.PotionOfBodyMutation, 2, 30, EntityClass.Id.Archer);
    public static readonly LvLUpContemplation ArcherAncientRune = new LevelUpGiveItemFocusOption(LvLUpContemplation.Id.AncientRune, 2, ItemRepository.AncientRuneOfPower, 1, 30, EntityClass.Id.Archer);
    public static readonly LvLUpContemplation ArcherMiraclePotion = new LevelUpGiveItemFocusOption(LvLUpContemplation.Id.MiraclePotion, 3, ItemRepository.MiracleInABottle, 1, 30, EntityClass.Id.Archer);
    
    //---------------------------------------------------------------
    
    public static readonly LvLUpContemplation AssassinExtraStrength1 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraStrength, 1, Attributes.Strength(1), 380, EntityClass.Id.Assassin);
    /// <summary>
    /// The Assassin set again follows the Warrior layout. Strength, agility and perception share
    /// 380.
    /// </summary>
    public static readonly LvLUpContemplation AssassinExtraStrength2 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraStrength, 2, Attributes.Strength(2), 380, EntityClass.Id.Assassin);
    public static readonly LvLUpContemplation AssassinExtraStrength3 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraStrength, 3, Attributes.Strength(3), 380, EntityClass.Id.Assassin);

    public static readonly LvLUpContemplation AssassinExtraAgility1 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraAgility, 1, Attributes.Agility(1), 380, EntityClass.Id.Assassin);
    public static readonly LvLUpContemplation AssassinExtraAgility2 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraAgility, 2, Attributes.Agility(2), 380, EntityClass.Id.Assassin);
    public static readonly LvLUpContemplation AssassinExtraAgility3 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraAgility, 3, Attributes.Agility(3), 380, EntityClass.Id.Assassin);

    /// <summary>
    /// Assassin constitution carries 200, and its intelligence carries 180.
    /// </summary>
    public static readonly LvLUpContemplation AssassinExtraConstitution1 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraConstitution, 1, Attributes.Constitution(1), 200, EntityClass.Id.Assassin);
    public static readonly LvLUpContemplation AssassinExtraConstitution2 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraConstitution, 2, Attributes.Constitution(2), 200, EntityClass.Id.Assassin);
    public static readonly LvLUpContemplation AssassinExtraConstitution3 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraConstitution, 3, Attributes.Constitution(3), 200, EntityClass.Id.Assassin);

    public static readonly LvLUpContemplation AssassinExtraPerception1 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraPerception, 1, Attributes.Perception(1), 380, EntityClass.Id.Assassin);
    public static readonly LvLUpContemplation AssassinExtraPerception2 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraPerception, 2, Attributes.Perception(2), 380, EntityClass.Id.Assassin);
    public static readonly LvLUpContemplation AssassinExtraPerception3 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraPerception, 3, Attributes.Perception(3), 380, EntityClass.Id.Assassin);

    public static readonly LvLUpContemplation AssassinExtraIntelligence1 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraIntelligence, 1, Attributes.Intelligence(1), 180, EntityClass.Id.Assassin);
    public static readonly LvLUpContemplation AssassinExtraIntelligence2 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraIntelligence, 2, Attributes.Intelligence(2), 180, EntityClass.Id.Assassin);
    public static readonly LvLUpContemplation AssassinExtraIntelligence3 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraIntelligence, 3, Attributes.Intelligence(3), 180, EntityClass.Id.Assassin);

    public static readonly LvLUpContemplation AssassinExtraSpellPower1 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraSpellPower, 1, Attributes.SpellPower(1), 20, EntityClass.Id.Assassin);
    public static readonly LvLUpContemplation AssassinExtraSpellPower2 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraSpellPower, 2, Attributes.SpellPower(2), 20, EntityClass.Id.Assassin);
    public static readonly LvLUpContemplation AssassinExtraSpellPower3 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraSpellPower, 3, Attributes.SpellPower(3), 20, EntityClass.Id.Assassin);

    /// <summary>
    /// Assassin fate carries 160, the lowest fate value among the five classes, which otherwise use
    /// 200 or 300.
    /// </summary>
    public static readonly LvLUpContemplation AssassinExtraFate1 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraFate, 1, Attributes.Fate(1), 160, EntityClass.Id.Assassin);
    public static readonly LvLUpContemplation AssassinExtraFate2 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraFate, 2, Attributes.Fate(2), 160, EntityClass.Id.Assassin);
    public static readonly LvLUpContemplation AssassinExtraFate3 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraFate, 3, Attributes.Fate(3), 160, EntityClass.Id.Assassin);
    
    /// <summary>
    /// Assassin hit points keep the 2/4/6 amounts, with 180 as the fourth argument.
    /// </summary>
    public static readonly LvLUpContemplation AssassinExtraHP1 = new LevelUpHPFocusOption(LvLUpContemplation.Id.ExtraHitPoints, 1, 2, 180, EntityClass.Id.Assassin);
    public static readonly LvLUpContemplation AssassinExtraHP2 = new LevelUpHPFocusOption(LvLUpContemplation.Id.ExtraHitPoints, 2, 4, 180, EntityClass.Id.Assassin);
    public static readonly LvLUpContemplation AssassinExtraHP3 = new LevelUpHPFocusOption(LvLUpContemplation.Id.ExtraHitPoints, 3, 6, 180, EntityClass.Id.Assassin);

    public static readonly LvLUpContemplation AssassinExtraFood1 = new LevelUpGiveItemFocusOption(LvLUpContemplation.Id.ExtraFood, 1, ItemRepository.MagicRations, 2, 100, EntityClass.Id.Assassin);
    public static readonly LvLUpContemplation AssassinExtraFood2 = new LevelUpGiveItemFocusOption(LvLUpContemplation.Id.ExtraFood, 2, ItemRepository.MagicRations, 4, 100, EntityClass.Id.Assassin);
    public static readonly LvLUpContemplation AssassinExtraFood3 = new LevelUpGiveItemFocusOption(LvLUpContemplation.Id.ExtraFood, 3, ItemRepository.MagicRations, 8, 100, EntityClass.Id.Assassin);

    public static readonly LvLUpContemplation AssassinExtraGold1 = new LevelUpGiveCoinsFocusOption(LvLUpContemplation.Id.ExtraGold, 1, 300, 70, EntityClass.Id.Assassin);
    public static readonly LvLUpContemplation AssassinExtraGold2 = new LevelUpGiveCoinsFocusOption(LvLUpContemplation.Id.ExtraGold, 2, 800, 70, EntityClass.Id.Assassin);
    public static readonly LvLUpContemplation AssassinExtraGold3 = new LevelUpGiveCoinsFocusOption(LvLUpContemplation.Id.ExtraGold, 3, 2500, 70, EntityClass.Id.Assassin);

    public static readonly LvLUpContemplation AssassinMutationPotions = new LevelUpGiveItemFocusOption(LvLUpContemplation.Id.MutationPotion, 1, ItemRepository.PotionOfBodyMutation, 2, 30, EntityClass.Id.Assassin);
    public static readonly LvLUpContemplation AssassinAncientRune = new LevelUpGiveItemFocusOption(LvLUpContemplation.Id.AncientRune, 2, ItemRepository.AncientRuneOfPower, 1, 30, EntityClass.Id.Assassin);
    public static readonly LvLUpContemplation AssassinMiraclePotion = new LevelUpGiveItemFocusOption(LvLUpContemplation.Id.MiraclePotion, 3, ItemRepository.MiracleInABottle, 1, 30, EntityClass.Id.Assassin);

    //---------------------------------------------------------------

    public static readonly LvLUpContemplation DruidExtraStrength1 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraStrength, 1, Attributes.Strength(1), 300, EntityClass.Id.Druid);
    /// <summary>
    /// The Druid set uses 300 for strength, agility, constitution, perception, fate and hit points,
    /// and 250 for intelligence and spell power. It adds a mana family that the Warrior, Archer and
    /// Assassin sets do not have.
    /// </summary>
    public static readonly LvLUpContemplation DruidExtraStrength2 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraStrength, 2, Attributes.Strength(2), 300, EntityClass.Id.Druid);
    public static readonly LvLUpContemplation DruidExtraStrength3 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraStrength, 3, Attributes.Strength(3), 300, EntityClass.Id.Druid);

    public static readonly LvLUpContemplation DruidExtraAgility1 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraAgility, 1, Attributes.Agility(1), 300, EntityClass.Id.Druid);
    public static readonly LvLUpContemplation DruidExtraAgility2 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraAgility, 2, Attributes.Agility(2), 300, EntityClass.Id.Druid);
    public static readonly LvLUpContemplation DruidExtraAgility3 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraAgility, 3, Attributes.Agility(3), 300, EntityClass.Id.Druid);

    public static readonly LvLUpContemplation DruidExtraConstitution1 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraConstitution, 1, Attributes.Constitution(1), 300, EntityClass.Id.Druid);
    public static readonly LvLUpContemplation DruidExtraConstitution2 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraConstitution, 2, Attributes.Constitution(2), 300, EntityClass.Id.Druid);
    public static readonly LvLUpContemplation DruidExtraConstitution3 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraConstitution, 3, Attributes.Constitution(3), 300, EntityClass.Id.Druid);

    public static readonly LvLUpContemplation DruidExtraPerception1 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraPerception, 1, Attributes.Perception(1), 300, EntityClass.Id.Druid);
    public static readonly LvLUpContemplation DruidExtraPerception2 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraPerception, 2, Attributes.Perception(2), 300, EntityClass.Id.Druid);
    public static readonly LvLUpContemplation DruidExtraPerception3 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraPerception, 3, Attributes.Perception(3), 300, EntityClass.Id.Druid);

    public static readonly LvLUpContemplation DruidExtraIntelligence1 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraIntelligence, 1, Attributes.Intelligence(1), 250, EntityClass.Id.Druid);
    public static readonly LvLUpContemplation DruidExtraIntelligence2 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraIntelligence, 2, Attributes.Intelligence(2), 250, EntityClass.Id.Druid);
    public static readonly LvLUpContemplation DruidExtraIntelligence3 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraIntelligence, 3, Attributes.Intelligence(3), 250, EntityClass.Id.Druid);

    /// <summary>
    /// Druid spell power carries 250, far above the 20 used by the Warrior, Archer and Assassin
    /// sets.
    /// </summary>
    public static readonly LvLUpContemplation DruidExtraSpellPower1 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraSpellPower, 1, Attributes.SpellPower(1), 250, EntityClass.Id.Druid);
    public static readonly LvLUpContemplation DruidExtraSpellPower2 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraSpellPower, 2, Attributes.SpellPower(2), 250, EntityClass.Id.Druid);
    public static readonly LvLUpContemplation DruidExtraSpellPower3 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraSpellPower, 3, Attributes.SpellPower(3), 250, EntityClass.Id.Druid);

    public static readonly LvLUpContemplation DruidExtraFate1 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraFate, 1, Attributes.Fate(1), 300, EntityClass.Id.Druid);
    public static readonly LvLUpContemplation DruidExtraFate2 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraFate, 2, Attributes.Fate(2), 300, EntityClass.Id.Druid);
    public static readonly LvLUpContemplation DruidExtraFate3 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraFate, 3, Attributes.Fate(3), 300, EntityClass.Id.Druid);

    public static readonly LvLUpContemplation DruidExtraHP1 = new LevelUpHPFocusOption(LvLUpContemplation.Id.ExtraHitPoints, 1, 2, 300, EntityClass.Id.Druid);
    public static readonly LvLUpContemplation DruidExtraHP2 = new LevelUpHPFocusOption(LvLUpContemplation.Id.ExtraHitPoints, 2, 4, 300, EntityClass.Id.Druid);
    public static readonly LvLUpContemplation DruidExtraHP3 = new LevelUpHPFocusOption(LvLUpContemplation.Id.ExtraHitPoints, 3, 6, 300, EntityClass.Id.Druid);

    /// <summary>
    /// Mana options appear only in the Druid and Mage sets. Like hit points, they take a plain
    /// amount of 2, 4 and 6 rather than an Attributes value.
    /// </summary>
    public static readonly LvLUpContemplation DruidExtraMana1 = new LevelUpManaFocusOption(LvLUpContemplation.Id.ExtraManaPoints, 1, 2, 250, EntityClass.Id.Druid);
    public static readonly LvLUpContemplation DruidExtraMana2 = new LevelUpManaFocusOption(LvLUpContemplation.Id.ExtraManaPoints, 2, 4, 250, EntityClass.Id.Druid);
    public static readonly LvLUpContemplation DruidExtraMana3 = new LevelUpManaFocusOption(LvLUpContemplation.Id.ExtraManaPoints, 3, 6, 250, EntityClass.Id.Druid);

    /// <summary>
    /// The shared food, gold and single-tier item fields close the Druid set unchanged.
    /// </summary>
    public static readonly LvLUpContemplation DruidExtraFood1 = new LevelUpGiveItemFocusOption(LvLUpContemplation.Id.ExtraFood, 1, ItemRepository.MagicRations, 2, 100, EntityClass.Id.Druid);
    public static readonly LvLUpContemplation DruidExtraFood2 = new LevelUpGiveItemFocusOption(LvLUpContemplation.Id.ExtraFood, 2, ItemRepository.MagicRations, 4, 100, EntityClass.Id.Druid);
    public static readonly LvLUpContemplation DruidExtraFood3 = new LevelUpGiveItemFocusOption(LvLUpContemplation.Id.ExtraFood, 3, ItemRepository.MagicRations, 8, 100, EntityClass.Id.Druid);

    public static readonly LvLUpContemplation DruidExtraGold1 = new LevelUpGiveCoinsFocusOption(LvLUpContemplation.Id.ExtraGold, 1, 300, 70, EntityClass.Id.Druid);
    public static readonly LvLUpContemplation DruidExtraGold2 = new LevelUpGiveCoinsFocusOption(LvLUpContemplation.Id.ExtraGold, 2, 800, 70, EntityClass.Id.Druid);
    public static readonly LvLUpContemplation DruidExtraGold3 = new LevelUpGiveCoinsFocusOption(LvLUpContemplation.Id.ExtraGold, 3, 2500, 70, EntityClass.Id.Druid);

    public static readonly LvLUpContemplation DruidMutationPotions = new LevelUpGiveItemFocusOption(LvLUpContemplation.Id.MutationPotion, 1, ItemRepository.PotionOfBodyMutation, 2, 30, EntityClass.Id.Druid);
    public static readonly LvLUpContemplation DruidAncientRune = new LevelUpGiveItemFocusOption(LvLUpContemplation.Id.AncientRune, 2, ItemRepository.AncientRuneOfPower, 1, 30, EntityClass.Id.Druid);
    public static readonly LvLUpContemplation DruidMiraclePotion = new LevelUpGiveItemFocusOption(LvLUpContemplation.Id.MiraclePotion, 3, ItemRepository.MiracleInABottle, 1, 30, EntityClass.Id.Druid);

    //---------------------------------------------------------------

    public static readonly LvLUpContemplation MageExtraStrength1 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraStrength, 1, Attributes.Strength(1), 50, EntityClass.Id.Mage);
    /// <summary>
    /// The Mage set uses 50 for strength and agility, the lowest fourth arguments in that set.
    /// </summary>
    public static readonly LvLUpContemplation MageExtraStrength2 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraStrength, 2, Attributes.Strength(2), 50, EntityClass.Id.Mage);
    public static readonly LvLUpContemplation MageExtraStrength3 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraStrength, 3, Attributes.Strength(3), 50, EntityClass.Id.Mage);

    public static readonly LvLUpContemplation MageExtraAgility1 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraAgility, 1, Attributes.Agility(1), 50, EntityClass.Id.Mage);
    public static readonly LvLUpContemplation MageExtraAgility2 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraAgility, 2, Attributes.Agility(2), 50, EntityClass.Id.Mage);
    public static readonly LvLUpContemplation MageExtraAgility3 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraAgility, 3, Attributes.Agility(3), 50, EntityClass.Id.Mage);

    /// <summary>
    /// Mage constitution carries 80, and perception and fate carry 200.
    /// </summary>
    public static readonly LvLUpContemplation MageExtraConstitution1 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraConstitution, 1, Attributes.Constitution(1), 80, EntityClass.Id.Mage);
    public static readonly LvLUpContemplation MageExtraConstitution2 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraConstitution, 2, Attributes.Constitution(2), 80, EntityClass.Id.Mage);
    public static readonly LvLUpContemplation MageExtraConstitution3 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraConstitution, 3, Attributes.Constitution(3), 80, EntityClass.Id.Mage);

    public static readonly LvLUpContemplation MageExtraPerception1 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraPerception, 1, Attributes.Perception(1), 200, EntityClass.Id.Mage);
    public static readonly LvLUpContemplation MageExtraPerception2 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraPerception, 2, Attributes.Perception(2), 200, EntityClass.Id.Mage);
    public static readonly LvLUpContemplation MageExtraPerception3 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraPerception, 3, Attributes.Perception(3), 200, EntityClass.Id.Mage);

    /// <summary>
    /// Intelligence and spell power are the Mage's highest families at 400.
    /// </summary>
    public static readonly LvLUpContemplation MageExtraIntelligence1 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraIntelligence, 1, Attributes.Intelligence(1), 400, EntityClass.Id.Mage);
    public static readonly LvLUpContemplation MageExtraIntelligence2 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraIntelligence, 2, Attributes.Intelligence(2), 400, EntityClass.Id.Mage);
    public static readonly LvLUpContemplation MageExtraIntelligence3 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraIntelligence, 3, Attributes.Intelligence(3), 400, EntityClass.Id.Mage);

    public static readonly LvLUpContemplation MageExtraSpellPower1 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraSpellPower, 1, Attributes.SpellPower(1), 400, EntityClass.Id.Mage);
    public static readonly LvLUpContemplation MageExtraSpellPower2 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraSpellPower, 2, Attributes.SpellPower(2), 400, EntityClass.Id.Mage);
    public static readonly LvLUpContemplation MageExtraSpellPower3 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraSpellPower, 3, Attributes.SpellPower(3), 400, EntityClass.Id.Mage);

    public static readonly LvLUpContemplation MageExtraFate1 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraFate, 1, Attributes.Fate(1), 200, EntityClass.Id.Mage);
    public static readonly LvLUpContemplation MageExtraFate2 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraFate, 2, Attributes.Fate(2), 200, EntityClass.Id.Mage);
    public static readonly LvLUpContemplation MageExtraFate3 = new LvLUpAttributeContemplation(LvLUpContemplation.Id.ExtraFate, 3, Attributes.Fate(3), 200, EntityClass.Id.Mage);

    /// <summary>
    /// Mage hit points carry 100, the smallest hit point value of the five classes, while Mage mana
    /// carries 300, above the Druid's 250.
    /// </summary>
    public static readonly LvLUpContemplation MageExtraHP1 = new LevelUpHPFocusOption(LvLUpContemplation.Id.ExtraHitPoints, 1, 2, 100, EntityClass.Id.Mage);
    public static readonly LvLUpContemplation MageExtraHP2 = new LevelUpHPFocusOption(LvLUpContemplation.Id.ExtraHitPoints, 2, 4, 100, EntityClass.Id.Mage);
    public static readonly LvLUpContemplation MageExtraHP3 = new LevelUpHPFocusOption(LvLUpContemplation.Id.ExtraHitPoints, 3, 6, 100, EntityClass.Id.Mage);

    public static readonly LvLUpContemplation MageExtraMana1 = new LevelUpManaFocusOption(LvLUpContemplation.Id.ExtraManaPoints, 1, 2, 300, EntityClass.Id.Mage);
    public static readonly LvLUpContemplation MageExtraMana2 = new LevelUpManaFocusOption(LvLUpContemplation.Id.ExtraManaPoints, 2, 4, 300, EntityClass.Id.Mage);
    public static readonly LvLUpContemplation MageExtraMana3 = new LevelUpManaFocusOption(LvLUpContemplation.Id.ExtraManaPoints, 3, 6, 300, EntityClass.Id.Mage);

    public static readonly LvLUpContemplation MageExtraFood1 = new LevelUpGiveItemFocusOption(LvLUpContemplation.Id.ExtraFood, 1, ItemRepository.MagicRations, 2, 100, EntityClass.Id.Mage);
    public static readonly LvLUpContemplation MageExtraFood2 = new LevelUpGiveItemFocusOption(LvLUpContemplation.Id.ExtraFood, 2, ItemRepository.MagicRations, 4, 100, EntityClass.Id.Mage);
    public static readonly LvLUpContemplation MageExtraFood3 = new LevelUpGiveItemFocusOption(LvLUpContemplation.Id.ExtraFood, 3, ItemRepository.MagicRations, 8, 100, EntityClass.Id.Mage);

    public static readonly LvLUpContemplation MageExtraGold1 = new LevelUpGiveCoinsFocusOption(LvLUpContemplation.Id.ExtraGold, 1, 300, 70, EntityClass.Id.Mage);
    public static readonly LvLUpContemplation MageExtraGold2 = new LevelUpGiveCoinsFocusOption(LvLUpContemplation.Id.ExtraGold, 2, 800, 70, EntityClass.Id.Mage);
    public static readonly LvLUpContemplation MageExtraGold3 = new LevelUpGiveCoinsFocusOption(LvLUpContemplation.Id.ExtraGold, 3, 2500, 70, EntityClass.Id.Mage);

    /// <summary>
    /// As in the other sets, these single-tier items reuse the same ids, so within one
    /// GetOptionsFor call each draw excludes any of them already given.
    /// </summary>
    public static readonly LvLUpContemplation MageMutationPotions = new LevelUpGiveItemFocusOption(LvLUpContemplation.Id.MutationPotion, 1, ItemRepository.PotionOfBodyMutation, 2, 30, EntityClass.Id.Mage);
    public static readonly LvLUpContemplation MageAncientRune = new LevelUpGiveItemFocusOption(LvLUpContemplation.Id.AncientRune, 2, ItemRepository.AncientRuneOfPower, 1, 30, EntityClass.Id.Mage);
    public static readonly LvLUpContemplation MageMiraclePotion = new LevelUpGiveItemFocusOption(LvLUpContemplation.Id.MiraclePotion, 3, ItemRepository.MiracleInABottle, 1, 30, EntityClass.Id.Mage);
}
