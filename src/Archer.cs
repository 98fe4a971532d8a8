/*
 * Sets up the Archer character class. The two static attribute templates go to the base
 * EntityClass constructor, and GetFavoredItemTypes returns the static favored item types. The
 * constructor fills the talent list through AddTalent, using talents from TalentRepository or
 * built inline with their tier and WithSpecifics values. Then it calls BuildTalentsByIdAndLvlMap,
 * sets id and registers the instance in byType, so every AddTalent runs before the map is built
 * and id is set before it becomes the key.
 */
using UnityEngine;

public class Archer : EntityClass{

    /// <summary>
    /// Static readonly initializers run before any instance constructor, so both templates exist
    /// when the constructor passes them to base(...). The level-up template uses only Dice.X(1)
    /// values, while the initial one mixes Dice arrays with Dice.X(...) values.
    /// </summary>
    private static readonly AttributesTemplate ARCHER_INIT_ATTR_TEMPLATE = new AttributesTemplate(new Dice[]{Dice.d4, Dice.d3, Dice.d3}, new Dice[]{Dice.d4, Dice.d4, Dice.d3}, Dice.d4.X(3), new Dice[]{Dice.d6, Dice.d4, Dice.d4}, Dice.d3.X(2), Dice.d3.X(6), Dice.d6.X(2));
    private static readonly AttributesTemplate ARCHER_LVL_UP_ATTR_TEMPLATE = new AttributesTemplate(Dice.d2.X(1), Dice.d3.X(1), Dice.d3.X(1), Dice.d2.X(1), Dice.d2.X(1), Dice.d2.X(1), Dice.d2.X(1));
    private static readonly ItemType[] FAVORED_ITEM_TYPES = new ItemType[]{ItemType.RangedWeapon};

    public Archer() : base("Archer", Dice.d2.X(9), Dice.d3.X(3), Dice.d2.X(2), new Dice[]{Dice.d3}, ARCHER_INIT_ATTR_TEMPLATE, ARCHER_LVL_UP_ATTR_TEMPLATE){
        // The first eight talents pass this to WithRarity along with the rarity; every talent
        // after them passes only the rarity.
        AddTalent(TalentRepository.FirstAid.WithRarity(this, TalentRarity.COMMON));
        AddTalent(TalentRepository.JumpOver.WithRarity(this, TalentRarity.COMMON));
        AddTalent(TalentRepository.Intimidate.WithRarity(this, TalentRarity.UNCOMMON));
        AddTalent(TalentRepository.Focus.WithRarity(this, TalentRarity.COMMON));
        AddTalent(TalentRepository.HeavyLifter.WithRarity(this, TalentRarity.UNCOMMON));
        AddTalent(TalentRepository.SummonMerchant.WithRarity(this, TalentRarity.COMMON));
        AddTalent(TalentRepository.SideStepMoves.WithRarity(this, TalentRarity.COMMON));
        AddTalent(TalentRepository.ThoroughCorpseLooter.WithRarity(this, TalentRarity.UNCOMMON));

        // The three tiers get RARE, UNCOMMON and LEGENDARY in that order.
        AddTalent(TalentRepository.MultishotI.WithRarity(TalentRarity.RARE));
        AddTalent(TalentRepository.MultishotII.WithRarity(TalentRarity.UNCOMMON));
        AddTalent(TalentRepository.MultishotIII.WithRarity(TalentRarity.LEGENDARY));

        AddTalent(TalentRepository.PoisonShotI.WithRarity(TalentRarity.COMMON));
        AddTalent(TalentRepository.PoisonShotII.WithRarity(TalentRarity.UNCOMMON));
        AddTalent(TalentRepository.PoisonShotIII.WithRarity(TalentRarity.RARE));

        AddTalent(TalentRepository.DirtyShotI.WithRarity(TalentRarity.COMMON));
        AddTalent(TalentRepository.DirtyShotII.WithRarity(TalentRarity.RARE));
        AddTalent(TalentRepository.DirtyShotIII.WithRarity(TalentRarity.RARE));

        // The trailing constructor integer matches the tier numeral in the name and icon path.
        // Across tiers only the first WithSpecifics value rises (0.8, 1.2, 2.0); the other two
        // stay 1 and 5.
        AddTalent(new ExplosiveShot("ExplosiveShotI", "UI/Talents/ExplosiveShotI", 1).WithSpecifics(0.8f, 1,5).WithRarity(TalentRarity.UNCOMMON));
        AddTalent(new ExplosiveShot("ExplosiveShotII", "UI/Talents/ExplosiveShotII", 2).WithSpecifics(1.2f, 1,5).WithRarity(TalentRarity.UNCOMMON));
        AddTalent(new ExplosiveShot("ExplosiveShotIII", "UI/Talents/ExplosiveShotIII", 3).WithSpecifics(2.0f,1,5).WithRarity(TalentRarity.RARE));

        // The first two WithSpecifics values rise with the tier (400 and 3, 500 and 4, 650 and 5),
        // while the third stays 6.
        AddTalent(new ShockingShot("ShockingShotI", "UI/Talents/ShockingShotI", 1).WithSpecifics(400, 3,6).WithRarity(TalentRarity.UNCOMMON));
        AddTalent(new ShockingShot("ShockingShotII", "UI/Talents/ShockingShotII", 2).WithSpecifics(500, 4,6).WithRarity(TalentRarity.UNCOMMON));
        AddTalent(new ShockingShot("ShockingShotIII", "UI/Talents/ShockingShotIII", 3).WithSpecifics(650, 5,6).WithRarity(TalentRarity.RARE));

        AddTalent(TalentRepository.FlareShot.WithRarity(TalentRarity.UNCOMMON));

        AddTalent(TalentRepository.ShotAndJumpI.WithRarity(TalentRarity.UNCOMMON));
        AddTalent(TalentRepository.ShotAndJumpII.WithRarity(TalentRarity.RARE));

        AddTalent(new PreparedShot("PreparedShotI", "UI/Talents/PreparedShotI", 1).WithSpecifics(2000, 4.0f,1.5f,16).WithRarity(TalentRarity.LEGENDARY));
        AddTalent(new PreparedShot("PreparedShotII", "UI/Talents/PreparedShotII", 2).WithSpecifics(1800, 6.5f,1.7f,14).WithRarity(TalentRarity.RARE));

        // Only tiers II and III are added. Each tier gets its own four Ammo templates and the same
        // BaseSpecialEffect.Id.CREATE_AMMO, and its last argument differs from the other tier's
        // only in its final factor, 3 versus 4.
        AddTalent(new CreateAmmo("CreateAmmoII","UI/Talents/CreateAmmoII", 2).SetUp(new Ammo[]{ItemRepository.ArrowsSteel, ItemRepository.ProjectilesSteel, ItemRepository.BoltsSteel, ItemRepository.BulletsMithril}, BaseSpecialEffect.Id.CREATE_AMMO, 20, 40, 4500, 6*6*2*3).WithRarity(TalentRarity.RARE));
        AddTalent(new CreateAmmo("CreateAmmoIII","UI/Talents/CreateAmmoIII", 3).SetUp(new Ammo[]{ItemRepository.ArrowsMithril, ItemRepository.ProjectilesMithril, ItemRepository.BoltsMithril, ItemRepository.BulletsCrystal}, BaseSpecialEffect.Id.CREATE_AMMO, 25, 55, 4000, 6*6*2*4).WithRarity(TalentRarity.LEGENDARY));

        AddTalent(TalentRepository.PiercingShotI.WithRarity(TalentRarity.RARE));
        AddTalent(TalentRepository.PiercingShotII.WithRarity(TalentRarity.RARE));

        AddTalent(TalentRepository.PlaceLegHoldTrap.WithRarity(TalentRarity.COMMON));

        // The six Great* talents are added just as TalentRepository holds them, with no WithRarity
        // call.
        AddTalent(TalentRepository.GreatPerceptionI);
        AddTalent(TalentRepository.GreatPerceptionII);
        AddTalent(TalentRepository.GreatPerceptionIII);
        AddTalent(TalentRepository.GreatAgilityI);
        AddTalent(TalentRepository.GreatAgilityII);
        AddTalent(TalentRepository.GreatAgilityIII);
        AddTalent(new SlingAffinity("SlingAffinityI", "UI/Talents/SlingAffinityI", 1).WithSpecifics(0.35f).WithRarity(TalentRarity.UNCOMMON));
        AddTalent(new SlingAffinity("SlingAffinityII", "UI/Talents/SlingAffinityII", 2).WithSpecifics(0.7f).WithRarity(TalentRarity.UNCOMMON));

        AddTalent(new BowAffinity("BowAffinityI", "UI/Talents/BowAffinityI", 1).WithSpecifics(0.35f).WithRarity(TalentRarity.UNCOMMON));
        AddTalent(new BowAffinity("BowAffinityII", "UI/Talents/BowAffinityII", 2).WithSpecifics(0.7f).WithRarity(TalentRarity.UNCOMMON));

        AddTalent(new RapidReload("RapidReloadI", "UI/Talents/RapidReloadI", 1).WithSpecifics(0.12f).WithRarity(TalentRarity.UNCOMMON));
        AddTalent(new RapidReload("RapidReloadII", "UI/Talents/RapidReloadII", 2).WithSpecifics(0.25f).WithRarity(TalentRarity.RARE));

        AddTalent(new CarefullShots("CarefullShotsI", "UI/Talents/CarefullShotsI", 1).SetAmmoRecoverChance(0.2f).WithRarity(TalentRarity.COMMON));
        AddTalent(new CarefullShots("CarefullShotsII", "UI/Talents/CarefullShotsII", 2).SetAmmoRecoverChance(0.45f).WithRarity(TalentRarity.LEGENDARY));

        AddTalent(new CrossbowAffinity("CrossbowAffinityI", "UI/Talents/CrossbowAffinityI", 1).WithSpecifics(0.35f).WithRarity(TalentRarity.UNCOMMON));
        AddTalent(new CrossbowAffinity("CrossbowAffinityII", "UI/Talents/CrossbowAffinityII", 2).WithSpecifics(0.7f).WithRarity(TalentRarity.UNCOMMON));

        AddTalent(new GunsAffinity("GunsAffinityI", "UI/Talents/GunsAffinityI", 1).WithSpecifics(0.35f).WithRarity(TalentRarity.UNCOMMON));
        AddTalent(new GunsAffinity("GunsAffinityII", "UI/Talents/GunsAffinityII", 2).WithSpecifics(0.7f).WithRarity(TalentRarity.UNCOMMON));

        // Both entries share TalentRepository.TalentId.DODGE_TRAINING. They differ in level (1 and
        // 2), name, icon path under UI/Talents/Archer and first WithSpecifics value (0.15 and
        // 0.3); the second value is 0 in both.
        AddTalent(new ImprovedReflexes(TalentRepository.TalentId.DODGE_TRAINING, "DodgeTraining", "UI/Talents/Archer/DodgeTraining", 1).WithSpecifics(0.15f, 0f).WithRarity(TalentRarity.RARE));
        AddTalent(new ImprovedReflexes(TalentRepository.TalentId.DODGE_TRAINING, "ImprovedDodgeTraining", "UI/Talents/Archer/ImprovedDodgeTraining", 2).WithSpecifics(0.3f, 0f).WithRarity(TalentRarity.LEGENDARY));

        AddTalent(TalentRepository.LightOfFootI.WithRarity(TalentRarity.UNCOMMON));
        AddTalent(TalentRepository.LightOfFootII.WithRarity(TalentRarity.RARE));


        BuildTalentsByIdAndLvlMap();
        // id has to be set before byType.Add, which uses it as the key for this instance.
        this.id = Id.Archer;
        byType.Add(this.id, this);
	}

    /// <summary>
    /// Returns the shared static array, not a copy, so a caller that changes its contents changes
    /// them for every later call.
    /// </summary>
    public override ItemType[] GetFavoredItemTypes()
    {
        return FAVORED_ITEM_TYPES;
    }

}
