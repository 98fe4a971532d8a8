/*
 * Holds ready-made equipment loadouts, one for each creature or character kind. Each loadout is
 * built by passing one or two ItemRepository members to the CurrentlyEquiped constructor. The
 * static readonly fields are initialised in declaration order the first time the class is used,
 * and ItemRepository's static members are read at that moment. Every field refers to a single
 * instance that is shared by all code that reads it. Empty, by contrast, hands out a new, separate
 * instance on each call. The class keeps no other state and declares no instance members.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class EquipmentSetup
{
    
    /// <summary>
    /// Builds a new CurrentlyEquiped with the parameterless constructor on every call, so two calls
    /// never return the same object and the caller holds the only reference to it. Use it where a
    /// loadout will be filled in or changed, rather than one of the shared presets below.
    /// </summary>
    public static CurrentlyEquiped Empty()
    {
        return new CurrentlyEquiped();
    }
    
    
    /// <summary>
    /// Unlike Empty, this one is built from ItemRepository.Nothing through the one-argument
    /// constructor. It is one object shared by all readers and is a separate instance from anything
    /// Empty returns.
    /// </summary>
    public static readonly CurrentlyEquiped Nothing = new CurrentlyEquiped(ItemRepository.Nothing);
    public static readonly CurrentlyEquiped GreenBlob = new CurrentlyEquiped(ItemRepository.GreenBlobAttack);
    public static readonly CurrentlyEquiped Dog = new CurrentlyEquiped(ItemRepository.GreenBlobAttack);
    public static readonly CurrentlyEquiped Wolf = new CurrentlyEquiped(ItemRepository.GreenBlobAttack);
    public static readonly CurrentlyEquiped BlueBlob = new CurrentlyEquiped(ItemRepository.BlueBlobAttack);
    public static readonly CurrentlyEquiped RedBlob = new CurrentlyEquiped(ItemRepository.RedBlobAttack);
    /// <summary>
    /// Passing the same ItemRepository member twice hands the very same object reference to both
    /// constructor parameters. The later two-argument entries that repeat an item, such as the
    /// paired daggers, claws, axes and fists, follow the same pattern.
    /// </summary>
    public static readonly CurrentlyEquiped MutatedPumpkin = new CurrentlyEquiped(ItemRepository.MutatedPumpkinAttack, ItemRepository.MutatedPumpkinAttack);
    public static readonly CurrentlyEquiped RedWorm = new CurrentlyEquiped(ItemRepository.RedWormAttack);
    public static readonly CurrentlyEquiped MutatedScorpion = new CurrentlyEquiped(ItemRepository.MutatedScorpionAttack);
    public static readonly CurrentlyEquiped MeanSpider  = new CurrentlyEquiped(ItemRepository.JumpSpiderAttack);
    public static readonly CurrentlyEquiped Lich = new CurrentlyEquiped(ItemRepository.LichAttack);
    public static readonly CurrentlyEquiped Panther  = new CurrentlyEquiped(ItemRepository.PantherAttack);
    public static readonly CurrentlyEquiped SimpleBowAndArrow  = new CurrentlyEquiped(ItemRepository.RegularBow);
    
    /// <summary>
    /// In the two-argument entries that pair a shield with something to hit with (this one,
    /// PaladinTier1Equipment, ShadowConstruct, GeneralGrok and ShadowLordSohgeEquipment), the
    /// shield is always the first argument. Keep that order when adding similar loadouts.
    /// </summary>
    public static readonly CurrentlyEquiped SkeletonWarrior = new CurrentlyEquiped(ItemRepository.WoodenKiteShield, ItemRepository.SteelLongSword);
    public static readonly CurrentlyEquiped LesserShadowFiend = new CurrentlyEquiped(ItemRepository.LesserShadowFiendSword);
    public static readonly CurrentlyEquiped GreenGoo = new CurrentlyEquiped(ItemRepository.GreenGooAttack);
    public static readonly CurrentlyEquiped TheAncientEagleDruidTharandum = new CurrentlyEquiped(ItemRepository.TharandumsStaff);

    public static readonly CurrentlyEquiped BirdsSpawn = new CurrentlyEquiped(ItemRepository.BirdsSpawnAttack);
    public static readonly CurrentlyEquiped GreenSnake = new CurrentlyEquiped(ItemRepository.GreenSnakeAttack);
    public static readonly CurrentlyEquiped GiantRat = new CurrentlyEquiped(ItemRepository.GiantRatAttack);
    public static readonly CurrentlyEquiped Kobolt = new CurrentlyEquiped(ItemRepository.KoboltAttack);
    /// <summary>
    /// ImprovedBowAndArrow and SimpleBowAndArrow are both single-item loadouts and differ only in
    /// which bow member they pass.
    /// </summary>
    public static readonly CurrentlyEquiped ImprovedBowAndArrow = new CurrentlyEquiped(ItemRepository.LongBow);
    public static readonly CurrentlyEquiped OutlawVinscianAssesin = new CurrentlyEquiped(ItemRepository.MithrilDagger, ItemRepository.MithrilDagger);
    public static readonly CurrentlyEquiped OutlawVinscianAssesinLeader = new CurrentlyEquiped(ItemRepository.CrystalDagger, ItemRepository.CrystalDagger);
    public static readonly CurrentlyEquiped CorruptedOtwokDruid = new CurrentlyEquiped(ItemRepository.CorruptedOtwuokDruidAttack);
    public static readonly CurrentlyEquiped GnomeThief = new CurrentlyEquiped(ItemRepository.SteelShortSword);
    public static readonly CurrentlyEquiped Craws = new CurrentlyEquiped(ItemRepository.Craws);
    /// <summary>
    /// The same MagicianMerchantStaff member is passed again by VinscianCaravanGeneralMerchant and
    /// VinscianCaravanLeader, so all three loadouts receive whatever that repository member holds.
    /// </summary>
    public static readonly CurrentlyEquiped MagicianMerchantEquipment = new CurrentlyEquiped(ItemRepository.MagicianMerchantStaff);
    public static readonly CurrentlyEquiped LesserAirElemental = new CurrentlyEquiped(ItemRepository.LesserAirElementalHit);
    public static readonly CurrentlyEquiped LesserFireElemental = new CurrentlyEquiped(ItemRepository.LesserFireElementalHit);
    public static readonly CurrentlyEquiped GnomeSlinger = new CurrentlyEquiped(ItemRepository.SteelSling);
    public static readonly CurrentlyEquiped LesserEarthElemental = new CurrentlyEquiped(ItemRepository.LesserEarthElementalHit);
    public static readonly CurrentlyEquiped BlackSnake = new CurrentlyEquiped(ItemRepository.BlackSnakeAttack);
    /// <summary>
    /// FungalWarrior and OrcWarrior are two distinct CurrentlyEquiped objects, but both receive
    /// whatever ItemRepository.SteelScimitar holds. A change to that repository member therefore
    /// shows up in both loadouts.
    /// </summary>
    public static readonly CurrentlyEquiped FungalWarrior = new CurrentlyEquiped(ItemRepository.SteelScimitar);
    public static readonly CurrentlyEquiped LesserWaterElemental = new CurrentlyEquiped(ItemRepository.LesserWaterElementalHit);
    public static readonly CurrentlyEquiped YoungBear = new CurrentlyEquiped(ItemRepository.YoungBearHit);
    
    public static readonly CurrentlyEquiped ShadowLieutenantKxarr = new CurrentlyEquiped(ItemRepository.ShadowLieutenantKxarrAxe, ItemRepository.ShadowLieutenantKxarrAxe);
    public static readonly CurrentlyEquiped TrollBrute = new CurrentlyEquiped(ItemRepository.TrollBruteClub);
    public static readonly CurrentlyEquiped MalRokDemon = new CurrentlyEquiped(ItemRepository.MalRokDemonFist, ItemRepository.MalRokDemonFist);
    public static readonly CurrentlyEquiped LesserWraith = new CurrentlyEquiped(ItemRepository.LesserWraithAttack);
    public static readonly CurrentlyEquiped LesserShadowGhoul = new CurrentlyEquiped(ItemRepository.LesserShadowGhoulAttack, ItemRepository.LesserShadowGhoulAttack);
    public static readonly CurrentlyEquiped ArensalMerchantEquipment = new CurrentlyEquiped(ItemRepository.ShadowsteelSling);
    public static readonly CurrentlyEquiped PaladinTier1Equipment = new CurrentlyEquiped(ItemRepository.ShadowSteelHeaterShield, ItemRepository.CrystalLongSword);
    /// <summary>
    /// FungalMagician and OtwokSageMasterThunderLeaf both pass GemmedWoodenStaff. InsectoidQueen
    /// and ArcaneMistressMexi likewise share GemmedRootedStaff, so a change to either staff member
    /// reaches both loadouts that use it.
    /// </summary>
    public static readonly CurrentlyEquiped FungalMagician = new CurrentlyEquiped(ItemRepository.GemmedWoodenStaff);
    public static readonly CurrentlyEquiped GreenDrake = new CurrentlyEquiped(ItemRepository.GreenDrakePaws);
    public static readonly CurrentlyEquiped Tiger = new CurrentlyEquiped(ItemRepository.TigerPaw, ItemRepository.TigerPaw);
    public static readonly CurrentlyEquiped MagmaBlob = new CurrentlyEquiped(ItemRepository.MagmaBlobHit);
    public static readonly CurrentlyEquiped LesserGhoul = new CurrentlyEquiped(ItemRepository.LesserGhoulHit, ItemRepository.LesserGhoulHit);
    public static readonly CurrentlyEquiped OrcWarrior = new CurrentlyEquiped(ItemRepository.SteelScimitar);
    public static readonly CurrentlyEquiped Cocodrile = new CurrentlyEquiped(ItemRepository.CocodrileHit);
    public static readonly CurrentlyEquiped JumpSpider = new CurrentlyEquiped(ItemRepository.JumpSpider);
    public static readonly CurrentlyEquiped InsectoidWorker = new CurrentlyEquiped(ItemRepository.InsectoidWorkerHit);
    public static readonly CurrentlyEquiped InsectoidWarrior = new CurrentlyEquiped(ItemRepository.MithrilSpear);
    public static readonly CurrentlyEquiped InsectoidQueenGuard = new CurrentlyEquiped(ItemRepository.CrystalSpear);
    public static readonly CurrentlyEquiped InsectoidQueen = new CurrentlyEquiped(ItemRepository.GemmedRootedStaff);
    public static readonly CurrentlyEquiped ShadowArcherXindi = new CurrentlyEquiped(ItemRepository.XindisShadowBow);
    public static readonly CurrentlyEquiped VoidWarlockLuxkes = new CurrentlyEquiped(ItemRepository.VoidWarlockLuxkesClaw, ItemRepository.VoidWarlockLuxkesClaw);
    public static readonly CurrentlyEquiped YagxsorTheDevourer = new CurrentlyEquiped(ItemRepository.YagxsorTheDevourerBite);
    public static readonly CurrentlyEquiped ShadowBlob = new CurrentlyEquiped(ItemRepository.ShadowBlobHit);
    public static readonly CurrentlyEquiped DarkSisterEquipment = new CurrentlyEquiped(ItemRepository.ShadowSteelDagger);
    public static readonly CurrentlyEquiped Harpy = new CurrentlyEquiped(ItemRepository.HarpyClaw, ItemRepository.HarpyClaw);
    public static readonly CurrentlyEquiped ShadowPup = new CurrentlyEquiped(ItemRepository.ShadowPupBite);
    public static readonly CurrentlyEquiped Zombie = new CurrentlyEquiped(ItemRepository.ZombieBite);
    /// <summary>
    /// NagaWizard and LockedUpDwarfSage are separate presets built from the same BoneStaff member.
    /// </summary>
    public static readonly CurrentlyEquiped NagaWizard = new CurrentlyEquiped(ItemRepository.BoneStaff);
    public static readonly CurrentlyEquiped LesserVampire = new CurrentlyEquiped(ItemRepository.CrystalBroadSword);
    public static readonly CurrentlyEquiped GiantWolfSpider = new CurrentlyEquiped(ItemRepository.GiantWolfSpiderBite);
    public static readonly CurrentlyEquiped GiantWolfSpiderling = new CurrentlyEquiped(ItemRepository.GiantWolfSpiderlingBite);
    public static readonly CurrentlyEquiped LockedUpDwarfSage = new CurrentlyEquiped(ItemRepository.BoneStaff);
    public static readonly CurrentlyEquiped ShadowConstruct = new CurrentlyEquiped(ItemRepository.CrystalDipylonShield, ItemRepository.ShadowConstructFist);
    public static readonly CurrentlyEquiped DwarfBerserker = new CurrentlyEquiped(ItemRepository.CrystalBattleAxe);
    public static readonly CurrentlyEquiped GreaterEarthElemental = new CurrentlyEquiped(ItemRepository.GreaterEarthElementalHit);
    public static readonly CurrentlyEquiped GreaterAirElemental = new CurrentlyEquiped(ItemRepository.GreaterAirElementalHit);
    public static readonly CurrentlyEquiped GreaterFireElemental = new CurrentlyEquiped(ItemRepository.GreaterFireElementalHit);
    /// <summary>
    /// ElvenArcher and CentaurArcher both pass MithrilCompoundBow, so their weapons come from one
    /// repository member.
    /// </summary>
    public static readonly CurrentlyEquiped ElvenArcher = new CurrentlyEquiped(ItemRepository.MithrilCompoundBow);
    public static readonly CurrentlyEquiped GreaterWaterElemental = new CurrentlyEquiped(ItemRepository.GreaterWaterElementalHit);
    public static readonly CurrentlyEquiped GreaterShadowFiend = new CurrentlyEquiped(ItemRepository.ShadowSteelBattleAxe);
    public static readonly CurrentlyEquiped GreaterGhoul = new CurrentlyEquiped(ItemRepository.GreaterGhoulHit, ItemRepository.GreaterGhoulHit);
    public static readonly CurrentlyEquiped CentaurArcher = new CurrentlyEquiped(ItemRepository.MithrilCompoundBow);
    public static readonly CurrentlyEquiped GreaterWraith = new CurrentlyEquiped(ItemRepository.GreaterWraithAttack);
    public static readonly CurrentlyEquiped RedDrake = new CurrentlyEquiped(ItemRepository.RedDrakePaws);
    public static readonly CurrentlyEquiped Mummy = new CurrentlyEquiped(ItemRepository.MummiesTouch);
    public static readonly CurrentlyEquiped Dryad = new CurrentlyEquiped(ItemRepository.DryadHit);
    public static readonly CurrentlyEquiped Minotaour = new CurrentlyEquiped(ItemRepository.MinotaourAxe, ItemRepository.MinotaourAxe);
    public static readonly CurrentlyEquiped Hezrou = new CurrentlyEquiped(ItemRepository.HezrousClaw, ItemRepository.HezrousClaw);
    public static readonly CurrentlyEquiped ElementalGuardian = new CurrentlyEquiped(ItemRepository.ElementalGuardianClaw, ItemRepository.ElementalGuardianClaw);
    public static readonly CurrentlyEquiped ArcaneMistressMexi = new CurrentlyEquiped(ItemRepository.GemmedRootedStaff);
    public static readonly CurrentlyEquiped DwarfArmySoldier = new CurrentlyEquiped(ItemRepository.ShadowSteelHandAxe);
    public static readonly CurrentlyEquiped GeneralGrok = new CurrentlyEquiped(ItemRepository.ShadowSteelKiteShield, ItemRepository.ShadowSteelLongSword);
    public static readonly CurrentlyEquiped DwarvenMarksMan = new CurrentlyEquiped(ItemRepository.MithrilMusket);
    public static readonly CurrentlyEquiped ShadowGateKeeperGrom = new CurrentlyEquiped(ItemRepository.ShadowGateKeeperGromClaw, ItemRepository.ShadowGateKeeperGromClaw);
    
    /// <summary>
    /// The caravan loadouts mix the patterns used above. The weapon merchant passes the same long
    /// sword member twice, while the potion merchant passes two different blades, the short sword
    /// first and the dagger second.
    /// </summary>
    public static readonly CurrentlyEquiped VinscianCaravanWeaponMerchant = new CurrentlyEquiped(ItemRepository.ShadowSteelLongSword, ItemRepository.ShadowSteelLongSword);
    public static readonly CurrentlyEquiped VinscianCaravanPotionMerchant = new CurrentlyEquiped(ItemRepository.ShadowSteelShortSword, ItemRepository.ShadowSteelDagger);
    public static readonly CurrentlyEquiped VinscianCaravanGeneralMerchant = new CurrentlyEquiped(ItemRepository.MagicianMerchantStaff);
    public static readonly CurrentlyEquiped VinscianCaravanLeader = new CurrentlyEquiped(ItemRepository.MagicianMerchantStaff);
    public static readonly CurrentlyEquiped VinscianCaravanFolkMelee = new CurrentlyEquiped(ItemRepository.CrystalShortSword);
    public static readonly CurrentlyEquiped VinscianCaravanFolkStaff = new CurrentlyEquiped(ItemRepository.ShadowsteelStaff);
    
    /// <summary>
    /// A single tentacle member is passed here, unlike the paired claw and fist loadouts that
    /// repeat their item.
    /// </summary>
    public static readonly CurrentlyEquiped ShadowAbominationTentacles = new CurrentlyEquiped(ItemRepository.ShadowAbominationTentacle);
    public static readonly CurrentlyEquiped ShadowLordSohgeEquipment = new CurrentlyEquiped(ItemRepository.ShadowLordSohgeShield, ItemRepository.ShadowLordSohgeMorningStar);
    public static readonly CurrentlyEquiped ElvenArmyCampMerchant = new CurrentlyEquiped(ItemRepository.GemmedShadowsteelStaff);
    public static readonly CurrentlyEquiped FishmanWizzard = new CurrentlyEquiped(ItemRepository.WoodenStaff);
    public static readonly CurrentlyEquiped OtwokSageMasterThunderLeaf = new CurrentlyEquiped(ItemRepository.GemmedWoodenStaff);
    
    /// <summary>
    /// Villager, VillageMayor and TownsGuard are single-item loadouts built the same way as the
    /// creature presets above, so they are equally shared instances.
    /// </summary>
    public static readonly CurrentlyEquiped Villager = new CurrentlyEquiped(ItemRepository.SteelDagger);
    public static readonly CurrentlyEquiped VillageMayor = new CurrentlyEquiped(ItemRepository.MithrilLongSword);
    public static readonly CurrentlyEquiped TownsGuard = new CurrentlyEquiped(ItemRepository.SteelHalberd);

}
