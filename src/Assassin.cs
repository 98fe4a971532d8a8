/// <summary>
/// Defines the Assassin character class as a single configured instance. The constructor passes the
/// hit point, mana and attribute dice to the base class. It then adds the class's talents, some
/// taken as-is from TalentRepository and others built here with their own numbers, and marks most
/// of them with a rarity. It builds the talent map only after the last talent is added. It then
/// sets the class id and registers the instance in byType under that id. GetFavoredItemTypes hands
/// back one shared static array.
/// </summary>
public class Assassin : EntityClass {

    /// <summary>
    /// Each attribute gets one die per array entry. Spelled-out arrays can mix die sizes, as
    /// intelligence does with d5, d4, d4.
    /// </summary>
    private static readonly AttributesTemplate ASSASSIN_INIT_ATTR_TEMPLATE = new AttributesTemplate(
        strenght: new Dice[] { Dice.d4, Dice.d4, Dice.d4 },
        constitution: new Dice[] { Dice.d3, Dice.d3, Dice.d3 },
        agility: Dice.d4.X(3),
        intelligence: new Dice[] { Dice.d5, Dice.d4, Dice.d4},
        magic: Dice.d3.X(2),
        perception: Dice.d3.X(5),
        fate: Dice.d5.X(2)
    );

    /// <summary>
    /// Attribute dice used on level-up, as opposed to the initial template above. Every attribute
    /// is given as an X(1) call, unlike the mixed arrays of the initial template.
    /// </summary>
    private static readonly AttributesTemplate ASSASSIN_LVL_UP_ATTR_TEMPLATE = new AttributesTemplate(
        strenght: Dice.d2.X(1), 
        constitution: Dice.d2.X(1), 
        agility: Dice.d3.X(1),
        intelligence: Dice.d2.X(1),
        magic: Dice.d2.X(1),
        perception: Dice.d3.X(1), 
        fate: Dice.d2.X(1) 
    );

    /// <summary>
    /// Shared by all three PoisonWeapon tiers, both as their TTL and as the factor on their first
    /// argument, so changing it changes both values at once.
    /// </summary>
    private static readonly int POISON_WEAPON_TTL = 6;

    /// <summary>
    /// Returned by reference from GetFavoredItemTypes, so a caller that writes into the array
    /// changes it for every later call.
    /// </summary>
    private static readonly ItemType[] FAVORED_ITEM_TYPES = new ItemType[]{
        ItemType.OneHandedWeapon
    };

    /// <summary>
    /// The named arguments fix which dice set goes to hit points, mana and attributes, both
    /// initially and per level.
    /// </summary>
    public Assassin() : base("Assassin",
        initialHitPointDices: Dice.d2.X(9),
        hitPointDices: Dice.d3.X(3),
        initialManaDices: Dice.d2.X(2),
        manaDices: Dice.d3.X(1),
        initialAttrTemplate: ASSASSIN_INIT_ATTR_TEMPLATE,
        levelUpAttrTemplate: ASSASSIN_LVL_UP_ATTR_TEMPLATE) {

        // The first eight talents use the WithRarity overload that also takes this class instance;
        // the talents after them use the overload that takes only a rarity.
        AddTalent(TalentRepository.FirstAid.WithRarity(this, TalentRarity.COMMON));
        AddTalent(TalentRepository.JumpOver.WithRarity(this, TalentRarity.COMMON));
        AddTalent(TalentRepository.Intimidate.WithRarity(this, TalentRarity.COMMON));
        AddTalent(TalentRepository.Focus.WithRarity(this, TalentRarity.COMMON));
        AddTalent(TalentRepository.HeavyLifter.WithRarity(this, TalentRarity.RARE));
        AddTalent(TalentRepository.SummonMerchant.WithRarity(this, TalentRarity.COMMON));
        AddTalent(TalentRepository.SideStepMoves.WithRarity(this, TalentRarity.COMMON));
        AddTalent(TalentRepository.ThoroughCorpseLooter.WithRarity(this, TalentRarity.COMMON));

        AddTalent(TalentRepository.StealthII.WithRarity(TalentRarity.COMMON));
        AddTalent(TalentRepository.StealthIII.WithRarity(TalentRarity.RARE));
        AddTalent(TalentRepository.AssassinsSprintI.WithRarity(TalentRarity.RARE));
        AddTalent(TalentRepository.AssassinsSprintII.WithRarity(TalentRarity.UNCOMMON));
        AddTalent(TalentRepository.AssassinsSprintIII.WithRarity(TalentRarity.LEGENDARY));

        AddTalent(TalentRepository.VolleyOfKnifesI.WithRarity(TalentRarity.COMMON));
        AddTalent(TalentRepository.VolleyOfKnifesII.WithRarity(TalentRarity.RARE));
        AddTalent(TalentRepository.VolleyOfKnifesIII.WithRarity(TalentRarity.RARE));

        AddTalent(TalentRepository.BasicConfuseEnemy.WithRarity(TalentRarity.COMMON));
        AddTalent(TalentRepository.AdvancedConfuseEnemy.WithRarity(TalentRarity.COMMON));
        AddTalent(TalentRepository.ExpertConfuseEnemy.WithRarity(TalentRarity.COMMON));

        // ObserveVictim is built here rather than taken from TalentRepository, so its ttl,
        // damageMod, maxRange and cooldown values are set only in this constructor.
        AddTalent(new ObserveVictim("ObserveVictim", "UI/Talents/Assassin/ObserveVictim", 1).WithSpecifics(
            ttl: 6,
            damageMod: 0.5f,
            maxRange: 4,
            cooldown: 6
        ).WithRarity(TalentRarity.LEGENDARY));

        AddTalent(TalentRepository.RapidCutsI.WithRarity(TalentRarity.UNCOMMON));
        AddTalent(TalentRepository.RapidCutsII.WithRarity(TalentRarity.UNCOMMON));
        // The last argument is TalentRepository.TICKS_IN_AN_HOUR times two, which is two hours
        // expressed in ticks.
        AddTalent(new PickLock("PickLock", "UI/Talents/Assassin/PickLock", 1, TalentRepository.TICKS_IN_AN_HOUR * 2).WithRarity(TalentRarity.COMMON));

        // These six are added without a WithRarity call, unlike the talents above.
        AddTalent(TalentRepository.GreatStrengthI);
        AddTalent(TalentRepository.GreatStrengthII);
        AddTalent(TalentRepository.GreatStrengthIII);
        AddTalent(TalentRepository.GreatAgilityI);
        AddTalent(TalentRepository.GreatAgilityII);
        AddTalent(TalentRepository.GreatAgilityIII);

        // The two tiers share the AmbidextrousFighting type and differ in name, in the numeric
        // argument (1, then 2) and in the WithSpecifics value (0.25, then 0.5).
        AddTalent(new AmbidextrousFighting("AdvancedAmbidextrousFighting", "UI/Talents/Assassin/AdvancedAmbidextrousFighting", 1)
        .WithSpecifics(0.25f).WithRarity(TalentRarity.COMMON));
        AddTalent(new AmbidextrousFighting("ExpertAmbidextrousFighting", "UI/Talents/Assassin/ExpertAmbidextrousFighting", 2)
        .WithSpecifics(0.5f).WithRarity(TalentRarity.RARE));

        AddTalent(new DaggerAffinity("DaggerAffinityI", "UI/Talents/Assassin/DaggerAffinityI", 1).WithSpecifics(0.35f).WithRarity(TalentRarity.COMMON));
        AddTalent(new DaggerAffinity("DaggerAffinityII", "UI/Talents/Assassin/DaggerAffinityII", 2).WithSpecifics(0.7f).WithRarity(TalentRarity.UNCOMMON));

        AddTalent(new ShortSwordAffinity("ShortSwordAffinityI", "UI/Talents/Assassin/ShortSwordAffinityI", 1).WithSpecifics(0.3f).WithRarity(TalentRarity.COMMON));
        AddTalent(new ShortSwordAffinity("ShortSwordAffinityII", "UI/Talents/Assassin/ShortSwordAffinityII", 2).WithSpecifics(0.6f).WithRarity(TalentRarity.UNCOMMON));

        // The first argument is a factor times POISON_WEAPON_TTL. With a TTL of 6 the three tiers
        // get 0.48, 1.2 and 3.0, along with 3, 4 and 5 as their third value.
        AddTalent(new PoisonWeapon("PoisonWeaponI", "UI/Talents/Assassin/PoisonWeaponI", 1).WithSpecifics(0.08f * POISON_WEAPON_TTL, POISON_WEAPON_TTL, 3).WithRarity(TalentRarity.COMMON));
        AddTalent(new PoisonWeapon("PoisonWeaponII", "UI/Talents/Assassin/PoisonWeaponII", 2).WithSpecifics(0.2f * POISON_WEAPON_TTL, POISON_WEAPON_TTL, 4).WithRarity(TalentRarity.UNCOMMON));
        AddTalent(new PoisonWeapon("PoisonWeaponIII", "UI/Talents/Assassin/PoisonWeaponIII", 3).WithSpecifics(0.5f * POISON_WEAPON_TTL, POISON_WEAPON_TTL, 5).WithRarity(TalentRarity.RARE));

        // Both tiers pass the same TalentId, ASSASSIN_REFLEXES, and are told apart only by the
        // numeric argument 1 or 2 and by their name.
        AddTalent(new ImprovedReflexes(TalentRepository.TalentId.ASSASSIN_REFLEXES, "GreatReflexes", "UI/Talents/Assassin/GreatReflexes", 1).WithSpecifics(0.15f, 0.15f).WithRarity(TalentRarity.UNCOMMON));
        AddTalent(new ImprovedReflexes(TalentRepository.TalentId.ASSASSIN_REFLEXES, "AmazingReflexes", "UI/Talents/Assassin/AmazingReflexes", 2).WithSpecifics(0.3f, 0.3f).WithRarity(TalentRarity.RARE));

        AddTalent(TalentRepository.BackstabI.WithRarity(TalentRarity.COMMON));
        AddTalent(TalentRepository.BackstabII.WithRarity(TalentRarity.RARE));
        AddTalent(TalentRepository.BackstabIII.WithRarity(TalentRarity.LEGENDARY));

        AddTalent(TalentRepository.TargetWeakSpot.WithRarity(TalentRarity.UNCOMMON));

        // Called only after every AddTalent call in this constructor has run.
        BuildTalentsByIdAndLvlMap();

        // id must be assigned before the next line, because it is the key under which this
        // instance is added to byType.
        id = Id.Assassin;
        byType.Add(id, this);
    }

    public override ItemType[] GetFavoredItemTypes() {
        return FAVORED_ITEM_TYPES;
    }
}
