/*
 * Defines character classes as shared configuration objects, each bundling dice for initial and
 * per-level hit points and mana, attribute templates for creation and level-up, arcane thread
 * settings, a spell learning modifier and a talent list. Ready-made instances are built once as
 * static readonly fields and configured through chained setters that return the same object. The
 * Warrior, Assassin, Archer, Mage and Druid instances also register themselves into a shared
 * static set while that initialization runs. Entities use an instance to roll starting attributes,
 * compute level-up gains, get a localized display name and choose which talents they may learn
 * next. Talent selection needs BuildTalentsByIdAndLvlMap to have indexed the talent list first;
 * unknown or next-level talents are then filtered by learnability and dependencies and drawn at
 * random.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class EntityClass
{

    /// <summary>
    /// The constructor reads this while the static instances below are being built. Static
    /// initializers run in textual order, so if these two constants were moved below the instance
    /// fields, those instances would read 0 instead of 1.
    /// </summary>
    private static readonly int BASE_CLASS_ARCANE_THREAD_STRENGTH = 1;
    private static readonly int BASE_CLASS_ARCANE_THREAD_STRENGTH_RECOVER_RATE = 1;
    /// <summary>
    /// Returned as the same array instance by the base GetFavoredItemTypes, so every class without
    /// an override shares it and a caller that writes into it changes the result for all of them.
    /// </summary>
    private static readonly ItemType[] DEFAULT_FAVORED_ITEM_TYPES = new ItemType[]{
        ItemType.Shield, ItemType.BodyArmor, ItemType.HeadGear,
        ItemType.Hands, ItemType.Wrists, ItemType.Shoulders,
        ItemType.Legs, ItemType.Feet, ItemType.Waist, ItemType.Ring,
        ItemType.TwoHandedWeapon, ItemType.OneHandedWeapon, ItemType.RangedWeapon, ItemType.Staff

        };

    /// <summary>
    /// Display fallback used by ToString and ToStringPlural when no translation is found, and shown
    /// in the empty-talent warning.
    /// </summary>
    public string name;
    /// <summary>
    /// Set to NPC by the constructor and used to build the localization key, so every instance left
    /// at NPC looks up the same key.
    /// </summary>
    public Id id;
    public AttributesTemplate initialAttributesTemplate;
    public AttributesTemplate levelUpAttributesTemplate;
    public Dice[] hpDices;
    public Dice[] initialHPDices;
    /// <summary>
    /// Empty arrays, not null, when the five-argument constructor is used.
    /// </summary>
    public Dice[] manaDices;
    public Dice[] initialManaDices;
    /// <summary>
    /// Starts as PoolAttributes() from the constructor and is added once per gained level in
    /// GetLevelUpAtrributes.
    /// </summary>
    public Attributes flatAttributeIncreaseOnLevelUp;
    /// <summary>
    /// False until SetAsManaUser is called; nothing here sets it back to false.
    /// </summary>
    private bool isManaUser;
    private int arcaneThreadStrength;
    private int arcaneThreadStrengthRecoverRate;
    /// <summary>
    /// Defaults to 0.1f; the Mage and Druid instances raise it to 1.0f and 0.75f.
    /// </summary>
    private float spellLearningModifier;
    /// <summary>
    /// Created by the first constructor call and read by GetByClassType.
    /// </summary>
    protected static Dictionary<Id,EntityClass> byType;
    /// <summary>
    /// Stays null unless assigned, for example through SetStartingAbilities.
    /// </summary>
    public Talent[] startingAbilities;
    /// <summary>
    /// The member name becomes the suffix of the localization key in ToString, e.g. Mage gives
    /// "class.name.Mage".
    /// </summary>
    public enum Id
    {
        NPC,
        Warrior,
        Archer,
        Mage,
        Assassin,
        Druid
    }


    /// <summary>
    /// Created by the first constructor call and filled by SetAsPlayable. GetPlayableClasses hands
    /// out this live set.
    /// </summary>
    protected static HashSet<EntityClass> playableClasses;

    /// <summary>
    /// Each chained setter returns the same object, so the whole chain configures one instance.
    /// SetAsPlayable works here because the constructor has already created the set.
    /// </summary>
    public static readonly EntityClass Warrior = new Warrior().SetAsPlayable().AddFlatAttributeIncreaseOnLevelUp(Attributes.PoolAttributes(1,1,0,0,0,0,0));
    public static readonly EntityClass Assassin = new Assassin().SetStartingAbilities(new Talent[]{TalentRepository.StealthI}).SetAsPlayable().AddFlatAttributeIncreaseOnLevelUp(Attributes.PoolAttributes(1,0,1,0,0,0,0));
    public static readonly EntityClass Archer = new Archer().SetStartingAbilities(new Talent[]{TalentRepository.CreateAmmoI.WithRarity(TalentRarity.COMMON)}).SetAsPlayable().AddFlatAttributeIncreaseOnLevelUp(Attributes.PoolAttributes(0,0,1,0,0,1,0));
    public static readonly EntityClass Mage = new Mage().SetArcaneThreadStrength(10).SetAsManaUser().WithSpecificSpellLearningModifier(1.0f).SetAsPlayable().AddFlatAttributeIncreaseOnLevelUp(Attributes.PoolAttributes(0,0,0,1,1,0,0));
    public static readonly EntityClass Druid = new Druid().SetStartingAbilities(new Talent[]{TalentRepository.HumanoidAspect, TalentRepository.BearAspect, TalentRepository.NaturesBalance}).SetArcaneThreadStrength(6).SetAsManaUser().WithSpecificSpellLearningModifier(0.75f).SetAsPlayable().AddFlatAttributeIncreaseOnLevelUp(Attributes.PoolAttributes(0,1,0,0,0,1,0));




    /// <summary>
    /// Five-argument form: initial hit point dice, per-level hit point dice, then the creation and
    /// level-up templates, with mana dice left empty.
    /// </summary>
    public static readonly EntityClass Mundane = new EntityClass("Mundane", Dice.d2.X(2), Dice.d3.X(1),
            new AttributesTemplate(Dice.d4.X(3),Dice.d4.X(3),
                    new Dice[]{Dice.d4,Dice.d3,Dice.d3},
                    new Dice[]{Dice.d3,Dice.d3,Dice.d2},
                    Dice.d2.X(2),
                    Dice.d6.X(4),
                    Dice.d2.X(1)),
            new AttributesTemplate(Dice.d2.X(1),Dice.d2.X(1),Dice.d2.X(1),Dice.d2.X(1),Dice.d2.X(1),Dice.d2.X(1),Dice.d2.X(1))
    );



    public static readonly EntityClass Spawn = new EntityClass("Spawn", Dice.d2.X(2), Dice.d3.X(1),
            new AttributesTemplate(Dice.d4.X(3),Dice.d4.X(3),
                    new Dice[]{Dice.d4,Dice.d3,Dice.d2},
                    new Dice[]{Dice.d3,Dice.d2,Dice.d2},
                    Dice.d2.X(2),
                    Dice.d6.X(4),
                    Dice.d2.X(1)),
            new AttributesTemplate(Dice.d2.X(1),Dice.d2.X(1),Dice.d2.X(1),Dice.d2.X(1),Dice.d2.X(1),Dice.d2.X(1),Dice.d2.X(1))
    );



    /// <summary>
    /// Its fallback name is "Spawn", the same as the Spawn instance, and both keep id NPC, so
    /// ToString cannot tell them apart.
    /// </summary>
    public static readonly EntityClass ShadowMass = new EntityClass("Spawn", Dice.d1.X(1), Dice.d1.X(1),
            new AttributesTemplate(Dice.d4.X(3),Dice.d4.X(1),
                    new Dice[]{Dice.d4,Dice.d3,Dice.d2},
                    new Dice[]{Dice.d3,Dice.d2,Dice.d2},
                    Dice.d2.X(2),
                    Dice.d6.X(4),
                    Dice.d2.X(1)),
            new AttributesTemplate(Dice.d2.X(1),Dice.d1.X(1),Dice.d2.X(1),Dice.d2.X(1),Dice.d2.X(1),Dice.d2.X(1),Dice.d2.X(1))
    );


    /// <summary>
    /// Per-level hit points can be an explicit mixed array, here a d2 and a d3, instead of a
    /// repeated die.
    /// </summary>
    public static readonly EntityClass CommonMelee = new EntityClass("CommonMelee", Dice.d3.X(2),new Dice[]{Dice.d2 , Dice.d3},
            new AttributesTemplate(Dice.d4.X(3),Dice.d4.X(3), new Dice[]{Dice.d4,Dice.d3,Dice.d3},
                    new Dice[]{Dice.d3,Dice.d2,Dice.d2},
                    Dice.d2.X(2),
                    Dice.d6.X(5),
                    Dice.d2.X(1)),
            new AttributesTemplate(Dice.d3.X(1),Dice.d3.X(1),Dice.d2.X(1),Dice.d2.X(1),Dice.d2.X(1),Dice.d2.X(1),Dice.d2.X(1))
    );

    public static readonly EntityClass UnCommonMelee = new EntityClass("UnCommonMelee", Dice.d4.X(2), new Dice[]{Dice.d2 , Dice.d1, Dice.d3},
            new AttributesTemplate(Dice.d5.X(3),Dice.d5.X(3), new Dice[]{Dice.d4,Dice.d4,Dice.d3},
                    new Dice[]{Dice.d3,Dice.d3,Dice.d2},
                    Dice.d2.X(2),
                    Dice.d6.X(5),
                    Dice.d2.X(1)),
            new AttributesTemplate(Dice.d4.X(1),Dice.d3.X(1),Dice.d2.X(1),Dice.d2.X(1),Dice.d2.X(1),Dice.d2.X(1),Dice.d2.X(1))
    );

    public static readonly EntityClass CommonTanker = new EntityClass("CommonTanker", Dice.d2.X(4), Dice.d6.X(2),
            new AttributesTemplate(Dice.d3.X(2),Dice.d5.X(3),Dice.d3.X(3), Dice.d2.X(3), Dice.d2.X(2), Dice.d6.X(5), Dice.d2.X(1)),
            new AttributesTemplate(Dice.d2.X(1),Dice.d2.X(2),Dice.d2.X(1),Dice.d2.X(1),Dice.d2.X(1),Dice.d2.X(1),Dice.d2.X(1))
    );

    public static readonly EntityClass UnCommonTanker = new EntityClass("UnCommonTanker", Dice.d3.X(4), Dice.d8.X(2),
            new AttributesTemplate(Dice.d3.X(3),Dice.d6.X(3),Dice.d3.X(3), Dice.d2.X(3), Dice.d2.X(2), Dice.d6.X(5), Dice.d2.X(1)),
            new AttributesTemplate(Dice.d2.X(1),Dice.d2.X(2),Dice.d2.X(1),Dice.d2.X(1),Dice.d2.X(1),Dice.d2.X(1),Dice.d2.X(1))
    );

    /// <summary>
    /// Seven-argument form adds initial and per-level mana dice. SetAsManaUser still has to be
    /// chained to set the flag.
    /// </summary>
    public static readonly EntityClass LesserAirElemental = new EntityClass("CommonAirElemental",
            Dice.d4.X(2),new Dice[]{Dice.d3 , Dice.d2}, Dice.d3.X(2), new Dice[]{Dice.d2},
            new AttributesTemplate(Dice.d4.X(3),Dice.d4.X(3), Dice.d4.X(4), new Dice[]{Dice.d3,Dice.d2,Dice.d2}, Dice.d2.X(2), Dice.d6.X(5), Dice.d2.X(1)),
            new AttributesTemplate(Dice.d3.X(1), Dice.d3.X(1),Dice.d3.X(1), Dice.d2.X(1), Dice.d2.X(1), Dice.d2.X(1), Dice.d2.X(1))
    ).SetArcaneThreadStrength(2).SetAsManaUser();

    public static readonly EntityClass GreaterAirElemental = new EntityClass("GreaterAirElemental",
            Dice.d4.X(2),new Dice[]{Dice.d3 , Dice.d3}, Dice.d4.X(3), new Dice[]{Dice.d3,Dice.d3},
            new AttributesTemplate(Dice.d4.X(3), Dice.d4.X(3), Dice.d4.X(4), new Dice[]{Dice.d3,Dice.d2,Dice.d2}, Dice.d2.X(2), Dice.d6.X(5), Dice.d2.X(1)),
            new AttributesTemplate(Dice.d3.X(1), Dice.d3.X(1),Dice.d3.X(1), Dice.d2.X(1), Dice.d2.X(1), Dice.d2.X(1), Dice.d2.X(1))
    ).SetArcaneThreadStrength(4).SetAsManaUser();

    public static readonly EntityClass LesserFireElemental = new EntityClass("LesserFireElemental",
            Dice.d4.X(2),new Dice[]{Dice.d3 , Dice.d3}, Dice.d3.X(2), new Dice[]{Dice.d2},
            new AttributesTemplate(Dice.d4.X(4),Dice.d4.X(3), Dice.d4.X(3), new Dice[]{Dice.d3,Dice.d2,Dice.d2}, Dice.d2.X(2), Dice.d6.X(5), Dice.d2.X(1)),
            new AttributesTemplate(Dice.d3.X(1), Dice.d3.X(1),Dice.d3.X(1), Dice.d2.X(1), Dice.d2.X(1), Dice.d2.X(1), Dice.d2.X(1))
    ).SetArcaneThreadStrength(2).SetAsManaUser();

    public static readonly EntityClass GreaterFireElemental = new EntityClass("GreaterFireElemental",
            Dice.d3.X(3),new Dice[]{Dice.d3 , Dice.d3, Dice.d2}, Dice.d3.X(4), new Dice[]{Dice.d4},
            new AttributesTemplate(Dice.d4.X(5), Dice.d4.X(4), Dice.d4.X(4), new Dice[]{Dice.d3,Dice.d3,Dice.d3}, Dice.d2.X(4), Dice.d6.X(5), Dice.d2.X(1)),
            new AttributesTemplate(Dice.d4.X(1), Dice.d4.X(1),Dice.d4.X(1), Dice.d4.X(1), Dice.d4.X(1), Dice.d3.X(1), Dice.d2.X(1))
    ).SetArcaneThreadStrength(4).SetAsManaUser();

    public static readonly EntityClass LesserEarthElemental = new EntityClass("LesserEarthElemental",
            Dice.d6.X(2),new Dice[]{Dice.d3 , Dice.d2, Dice.d2, Dice.d2},
            new AttributesTemplate(Dice.d4.X(4), Dice.d4.X(4), Dice.d4.X(3), new Dice[]{Dice.d3}, Dice.d2.X(1), Dice.d6.X(5), Dice.d2.X(1)),
            new AttributesTemplate(Dice.d3.X(1), Dice.d4.X(1),Dice.d2.X(1), Dice.d2.X(1), Dice.d2.X(1), Dice.d2.X(1), Dice.d2.X(1))
    );

    public static readonly EntityClass GreaterEarthElemental = new EntityClass("GreaterEarthElemental",
            Dice.d6.X(3),new Dice[]{Dice.d3 , Dice.d3, Dice.d3, Dice.d2}, Dice.d3.X(2), new Dice[]{Dice.d2,Dice.d2},
            new AttributesTemplate(Dice.d4.X(4), Dice.d4.X(4), Dice.d4.X(3), new Dice[]{Dice.d3}, Dice.d2.X(3), Dice.d6.X(5), Dice.d2.X(1)),
            new AttributesTemplate(Dice.d3.X(1), Dice.d4.X(1),Dice.d2.X(1), Dice.d2.X(3), Dice.d2.X(2), Dice.d2.X(1), Dice.d2.X(1))
    );

    public static readonly EntityClass LesserWaterElemental = new EntityClass("LesserWaterElemental",
            Dice.d4.X(2),new Dice[]{Dice.d3 , Dice.d3}, Dice.d3.X(2), new Dice[]{Dice.d2, Dice.d2},
            new AttributesTemplate(Dice.d4.X(4), Dice.d4.X(3), Dice.d4.X(3), new Dice[]{Dice.d3,Dice.d2,Dice.d2}, Dice.d2.X(2), Dice.d6.X(5), Dice.d2.X(1)),
            new AttributesTemplate(Dice.d3.X(1), Dice.d3.X(1),Dice.d2.X(1), Dice.d2.X(1), Dice.d3.X(1), Dice.d2.X(1), Dice.d2.X(1))
    ).SetArcaneThreadStrength(3).SetAsManaUser();

    public static readonly EntityClass GreaterWaterElemental = new EntityClass("GreaterWaterElemental",
            Dice.d4.X(3),new Dice[]{Dice.d4 , Dice.d3}, Dice.d3.X(5), new Dice[]{Dice.d2, Dice.d3, Dice.d3},
            new AttributesTemplate(Dice.d4.X(4), Dice.d4.X(5), Dice.d4.X(4), new Dice[]{Dice.d3,Dice.d3,Dice.d4}, Dice.d2.X(6), Dice.d6.X(5), Dice.d2.X(2)),
            new AttributesTemplate(Dice.d3.X(1), Dice.d4.X(1),Dice.d3.X(1), Dice.d3.X(2), Dice.d2.X(2), Dice.d3.X(1), Dice.d2.X(1))
    ).SetArcaneThreadStrength(6).SetAsManaUser();


    public static readonly EntityClass CommonRanged = new EntityClass("CommonRanged", Dice.d2.X(2),new Dice[]{Dice.d2 , Dice.d2},
            new AttributesTemplate(Dice.d2.X(2),Dice.d3.X(3), Dice.d4.X(3), new Dice[]{Dice.d3, Dice.d3, Dice.d2}, Dice.d2.X(2), Dice.d6.X(5), Dice.d2.X(1)),
            new AttributesTemplate(Dice.d2.X(1),Dice.d2.X(1),Dice.d3.X(1),Dice.d2.X(1),Dice.d2.X(1),Dice.d3.X(1),Dice.d2.X(1))
    );

    /// <summary>
    /// Has mana dice but no SetAsManaUser call, so IsManaUser returns false for it.
    /// </summary>
    public static readonly EntityClass ShadowArcherXindi = new EntityClass("ShadowArcherXindi", Dice.d6.X(24), Dice.d3.X(5), Dice.d4.X(2), new Dice[]{Dice.d2 , Dice.d1},
            new AttributesTemplate(Dice.d2.X(2), Dice.d3.X(5), Dice.d4.X(8), new Dice[]{Dice.d3, Dice.d3, Dice.d3}, Dice.d2.X(2), Dice.d6.X(7), Dice.d2.X(1)),
            new AttributesTemplate(Dice.d2.X(1), Dice.d2.X(2), Dice.d3.X(2), Dice.d2.X(2), Dice.d2.X(1), Dice.d2.X(3), Dice.d2.X(1))
    );

    public static readonly EntityClass DarkSister = new EntityClass("DarkSister", Dice.d6.X(28), Dice.d4.X(9), Dice.d4.X(2), new Dice[]{Dice.d2 , Dice.d1},
            new AttributesTemplate(Dice.d2.X(4), Dice.d3.X(5), Dice.d4.X(7), new Dice[]{Dice.d4, Dice.d4, Dice.d4}, Dice.d2.X(2), Dice.d6.X(6), Dice.d2.X(1)),
            new AttributesTemplate(Dice.d2.X(2), Dice.d3.X(1), Dice.d3.X(2), Dice.d2.X(3), Dice.d2.X(1), Dice.d2.X(3), Dice.d2.X(1))
    );

    public static readonly EntityClass UnCommonRanged = new EntityClass("UnCommonRanged", Dice.d2.X(4), Dice.d6.X(1),
            new AttributesTemplate(Dice.d2.X(2), Dice.d3.X(3), Dice.d4.X(5), new Dice[]{Dice.d3, Dice.d3, Dice.d2}, Dice.d2.X(2), Dice.d6.X(6), Dice.d2.X(1)),
            new AttributesTemplate(Dice.d2.X(1), Dice.d2.X(1), Dice.d2.X(2), Dice.d2.X(1), Dice.d2.X(1), Dice.d2.X(2), Dice.d2.X(1))
    );

    public static readonly EntityClass RareRanged = new EntityClass("RareRanged", Dice.d2.X(5), Dice.d3.X(2),
            new AttributesTemplate(Dice.d2.X(3), Dice.d3.X(4), Dice.d4.X(6), new Dice[]{Dice.d3, Dice.d3, Dice.d3}, Dice.d2.X(3), Dice.d6.X(7), Dice.d2.X(2)),
            new AttributesTemplate(Dice.d3.X(1), Dice.d3.X(1), Dice.d3.X(2), Dice.d3.X(1), Dice.d2.X(1), Dice.d3.X(2), Dice.d2.X(1))
    );

    public static readonly EntityClass CommonAssasin = new EntityClass("CommonAssasin", Dice.d3.X(4), new Dice[]{Dice.d2 , Dice.d2},
            new AttributesTemplate(Dice.d2.X(2), Dice.d3.X(3), Dice.d4.X(5), new Dice[]{Dice.d3, Dice.d3, Dice.d2}, Dice.d2.X(2), Dice.d6.X(7), Dice.d2.X(1)),
            new AttributesTemplate(Dice.d2.X(1), Dice.d2.X(1), Dice.d2.X(2), Dice.d2.X(1), Dice.d2.X(1), Dice.d2.X(2), Dice.d2.X(1))
    );

    public static readonly EntityClass UnCommonAssasin = new EntityClass("UnCommonAssasin", Dice.d3.X(6), new Dice[]{Dice.d3 , Dice.d3},
            new AttributesTemplate(Dice.d2.X(2), Dice.d3.X(3), Dice.d4.X(8), new Dice[]{Dice.d3, Dice.d3, Dice.d2}, Dice.d2.X(2), Dice.d6.X(7), Dice.d2.X(1)),
            new AttributesTemplate(Dice.d2.X(1), Dice.d2.X(1), Dice.d2.X(2), Dice.d2.X(1), Dice.d2.X(1), Dice.d2.X(2), Dice.d2.X(1))
    );

    public static readonly EntityClass RareMelee = new EntityClass("RareMelee", Dice.d3.X(4),new Dice[]{Dice.d4 , Dice.d3, Dice.d3},
            new AttributesTemplate(Dice.d4.X(4), Dice.d4.X(4), Dice.d4.X(3), new Dice[]{Dice.d4,Dice.d3,Dice.d2}, Dice.d2.X(2), Dice.d6.X(6), Dice.d2.X(1)),
            new AttributesTemplate(Dice.d2.X(2), Dice.d2.X(2), Dice.d2.X(1), Dice.d2.X(1), Dice.d2.X(1), Dice.d2.X(1), Dice.d2.X(1))
    );

    public static readonly EntityClass UnCommonCasterMelee = new EntityClass("UnCommonCasterMelee", Dice.d6.X(36),new Dice[]{Dice.d2 , Dice.d2}, Dice.d4.X(4), Dice.d3.X(1),
            new AttributesTemplate(Dice.d3.X(4), Dice.d3.X(4), Dice.d3.X(3), new Dice[]{Dice.d4,Dice.d3,Dice.d3}, Dice.d4.X(3), Dice.d6.X(5), Dice.d3.X(1)),
            new AttributesTemplate(Dice.d2.X(2), Dice.d2.X(2), Dice.d2.X(1), Dice.d3.X(1), Dice.d3.X(1), Dice.d3.X(1), Dice.d2.X(1))
    ).SetArcaneThreadStrength(3).SetAsManaUser();

    public static readonly EntityClass UnCommonCaster = new EntityClass("UnCommonCaster", Dice.d2.X(6),new Dice[]{Dice.d2 , Dice.d3}, Dice.d3.X(7), Dice.d2.X(2),
            new AttributesTemplate(Dice.d3.X(3), Dice.d2.X(4), Dice.d3.X(2), Dice.d4.X(3), Dice.d4.X(5), Dice.d6.X(5), Dice.d3.X(1)),
            new AttributesTemplate(Dice.d2.X(1),Dice.d2.X(1),Dice.d2.X(1),Dice.d4.X(1),Dice.d3.X(2),Dice.d3.X(1),Dice.d2.X(1))
    ).SetArcaneThreadStrength(4).SetAsManaUser();

    public static readonly EntityClass RareCaster = new EntityClass("RareCaster", Dice.d2.X(6),new Dice[]{Dice.d3 , Dice.d3}, Dice.d4.X(7), Dice.d2.X(3),
            new AttributesTemplate(Dice.d3.X(3), Dice.d2.X(4), Dice.d3.X(2), Dice.d4.X(3), Dice.d4.X(5), Dice.d6.X(5), Dice.d3.X(1)),
            new AttributesTemplate(Dice.d2.X(1), Dice.d2.X(1), Dice.d2.X(1), Dice.d4.X(1), Dice.d2.X(3), Dice.d4.X(1), Dice.d2.X(1))
    ).SetArcaneThreadStrength(5).SetAsManaUser();

    /// <summary>
    /// Initial hit points are given as an explicit array of a d2 and a d1.
    /// </summary>
    public static readonly EntityClass CommonCaster = new EntityClass("CommonCaster", new Dice[]{Dice.d2, Dice.d1}, Dice.d2.X(2), Dice.d2.X(7), Dice.d4.X(1),
            new AttributesTemplate(Dice.d2.X(2), Dice.d2.X(3), Dice.d2.X(2), new Dice[]{Dice.d4, Dice.d3, Dice.d3}, Dice.d4.X(3), Dice.d6.X(5), Dice.d3.X(1)),
            new AttributesTemplate(Dice.d2.X(1),Dice.d2.X(1),Dice.d2.X(1),Dice.d3.X(1),Dice.d2.X(2),Dice.d3.X(1),Dice.d2.X(1))
    ).SetArcaneThreadStrength(4).SetAsManaUser();

    /// <summary>
    /// Every template entry is a single d1.
    /// </summary>
    public static readonly EntityClass Object = new EntityClass("Object", Dice.d2.X(5), Dice.d1.X(1),
            new AttributesTemplate(Dice.d1.X(1), Dice.d1.X(1), Dice.d1.X(1), Dice.d1.X(1), Dice.d1.X(1), Dice.d1.X(1),Dice.d1.X(1)),
            new AttributesTemplate(Dice.d1.X(1),Dice.d1.X(1),Dice.d1.X(1),Dice.d1.X(1),Dice.d1.X(1),Dice.d1.X(1),Dice.d1.X(1))
    );

    /// <summary>
    /// Shares the fallback name "VineWall" with the next instance; they differ only in dice.
    /// </summary>
    public static readonly EntityClass SummonedVineWall = new EntityClass("VineWall", Dice.d10.X(7), Dice.d5.X(3),
            new AttributesTemplate(Dice.d1.X(1), Dice.d1.X(1), Dice.d1.X(1), Dice.d1.X(1), Dice.d1.X(1), Dice.d1.X(1),Dice.d1.X(1)),
            new AttributesTemplate(Dice.d1.X(1), Dice.d2.X(2),Dice.d1.X(1),Dice.d1.X(1),Dice.d1.X(1),Dice.d1.X(1),Dice.d1.X(1))
    );

    public static readonly EntityClass VineWall = new EntityClass("VineWall", Dice.d4.X(5), Dice.d5.X(1),
            new AttributesTemplate(Dice.d1.X(1), Dice.d1.X(1), Dice.d1.X(1), Dice.d1.X(1), Dice.d1.X(1), Dice.d1.X(1),Dice.d1.X(1)),
            new AttributesTemplate(Dice.d1.X(1), Dice.d2.X(2),Dice.d1.X(1),Dice.d1.X(1),Dice.d1.X(1),Dice.d1.X(1),Dice.d1.X(1))
    );

    public static readonly EntityClass Barricade = new EntityClass("Barricade", Dice.d3.X(4), Dice.d3.X(2),
            new AttributesTemplate(Dice.d1.X(1), Dice.d1.X(1), Dice.d1.X(1), Dice.d1.X(1), Dice.d1.X(1), Dice.d1.X(1),Dice.d1.X(1)),
            new AttributesTemplate(Dice.d1.X(1), Dice.d2.X(2),Dice.d1.X(1),Dice.d1.X(1),Dice.d1.X(1),Dice.d1.X(1),Dice.d1.X(1))
    );

    public static readonly EntityClass Goo = new EntityClass("Goo", Dice.d2.X(2), Dice.d3.X(1),
            new AttributesTemplate(Dice.d2.X(1),Dice.d2.X(1),Dice.d2.X(1), new Dice[]{Dice.d4, Dice.d3, Dice.d3}, Dice.d4.X(1),    Dice.d2.X(1), Dice.d3.X(1)),
            new AttributesTemplate(Dice.d2.X(1),Dice.d2.X(1),Dice.d2.X(1),Dice.d3.X(1),Dice.d3.X(1),Dice.d3.X(1),Dice.d2.X(1))
    );

    public static readonly EntityClass TheAncientEagleDruidTharandumBoss = new EntityClass("TheAncientEagleDruidTharandumBoss",
            Dice.d6.X(22), new Dice[]{Dice.d6, Dice.d5, Dice.d4} , Dice.d4.X(5), new Dice[]{Dice.d3,Dice.d2,Dice.d2},
            new AttributesTemplate(Dice.d6.X(3), Dice.d4.X(3), Dice.d4.X(5), Dice.d3.X(3), Dice.d3.X(2), Dice.d6.X(4), Dice.d2.X(1)),
            new AttributesTemplate(Dice.d3.X(2), Dice.d3.X(2), Dice.d4.X(2), Dice.d3.X(1), Dice.d3.X(1), Dice.d3.X(2), Dice.d2.X(1))
    ).SetArcaneThreadStrength(3).SetAsManaUser();

    public static readonly EntityClass OtwokSageMasterThunderLeaf = new EntityClass("OtwokSageMasterThunderLeaf",
            Dice.d6.X(22), Dice.d5.X(2), Dice.d4.X(4), new Dice[]{Dice.d4,Dice.d3},
            new AttributesTemplate(Dice.d6.X(3), Dice.d4.X(3), Dice.d4.X(5), Dice.d3.X(4), Dice.d4.X(3), Dice.d6.X(4), Dice.d3.X(2)),
            new AttributesTemplate(Dice.d3.X(2), Dice.d2.X(2), Dice.d3.X(1), Dice.d3.X(1), Dice.d3.X(2), Dice.d3.X(2), Dice.d3.X(1))
    ).SetArcaneThreadStrength(5).SetAsManaUser();

    public static readonly EntityClass VoidWarlockLuxkes = new EntityClass("VoidWarlockLuxkes",
            Dice.d6.X(28), Dice.d4.X(11), Dice.d4.X(4), Dice.d2.X(4),
            new AttributesTemplate(Dice.d5.X(4), Dice.d4.X(4), Dice.d4.X(4), Dice.d3.X(4), Dice.d4.X(3), Dice.d6.X(4), Dice.d3.X(1)),
            new AttributesTemplate(Dice.d2.X(3), Dice.d3.X(2), Dice.d2.X(2), Dice.d3.X(1), Dice.d2.X(2), Dice.d3.X(2), Dice.d2.X(1))
    ).SetArcaneThreadStrength(6).SetAsManaUser();

    public static readonly EntityClass ArcaneMistressMexi = new EntityClass("ArcaneMistressMexi",
            Dice.d6.X(28), Dice.d6.X(9), Dice.d4.X(8), Dice.d3.X(4),
            new AttributesTemplate(Dice.d5.X(4), Dice.d4.X(4), Dice.d4.X(4), Dice.d3.X(4), Dice.d4.X(3), Dice.d6.X(4), Dice.d3.X(1)),
            new AttributesTemplate(Dice.d2.X(3), Dice.d3.X(2), Dice.d2.X(2), Dice.d2.X(2), Dice.d3.X(2), Dice.d3.X(2), Dice.d2.X(2))
    ).SetArcaneThreadStrength(6).SetAsManaUser();

    public static readonly EntityClass ElementalGuardian = new EntityClass("ElementalGuardian", Dice.d6.X(28), Dice.d6.X(12), Dice.d4.X(8), Dice.d3.X(4),
            new AttributesTemplate(Dice.d5.X(4), Dice.d4.X(4), Dice.d4.X(4), Dice.d3.X(4), Dice.d4.X(3), Dice.d6.X(4), Dice.d3.X(1)),
            new AttributesTemplate(Dice.d2.X(3), Dice.d3.X(2), Dice.d2.X(2), Dice.d2.X(2), Dice.d3.X(2),Dice.d3.X(2),Dice.d2.X(2))
    ).SetArcaneThreadStrength(8).SetAsManaUser();

    public static readonly EntityClass ShadowLieutenantKxarrBoss = new EntityClass("ShadowLieutenantKxarr", Dice.d6.X(20), Dice.d5.X(7), Dice.d3.X(1),new Dice[]{Dice.d2},
            new AttributesTemplate(Dice.d6.X(4), Dice.d4.X(4), Dice.d4.X(5), Dice.d3.X(2), Dice.d3.X(2), Dice.d6.X(4), Dice.d2.X(1)),
            new AttributesTemplate(Dice.d4.X(2), Dice.d4.X(3), Dice.d3.X(2), Dice.d2.X(1), Dice.d2.X(1), Dice.d3.X(2), Dice.d2.X(1))
    );

    /// <summary>
    /// Uses the same fallback name as ShadowLieutenantKxarrBoss.
    /// </summary>
    public static readonly EntityClass ShadowGateKeeperGrom = new EntityClass("ShadowLieutenantKxarr", Dice.d6.X(33),
            Dice.d5.X(14), Dice.d3.X(1),new Dice[]{Dice.d2},
            new AttributesTemplate(Dice.d6.X(4), Dice.d4.X(4), Dice.d4.X(5), Dice.d3.X(2), Dice.d3.X(2), Dice.d6.X(4), Dice.d2.X(1)),
            new AttributesTemplate(Dice.d4.X(2), Dice.d4.X(3), Dice.d3.X(3), Dice.d2.X(1), Dice.d2.X(1), Dice.d3.X(2), Dice.d2.X(1))
    );

    public static readonly EntityClass YagxsorTheDevourer = new EntityClass("YagxsorTheDevourer", Dice.d6.X(40), Dice.d5.X(16), Dice.d3.X(1),new Dice[]{Dice.d2},
            new AttributesTemplate(Dice.d6.X(3), Dice.d4.X(5), Dice.d4.X(3), Dice.d3.X(2), Dice.d3.X(2), Dice.d6.X(4), Dice.d2.X(1)),
            new AttributesTemplate(Dice.d3.X(2), Dice.d4.X(4), Dice.d5.X(1), Dice.d2.X(1), Dice.d2.X(1), Dice.d3.X(2), Dice.d2.X(1))
    );

    public static readonly EntityClass ShadowConstruct = new EntityClass("ShadowConstruct",
            Dice.d6.X(50), Dice.d6.X(22),
            new AttributesTemplate(Dice.d3.X(3), Dice.d6.X(4), Dice.d3.X(3), Dice.d2.X(3), Dice.d2.X(2), Dice.d6.X(5), Dice.d2.X(1)),
            new AttributesTemplate(Dice.d3.X(2), Dice.d5.X(5), Dice.d4.X(1), Dice.d2.X(1), Dice.d2.X(1), Dice.d3.X(2), Dice.d2.X(1))
    );

    public static readonly EntityClass ShadowAbomination = new EntityClass("ShadowAbomination", Dice.d6.X(10), Dice.d4.X(25),
            new AttributesTemplate(Dice.d3.X(4), Dice.d6.X(4), Dice.d3.X(4), Dice.d2.X(4), Dice.d2.X(3), Dice.d6.X(6), Dice.d2.X(2)),
            new AttributesTemplate(Dice.d6.X(2), Dice.d3.X(4), Dice.d5.X(1), Dice.d3.X(2), Dice.d3.X(2), Dice.d4.X(2), Dice.d3.X(1))
    );

    public static readonly EntityClass ShadowLordSohge = new EntityClass("ShadowLordSohge", Dice.d6.X(10), Dice.d4.X(18), Dice.d4.X(8), Dice.d3.X(4),
            new AttributesTemplate(Dice.d3.X(4), Dice.d6.X(4), Dice.d3.X(4), Dice.d2.X(4), Dice.d2.X(3), Dice.d6.X(6), Dice.d2.X(2)),
            new AttributesTemplate(Dice.d4.X(3), Dice.d4.X(4), Dice.d4.X(2), Dice.d3.X(3), Dice.d4.X(2), Dice.d5.X(2), Dice.d4.X(1))
    ).SetArcaneThreadStrength(6).SetAsManaUser();

    /// <summary>
    /// Its arcane thread strength of 12 is the largest set on any instance in this class.
    /// </summary>
    public static readonly EntityClass Merchant = new EntityClass("MagicianMerchant", Dice.d20.X(30), new Dice[]{Dice.d20 , Dice.d20}, Dice.d15.X(5), new Dice[]{Dice.d6 , Dice.d6},
            new AttributesTemplate(Dice.d6.X(3),Dice.d4.X(3),Dice.d4.X(5),Dice.d3.X(3),Dice.d3.X(3),Dice.d6.X(4),Dice.d2.X(1)),
            new AttributesTemplate(Dice.d3.X(2),Dice.d3.X(2),Dice.d4.X(2),Dice.d3.X(1),Dice.d3.X(1),Dice.d3.X(1),Dice.d2.X(1))
    ).SetArcaneThreadStrength(12).SetAsManaUser();

    /// <summary>
    /// Concatenated with the enum name of id in ToString and ToStringPlural.
    /// </summary>
    private static readonly String I18N_CLASS_PREFIX = "class.name.";
    private static readonly String I18N_CLASS_PREFIX_PLURAL = "class.name.plural.";
    /// <summary>
    /// Filled by subclasses through AddTalent and indexed by BuildTalentsByIdAndLvlMap.
    /// </summary>
    private List<Talent> talents;
    /// <summary>
    /// Maps talent id to level to Talent. It stays null until BuildTalentsByIdAndLvlMap runs, and
    /// GetTalentsNotKnownAndAvailableToEntity throws a NullReferenceException if called before
    /// that.
    /// </summary>
    private Dictionary<TalentRepository.TalentId, Dictionary<int, Talent>> allTalentsByIdAndLvl;

    /// <summary>
    /// Delegates to the full constructor with empty mana dice arrays, so the mana fields are never
    /// null.
    /// </summary>
    public EntityClass(String name, Dice[] initialHitPointDices, Dice[] hitPointDices, AttributesTemplate initialAttrTemplate, AttributesTemplate levelUpAttrTemplate) : this(name, initialHitPointDices, hitPointDices, new Dice[0], new Dice[0], initialAttrTemplate, levelUpAttrTemplate) {
    }

    /// <summary>
    /// Every constructor ends up here, including those of subclasses, since both shown constructors
    /// chain to this one.
    /// </summary>
    public EntityClass(String name, Dice[] initialHitPointDices, Dice[] hitPointDices, Dice[] initialManaDices, Dice[] manaDices, AttributesTemplate initialAttrTemplate, AttributesTemplate levelUpAttrTemplate) {
        // The static collections are created on first construction, so the SetAsPlayable calls
        // chained after construction in the static initializers always find a set.
        if(playableClasses == null) {
            playableClasses = new HashSet<EntityClass>();
        }

        if(byType == null) {
            byType = new Dictionary<Id,EntityClass>();
        }
        // Subclasses may overwrite this; plain instances stay NPC.
        this.id = EntityClass.Id.NPC;
        this.talents = new List<Talent>();
        this.name = name;
        this.initialAttributesTemplate = initialAttrTemplate;
        this.levelUpAttributesTemplate = levelUpAttrTemplate;
        // Non-mage default; WithSpecificSpellLearningModifier replaces it.
        this.spellLearningModifier = 0.1f;
        this.arcaneThreadStrength = BASE_CLASS_ARCANE_THREAD_STRENGTH;
        this.arcaneThreadStrengthRecoverRate = BASE_CLASS_ARCANE_THREAD_STRENGTH_RECOVER_RATE;
        this.hpDices = hitPointDices;
        this.initialHPDices = initialHitPointDices;
        this.manaDices = manaDices;
        this.initialManaDices = initialManaDices;
        // An empty pool, so classes without AddFlatAttributeIncreaseOnLevelUp gain no flat bonus
        // per level.
        this.flatAttributeIncreaseOnLevelUp = Attributes.PoolAttributes();
    }

    public EntityClass SetStartingAbilities(Talent[] startingAbilities)
    {
        // Stores the array reference as given and returns this so the call can sit in a setter
        // chain.
        this.startingAbilities = startingAbilities;
        return this;
    }


    public Talent[] GetClassAbilities() {
        // Returns null for a class whose startingAbilities was never assigned.
        return this.startingAbilities;
    }

    public virtual ItemType[] GetFavoredItemTypes()
    {
        // Subclasses override this to narrow the list. The base version returns the shared default
        // array.
        return DEFAULT_FAVORED_ITEM_TYPES;
    }

    public EntityClass SetAsManaUser()
    {
        // One-way switch; there is no setter back to false.
        this.isManaUser = true;
        return this;
    }


    /**
     * Can be used to increase health on level up for a warrior class (warrior's gets many health things).
     * @param flatAttributeIncreaseOnLevelUp
     * @return
     */
    public EntityClass AddFlatAttributeIncreaseOnLevelUp(Attributes flatAttributeIncreaseOnLevelUp)
    {
        // Replaces any earlier bonus instead of accumulating, so a second call discards the first
        // one.
        this.flatAttributeIncreaseOnLevelUp = flatAttributeIncreaseOnLevelUp;
        return this;
    }

    public static HashSet<EntityClass> GetPlayableClasses() {
        // Returns the live static set, so additions by callers affect every later reader.
        return playableClasses;
    }

    public EntityClass SetArcaneThreadStrengthRecoverRate(int arcaneThreadStrengthRecoverRate) {
        // Starts at BASE_CLASS_ARCANE_THREAD_STRENGTH_RECOVER_RATE (1) from the constructor.
        this.arcaneThreadStrengthRecoverRate = arcaneThreadStrengthRecoverRate;
        return  this;
    }

    public EntityClass SetAsPlayable() {
        // HashSet.Add ignores a second add of the same instance.
        playableClasses.Add(this);
        return this;
    }

    public int GetArcaneThreadStrengthRecoverRate() {
        return this.arcaneThreadStrengthRecoverRate;
    }


    public EntityClass SetArcaneThreadStrength(int arcaneThreadStrength) {
        // Starts at BASE_CLASS_ARCANE_THREAD_STRENGTH (1); the Mage instance sets 10 and the Druid
        // instance 6.
        this.arcaneThreadStrength = arcaneThreadStrength;
        return this;
    }

    public int GetArcaneThreadStrength() { return this.arcaneThreadStrength; }

    /**
     *
     * Used to customize a particular Entity Class so that they can learn more or less spells then a base mage
     * assuming they meet the other requirements for learning a spell.
     *
     * @param spellLearningModifier
     * @return
     */
    public EntityClass WithSpecificSpellLearningModifier(float spellLearningModifier)
    {
        // The default is 0.1f; the Druid instance passes 0.75f against the Mage's 1.0f.
        this.spellLearningModifier = spellLearningModifier;
        return this;
    }

    public float GetSpellLearningModifier()
    {
        return this.spellLearningModifier;
    }



    /// <summary>
    /// Builds the two-level index used by talent selection. It must run after all AddTalent calls,
    /// because talents added later are not seen until it is called again.
    /// </summary>
    protected void BuildTalentsByIdAndLvlMap()
    {

        // Each call starts from a fresh dictionary, so rebuilding never leaves stale entries. The
        // comparer comes from TalentRepository.
        this.allTalentsByIdAndLvl = new Dictionary<TalentRepository.TalentId, Dictionary<int, Talent>>(new TalentRepository.TalentIdEnumComparer());

        // An empty list only logs a warning; the map stays empty and selection then finds nothing
        // to offer.
        if (this.talents == null || this.talents.Count <= 0)
        {
            Debug.LogWarning("No talents for class " + this.name);
}

        foreach (Talent t in this.talents)
        {

            // The first talent seen with an id creates that id's inner level map.
            if (!this.allTalentsByIdAndLvl.ContainsKey(t.id))
            {
                this.allTalentsByIdAndLvl.Add(t.id, new Dictionary<int, Talent>());
            }

            Dictionary<int, Talent> talentByLvlWithId = this.allTalentsByIdAndLvl[t.id];
            // Dictionary.Add throws ArgumentException if two talents share both id and level.
            talentByLvlWithId.Add(t.lvl, t);
        }
    }


    public static EntityClass GetByClassType(EntityClass.Id classType)
    {
        // The Dictionary indexer throws KeyNotFoundException when no class has been registered
        // under classType.
        return byType[classType];
    }

    public static IEnumerable<EntityClass> Values
    {
        get {
            // Yields a single element, Warrior; no other instance is enumerated.
            yield return  EntityClass.Warrior;
        }
    }

    public override String ToString()
    {

        // Example: id Mage looks up "class.name.Mage". Because the key uses id and not name, all
        // NPC-id instances share "class.name.NPC".
        String result = SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_CLASS_PREFIX + this.id.ToString());
        if (String.Empty.Equals(result))
        {
            // Falls back to the raw name when the lookup yields an empty string. Concatenating
            // with string.Empty turns a null name into an empty string.
            return string.Empty + this.name;
        }
        return result;
    }


    public String ToStringPlural()
    {
        // Same lookup and fallback as ToString but with the plural prefix, e.g.
        // "class.name.plural.Mage". The fallback is the singular name.
        String result = SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_CLASS_PREFIX_PLURAL + this.id.ToString());
        if (String.Empty.Equals(result))
        {
            return string.Empty + this.name;
        }
        return result;
    }

    /**
     * Get a random selection of talents that the Entity does not already know.
     * @param amount
     * @param alreadyKnownTalents
     * @param entity
     * @return
     */
    public List<Talent> GetRandomTalents(int amount, List<Talent> alreadyKnownTalents, Entity entity)
    {
        // Candidates are computed once; the rarity helper then draws from that fixed pool.
        List<Talent> uniqueTalents = GetTalentsNotKnownAndAvailableToEntity(alreadyKnownTalents, entity);
        List<Talent> rewardedTalents = new List<Talent>();

        TalentRarityHelper rarityHelper = TalentRarityHelper.Instantiate(this, uniqueTalents);

        // Stops at amount, or earlier when the helper has nothing left, so the result can be
        // shorter than requested. An amount of zero or less returns an empty list.
        while (rewardedTalents.Count < amount)
        {
            Talent drawnTalent = rarityHelper.DrawTalentRandomly();
            if (drawnTalent != null)
            {
                rewardedTalents.Add(drawnTalent);
            }
            else
            {
                // A null draw means the helper is exhausted, so looping further would never end.
                break;
            }
        }

        return rewardedTalents;
    }

    /// <summary>
    /// Returns at most one candidate per talent id in this class: level 1 for unknown talents, or
    /// the next level for known ones, kept only if the entity can learn it and all its dependencies
    /// are known.
    /// </summary>
    public List<Talent> GetTalentsNotKnownAndAvailableToEntity(List<Talent> alreadyKnownTalents, Entity entity)
    {


        List<Talent> result = new List<Talent>();

        // Built before any evaluation, so a null alreadyKnownTalents or a duplicated id in it
        // throws before any result is produced.
        Dictionary<TalentRepository.TalentId, int> talentLevelById = this.BuildTalentLevelByIdMap(alreadyKnownTalents);

        // Iterates only this class's own talent ids; known talents from other sources are only
        // used for level and dependency checks.
        foreach (TalentRepository.TalentId talentId in this.allTalentsByIdAndLvl.Keys)
        {
            Talent talentToEvaluate = null;
            // The else branch indexes level 1 directly, so a class talent whose lowest level is
            // not 1 throws KeyNotFoundException there.
            if (talentLevelById.ContainsKey(talentId))
            {
                //Entity knows something about this talent
                int lvl = talentLevelById[talentId];
                // Example: known at level 2 with class levels 1 to 3 offers level 3; if the class
                // has only levels 1 to 2, nothing is offered for that id.
                if (this.allTalentsByIdAndLvl[talentId].ContainsKey(lvl +1))
                {
                    //Entity does not know the next level of this spell
                    talentToEvaluate = this.allTalentsByIdAndLvl[talentId][lvl + 1];
                }
            } else {
                //Entity knows nothing about this talent
                talentToEvaluate = this.allTalentsByIdAndLvl[talentId][1];
            }

            // A null candidate means the entity already has the top level this class offers.
            if (talentToEvaluate != null && talentToEvaluate.EntityCanLearn(entity))
            {
                //Check if the talent depends on some other talent.
                //If so make sure the entity already knows that talent.
                int matchedDependencies = 0;
                HashSet<TalentRepository.TalentId> dependencies = talentToEvaluate.GetTalentDependencies();
                // Counts the known talents whose id is a dependency. Duplicate ids were already
                // rejected by BuildTalentLevelByIdMap, so each dependency is counted at most once.
                foreach (Talent dependency in alreadyKnownTalents)
                {
                    if (dependencies.Contains(dependency.id))
                    {
                        matchedDependencies++;
                    }
                }
                // Equal counts mean every dependency is known. An empty dependency set gives 0 ==
                // 0 and passes.
                if(matchedDependencies == dependencies.Count)
                {
                    //only add the talent to evaluate if we met all the minimum dependencies to learn it yet.
                    result.Add(talentToEvaluate);
                }
            }
        }

        return result;
    }

    private Dictionary<TalentRepository.TalentId, int> BuildTalentLevelByIdMap(List<Talent> talents)
    {
        Dictionary <TalentRepository.TalentId, int> result = new Dictionary<TalentRepository.TalentId, int>(new TalentRepository.TalentIdEnumComparer());
        foreach (Talent t in talents)
        {
            // Dictionary.Add throws ArgumentException if the same talent id appears twice in the
            // known list.
            result.Add(t.id, t.lvl);
        }

        return result;
    }



    protected void AddTalent(Talent t)
    {
        // Only appends. BuildTalentsByIdAndLvlMap has to be called afterwards for the new talent
        // to be offered.
        this.talents.Add(t);
    }


    /*
    * Will return the base attributes for this entity by calculating the
    * dice rolls based on the initialAttributesTemplate.
    */
    public Attributes BuildInitialAttributes() {
        // Rolls the creation template once; each call gives a new roll.
        return this.initialAttributesTemplate.BuildAttributes(0);
    }

    public Attributes GetLevelUpAtrributes(int numToLevels)
    {
        // A single level rolls the template once and adds the flat bonus once.
        if (numToLevels == 1) {
            return this.levelUpAttributesTemplate.BuildAttributes(-1).Add(this.flatAttributeIncreaseOnLevelUp);
        } else {
            // Several levels use the template's averaged build and add the flat bonus times
            // numToLevels. For example, Warrior's (1,1,0,0,0,0,0) over 3 levels adds
            // (3,3,0,0,0,0,0). Zero or negative counts also take this branch.
            return this.levelUpAttributesTemplate.BuildAveragedAttributes(-1, numToLevels).Add(Attributes.PoolAttributes(this.flatAttributeIncreaseOnLevelUp).MultiplyBy(numToLevels));
        }
    }


    /// <summary>
    /// Empty hook; subclasses override it to adjust a newly created entity.
    /// </summary>
    public virtual void ApplyOnCharacterCreation(Entity e, Race r)
    {

    }

    public bool IsManaUser() {
        return this.isManaUser;
    }


    /// <summary>
    /// The base class can learn no school; subclasses override this to allow schools.
    /// </summary>
    public virtual bool CanLearnSpellsFromSchoolType(SpellTemplate.SchoolType schoolType)
    {
        return false;
    }

    /// <summary>
    /// Called per tick with the owning entity. Subclasses override it for periodic class effects.
    /// </summary>
    public virtual void UpdateOnTick(Entity entity)
    {
        //No op by default
    }
}
