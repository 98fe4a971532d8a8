/*
 * Builds every item template of ItemRepository as a static readonly field: a constructor, a chain
 * of setters, then Register, so each template is made and registered in one expression while
 * static fields are initialized. C# runs these initializers in the order they are written within
 * this file, which is why learnableSpellIds comes before Scrolls and SpellBooks; their Select over
 * a still-null array would throw ArgumentNullException. The order against the other parts of this
 * partial class is not fixed by the language. Fields typed narrower than Item convert Register's
 * result with as, which stores null rather than throwing when the object is not of that type. Ids
 * are literals grouped by kind, except TrigersAxe's constant, Nothing and GoldCoins, which pass
 * none, and the scrolls and books, which take 9001 + i and 9101 + i from each spell's index i;
 * System.Linq supplies the Select and ToArray that build those two arrays.
 */
using System.Linq;

/// <summary>
/// The item catalogue: every template is built and registered once, when the class is first used.
/// Template ids are grouped by kind; 14000 to 14999 are the attacks of creatures and traps, which
/// have no sprite and never drop.
/// </summary>
public static partial class ItemRepository {

	/// <summary>
	/// Set bonuses act as items of their own with these ids (ItemModifierTemplate adds 0 to 8), above
	/// every template id (coins are 10000000) and beyond the unique ids a game hands out.
	/// </summary>
	public const int BASE_ITEM_SET_RESERVED_IDS = 20000000;

	#region Empty hands, kicks and natural attacks

	/// <summary>
	/// The field and its type share the name Nothing, which C# allows; in new Nothing() the name
	/// can only mean the type. This is the only constructor here called with no arguments, and as
	/// Nothing leaves the field null if Register returns an object of another type.
	/// </summary>
	public static readonly Nothing Nothing = new Nothing()
		.Register() as Nothing;

	/// <summary>
	/// Kick is the one attack typed Item, so it keeps Register's result without a cast, and code
	/// that wants it as a Weapon must cast it. Attack constructors put an ItemType before the
	/// WeaponType and end there, while player weapons end with a name string. No attack calls
	/// SetWeight, SetBaseGoldValue or SetItemGenerationDistribution.
	/// </summary>
	public static readonly Item Kick = new OneHandedWeapon(14000, "Item.Kick", ItemType.EntityAtack, WeaponType.Id.PHYSICAL)
		.SetBaseDamage(0, Dice.d3.X(1))
		.Register();

	/// <summary>
	/// From here on each attack is typed Weapon and converts with as. Ids climb by one from 14000
	/// to 14059 with no gap, so a new creature attack would take 14060, leaving the trap ids from
	/// 14501 untouched.
	/// </summary>
	public static readonly Weapon GreenGooAttack = new OneHandedWeapon(14001, "Item.GreenGooAttack", ItemType.EntityAtack, WeaponType.Id.PHYSICAL)
		.SetBaseDamage(0, Dice.d3.X(1))
		.Register() as Weapon;

	/// <summary>
	/// Same damage arguments as the PHYSICAL GreenGooAttack but WeaponType.Id.CLAW. Across the
	/// attacks the weapon type is CLAW or PHYSICAL, except LONG_SWORD at 14021, CLUB at 14036 and
	/// BATTLE_AXE at 14046 and 14053.
	/// </summary>
	public static readonly Weapon GreenSnakeAttack = new OneHandedWeapon(14002, "Item.GreenSnakeAttack", ItemType.EntityAtack, WeaponType.Id.CLAW)
		.SetBaseDamage(0, Dice.d3.X(1))
		.Register() as Weapon;

	/// <summary>
	/// Ids 14000 to 14004 all pass 0 and Dice.d3.X(1), so these first five attacks differ only in
	/// id, key and weapon type.
	/// </summary>
	public static readonly Weapon Craws = new OneHandedWeapon(14003, "Item.Craws", ItemType.EntityAtack, WeaponType.Id.CLAW)
		.SetBaseDamage(0, Dice.d3.X(1))
		.Register() as Weapon;

	public static readonly Weapon MutatedPumpkinAttack = new OneHandedWeapon(14004, "Item.MutatedPumpkinAttack", ItemType.EntityAtack, WeaponType.Id.PHYSICAL)
		.SetBaseDamage(0, Dice.d3.X(1))
		.Register() as Weapon;

	/// <summary>
	/// The first attack with Dice.d4, while its first argument stays at 0; BlueBlobAttack, two
	/// entries on, is the first to raise that argument to 1.
	/// </summary>
	public static readonly Weapon GreenBlobAttack = new OneHandedWeapon(14005, "Item.GreenBlobAttack", ItemType.EntityAtack, WeaponType.Id.PHYSICAL)
		.SetBaseDamage(0, Dice.d4.X(1))
		.Register() as Weapon;

	/// <summary>
	/// Matches GreenBlobAttack's numbers exactly but uses CLAW instead of PHYSICAL.
	/// </summary>
	public static readonly Weapon GiantRatAttack = new OneHandedWeapon(14006, "Item.GiantRatAttack", ItemType.EntityAtack, WeaponType.Id.CLAW)
		.SetBaseDamage(0, Dice.d4.X(1))
		.Register() as Weapon;

	/// <summary>
	/// From 14007 to 14011 every attack passes 1 and Dice.d4.X(1), so these five differ only in
	/// weapon type, id and key.
	/// </summary>
	public static readonly Weapon BlueBlobAttack = new OneHandedWeapon(14007, "Item.BlueBlobAttack", ItemType.EntityAtack, WeaponType.Id.PHYSICAL)
		.SetBaseDamage(1, Dice.d4.X(1))
		.Register() as Weapon;

	public static readonly Weapon BlackSnakeAttack = new OneHandedWeapon(14008, "Item.BlackSnakeAttack", ItemType.EntityAtack, WeaponType.Id.CLAW)
		.SetBaseDamage(1, Dice.d4.X(1))
		.Register() as Weapon;

	public static readonly Weapon HarpyClaw = new OneHandedWeapon(14009, "Item.HarpyClaw", ItemType.EntityAtack, WeaponType.Id.CLAW)
		.SetBaseDamage(1, Dice.d4.X(1))
		.Register() as Weapon;

	public static readonly Weapon ShadowPupBite = new OneHandedWeapon(14010, "Item.ShadowPupBite", ItemType.EntityAtack, WeaponType.Id.CLAW)
		.SetBaseDamage(1, Dice.d4.X(1))
		.Register() as Weapon;

	public static readonly Weapon RedWormAttack = new OneHandedWeapon(14011, "Item.RedWormAttack", ItemType.EntityAtack, WeaponType.Id.CLAW)
		.SetBaseDamage(1, Dice.d4.X(1))
		.Register() as Weapon;

	/// <summary>
	/// The only attack after 14004 to go back to Dice.d3, while keeping a first argument of 1. The
	/// ids therefore do not sort the attacks by damage, and a lookup by damage cannot rely on id
	/// order.
	/// </summary>
	public static readonly Weapon BirdsSpawnAttack = new OneHandedWeapon(14012, "Item.BirdsSpawnAttack", ItemType.EntityAtack, WeaponType.Id.CLAW)
		.SetBaseDamage(1, Dice.d3.X(1))
		.Register() as Weapon;

	/// <summary>
	/// With 2 and Dice.d4.X(1) it sits among attacks that pass 1. The same pair comes back at 14018
	/// to 14020 for ZombieBite, LesserGhoulHit and InsectoidWorkerHit.
	/// </summary>
	public static readonly Weapon GiantWolfSpiderlingBite = new OneHandedWeapon(14013, "Item.GiantWolfSpiderlingBite", ItemType.EntityAtack, WeaponType.Id.CLAW)
		.SetBaseDamage(2, Dice.d4.X(1))
		.Register() as Weapon;

	/// <summary>
	/// 14014 to 14017 all pass 1 and Dice.d6.X(1); they are the first attacks to use Dice.d6.
	/// </summary>
	public static readonly Weapon RedBlobAttack = new OneHandedWeapon(14014, "Item.RedBlobAttack", ItemType.EntityAtack, WeaponType.Id.PHYSICAL)
		.SetBaseDamage(1, Dice.d6.X(1))
		.Register() as Weapon;

	public static readonly Weapon PantherAttack = new OneHandedWeapon(14015, "Item.PantherAttack", ItemType.EntityAtack, WeaponType.Id.CLAW)
		.SetBaseDamage(1, Dice.d6.X(1))
		.Register() as Weapon;

	public static readonly Weapon YoungBearHit = new OneHandedWeapon(14016, "Item.YoungBearHit", ItemType.EntityAtack, WeaponType.Id.CLAW)
		.SetBaseDamage(1, Dice.d6.X(1))
		.Register() as Weapon;

	public static readonly Weapon MutatedScorpionAttack = new OneHandedWeapon(14017, "Item.MutatedScorpionAttack", ItemType.EntityAtack, WeaponType.Id.CLAW)
		.SetBaseDamage(1, Dice.d6.X(1))
		.Register() as Weapon;

	public static readonly Weapon ZombieBite = new OneHandedWeapon(14018, "Item.ZombieBite", ItemType.EntityAtack, WeaponType.Id.CLAW)
		.SetBaseDamage(2, Dice.d4.X(1))
		.Register() as Weapon;

	public static readonly Weapon LesserGhoulHit = new OneHandedWeapon(14019, "Item.LesserGhoulHit", ItemType.EntityAtack, WeaponType.Id.CLAW)
		.SetBaseDamage(2, Dice.d4.X(1))
		.Register() as Weapon;

	public static readonly Weapon InsectoidWorkerHit = new OneHandedWeapon(14020, "Item.InsectoidWorkerHit", ItemType.EntityAtack, WeaponType.Id.CLAW)
		.SetBaseDamage(2, Dice.d4.X(1))
		.Register() as Weapon;

	/// <summary>
	/// The only attack with Dice.d8 before 14027. Its LONG_SWORD weapon type is the one
	/// SteelLongSword and the higher long swords use, although this stays an EntityAtack item.
	/// </summary>
	public static readonly Weapon LesserShadowFiendSword = new OneHandedWeapon(14021, "Item.LesserShadowFiendSword", ItemType.EntityAtack, WeaponType.Id.LONG_SWORD)
		.SetBaseDamage(2, Dice.d8.X(1))
		.Register() as Weapon;

	/// <summary>
	/// The lesser water, fire and air hits (14022, 14023, 14026) share 2 and Dice.d6.X(1).
	/// LesserEarthElementalHit at 14029 raises the first argument to 3 on the same dice.
	/// </summary>
	public static readonly Weapon LesserWaterElementalHit = new OneHandedWeapon(14022, "Item.LesserWaterElementalHit", ItemType.EntityAtack, WeaponType.Id.PHYSICAL)
		.SetBaseDamage(2, Dice.d6.X(1))
		.Register() as Weapon;

	public static readonly Weapon LesserFireElementalHit = new OneHandedWeapon(14023, "Item.LesserFireElementalHit", ItemType.EntityAtack, WeaponType.Id.PHYSICAL)
		.SetBaseDamage(2, Dice.d6.X(1))
		.Register() as Weapon;

	public static readonly Weapon JumpSpiderAttack = new OneHandedWeapon(14024, "Item.JumpSpiderAttack", ItemType.EntityAtack, WeaponType.Id.CLAW)
		.SetBaseDamage(2, Dice.d6.X(1))
		.Register() as Weapon;

	/// <summary>
	/// Repeats JumpSpiderAttack's weapon type and damage arguments under its own id, 14025, and its
	/// own key. It is registered as a separate template, so changing either entry leaves the other
	/// as it is.
	/// </summary>
	public static readonly Weapon JumpSpider = new OneHandedWeapon(14025, "Item.JumpSpider", ItemType.EntityAtack, WeaponType.Id.CLAW)
		.SetBaseDamage(2, Dice.d6.X(1))
		.Register() as Weapon;

	public static readonly Weapon LesserAirElementalHit = new OneHandedWeapon(14026, "Item.LesserAirElementalHit", ItemType.EntityAtack, WeaponType.Id.PHYSICAL)
		.SetBaseDamage(2, Dice.d6.X(1))
		.Register() as Weapon;

	/// <summary>
	/// Passes 3 and Dice.d8.X(1), above both neighbours: 14026 and 14028 pass 2 and Dice.d6.X(1).
	/// </summary>
	public static readonly Weapon CocodrileHit = new OneHandedWeapon(14027, "Item.CocodrileHit", ItemType.EntityAtack, WeaponType.Id.CLAW)
		.SetBaseDamage(3, Dice.d8.X(1))
		.Register() as Weapon;

	public static readonly Weapon TigerPaw = new OneHandedWeapon(14028, "Item.TigerPaw", ItemType.EntityAtack, WeaponType.Id.CLAW)
		.SetBaseDamage(2, Dice.d6.X(1))
		.Register() as Weapon;

	public static readonly Weapon LesserEarthElementalHit = new OneHandedWeapon(14029, "Item.LesserEarthElementalHit", ItemType.EntityAtack, WeaponType.Id.PHYSICAL)
		.SetBaseDamage(3, Dice.d6.X(1))
		.Register() as Weapon;

	/// <summary>
	/// CorruptedOtwuokDruidAttack, LichAttack and KoboltAttack (14030, 14033, 14034) all pass
	/// PHYSICAL with 2 and Dice.d6.X(1).
	/// </summary>
	public static readonly Weapon CorruptedOtwuokDruidAttack = new OneHandedWeapon(14030, "Item.CorruptedOtwuokDruidAttack", ItemType.EntityAtack, WeaponType.Id.PHYSICAL)
		.SetBaseDamage(2, Dice.d6.X(1))
		.Register() as Weapon;

	/// <summary>
	/// MagmaBlobHit, ShadowBlobHit and LesserShadowGhoulAttack (14031, 14032, 14035) step up to 3
	/// with Dice.d6.X(1).
	/// </summary>
	public static readonly Weapon MagmaBlobHit = new OneHandedWeapon(14031, "Item.MagmaBlobHit", ItemType.EntityAtack, WeaponType.Id.PHYSICAL)
		.SetBaseDamage(3, Dice.d6.X(1))
		.Register() as Weapon;

	public static readonly Weapon ShadowBlobHit = new OneHandedWeapon(14032, "Item.ShadowBlobHit", ItemType.EntityAtack, WeaponType.Id.PHYSICAL)
		.SetBaseDamage(3, Dice.d6.X(1))
		.Register() as Weapon;

	public static readonly Weapon LichAttack = new OneHandedWeapon(14033, "Item.LichAttack", ItemType.EntityAtack, WeaponType.Id.PHYSICAL)
		.SetBaseDamage(2, Dice.d6.X(1))
		.Register() as Weapon;

	public static readonly Weapon KoboltAttack = new OneHandedWeapon(14034, "Item.KoboltAttack", ItemType.EntityAtack, WeaponType.Id.PHYSICAL)
		.SetBaseDamage(2, Dice.d6.X(1))
		.Register() as Weapon;

	public static readonly Weapon LesserShadowGhoulAttack = new OneHandedWeapon(14035, "Item.LesserShadowGhoulAttack", ItemType.EntityAtack, WeaponType.Id.CLAW)
		.SetBaseDamage(3, Dice.d6.X(1))
		.Register() as Weapon;

	/// <summary>
	/// The first attack whose dice part uses X(2). From here to 14057 every attack uses X(2),
	/// except RedDrakePaws at 14049, which uses X(3).
	/// </summary>
	public static readonly Weapon TrollBruteClub = new OneHandedWeapon(14036, "Item.TrollBruteClub", ItemType.EntityAtack, WeaponType.Id.CLUB)
		.SetBaseDamage(5, Dice.d6.X(2))
		.Register() as Weapon;

	/// <summary>
	/// Pairs X(2) with the small Dice.d4 and a first argument of 4. AncientEagleClaws at 14052
	/// passes exactly the same numbers.
	/// </summary>
	public static readonly Weapon LesserWraithAttack = new OneHandedWeapon(14037, "Item.LesserWraithAttack", ItemType.EntityAtack, WeaponType.Id.PHYSICAL)
		.SetBaseDamage(4, Dice.d4.X(2))
		.Register() as Weapon;

	public static readonly Weapon GreaterAirElementalHit = new OneHandedWeapon(14038, "Item.GreaterAirElementalHit", ItemType.EntityAtack, WeaponType.Id.PHYSICAL)
		.SetBaseDamage(6, Dice.d6.X(2))
		.Register() as Weapon;

	public static readonly Weapon GiantWolfSpiderBite = new OneHandedWeapon(14039, "Item.GiantWolfSpiderBite", ItemType.EntityAtack, WeaponType.Id.CLAW)
		.SetBaseDamage(5, Dice.d6.X(2))
		.Register() as Weapon;

	public static readonly Weapon GreaterFireElementalHit = new OneHandedWeapon(14040, "Item.GreaterFireElementalHit", ItemType.EntityAtack, WeaponType.Id.PHYSICAL)
		.SetBaseDamage(7, Dice.d6.X(2))
		.Register() as Weapon;

	/// <summary>
	/// Earth gets 8 and Dice.d8.X(2). Among the greater elementals, water has 7 and Dice.d8.X(2),
	/// fire 7 and Dice.d6.X(2), and air 6 and Dice.d6.X(2).
	/// </summary>
	public static readonly Weapon GreaterEarthElementalHit = new OneHandedWeapon(14041, "Item.GreaterEarthElementalHit", ItemType.EntityAtack, WeaponType.Id.PHYSICAL)
		.SetBaseDamage(8, Dice.d8.X(2))
		.Register() as Weapon;

	public static readonly Weapon GreaterWaterElementalHit = new OneHandedWeapon(14042, "Item.GreaterWaterElementalHit", ItemType.EntityAtack, WeaponType.Id.PHYSICAL)
		.SetBaseDamage(7, Dice.d8.X(2))
		.Register() as Weapon;

	public static readonly Weapon GreenDrakePaws = new OneHandedWeapon(14043, "Item.GreenDrakePaws", ItemType.EntityAtack, WeaponType.Id.CLAW)
		.SetBaseDamage(7, Dice.d8.X(2))
		.Register() as Weapon;

	public static readonly Weapon GreaterGhoulHit = new OneHandedWeapon(14044, "Item.GreaterGhoulHit", ItemType.EntityAtack, WeaponType.Id.CLAW)
		.SetBaseDamage(6, Dice.d6.X(2))
		.Register() as Weapon;

	public static readonly Weapon MummiesTouch = new OneHandedWeapon(14045, "Item.MummiesTouch", ItemType.EntityAtack, WeaponType.Id.PHYSICAL)
		.SetBaseDamage(6, Dice.d6.X(2))
		.Register() as Weapon;

	/// <summary>
	/// Uses BATTLE_AXE, the weapon type of CrystalBattleAxe and ShadowSteelBattleAxe, with the same
	/// 8 and Dice.d8.X(2) as GreaterEarthElementalHit.
	/// </summary>
	public static readonly Weapon MinotaourAxe = new OneHandedWeapon(14046, "Item.MinotaourAxe", ItemType.EntityAtack, WeaponType.Id.BATTLE_AXE)
		.SetBaseDamage(8, Dice.d8.X(2))
		.Register() as Weapon;

	public static readonly Weapon DryadHit = new OneHandedWeapon(14047, "Item.DryadHit", ItemType.EntityAtack, WeaponType.Id.PHYSICAL)
		.SetBaseDamage(5, Dice.d6.X(2))
		.Register() as Weapon;

	public static readonly Weapon GreaterWraithAttack = new OneHandedWeapon(14048, "Item.GreaterWraithAttack", ItemType.EntityAtack, WeaponType.Id.PHYSICAL)
		.SetBaseDamage(7, Dice.d8.X(2))
		.Register() as Weapon;

	/// <summary>
	/// The first attack with X(3), on Dice.d6. The only other X(3) attacks are the last two, 14058
	/// and 14059, and they use Dice.d8.
	/// </summary>
	public static readonly Weapon RedDrakePaws = new OneHandedWeapon(14049, "Item.RedDrakePaws", ItemType.EntityAtack, WeaponType.Id.CLAW)
		.SetBaseDamage(9, Dice.d6.X(3))
		.Register() as Weapon;

	public static readonly Weapon HezrousClaw = new OneHandedWeapon(14050, "Item.HezrousClaw", ItemType.EntityAtack, WeaponType.Id.CLAW)
		.SetBaseDamage(9, Dice.d8.X(2))
		.Register() as Weapon;

	/// <summary>
	/// Passes 4 and Dice.d6.X(2), lower than every attack from 14048 to 14050 around it.
	/// </summary>
	public static readonly Weapon MalRokDemonFist = new OneHandedWeapon(14051, "Item.MalRokDemonFist", ItemType.EntityAtack, WeaponType.Id.PHYSICAL)
		.SetBaseDamage(4, Dice.d6.X(2))
		.Register() as Weapon;

	public static readonly Weapon AncientEagleClaws = new OneHandedWeapon(14052, "Item.AncientEagleClaws", ItemType.EntityAtack, WeaponType.Id.CLAW)
		.SetBaseDamage(4, Dice.d4.X(2))
		.Register() as Weapon;

	public static readonly Weapon ShadowLieutenantKxarrAxe = new OneHandedWeapon(14053, "Item.ShadowLieutenantKxarrAxe", ItemType.EntityAtack, WeaponType.Id.BATTLE_AXE)
		.SetBaseDamage(5, Dice.d6.X(2))
		.Register() as Weapon;

	public static readonly Weapon VoidWarlockLuxkesClaw = new OneHandedWeapon(14054, "Item.VoidWarlockLuxkesClaw", ItemType.EntityAtack, WeaponType.Id.CLAW)
		.SetBaseDamage(6, Dice.d6.X(2))
		.Register() as Weapon;

	public static readonly Weapon ShadowGateKeeperGromClaw = new OneHandedWeapon(14055, "Item.ShadowGateKeeperGromClaw", ItemType.EntityAtack, WeaponType.Id.CLAW)
		.SetBaseDamage(9, Dice.d8.X(2))
		.Register() as Weapon;

	/// <summary>
	/// The only attack, and the only weapon outside the spears and steel two-handers, to use
	/// Dice.d10 with X(2).
	/// </summary>
	public static readonly Weapon ElementalGuardianClaw = new OneHandedWeapon(14056, "Item.ElementalGuardianClaw", ItemType.EntityAtack, WeaponType.Id.CLAW)
		.SetBaseDamage(9, Dice.d10.X(2))
		.Register() as Weapon;

	public static readonly Weapon ShadowConstructFist = new OneHandedWeapon(14057, "Item.ShadowConstructFist", ItemType.EntityAtack, WeaponType.Id.PHYSICAL)
		.SetBaseDamage(8, Dice.d8.X(2))
		.Register() as Weapon;

	public static readonly Weapon YagxsorTheDevourerBite = new OneHandedWeapon(14058, "Item.YagxsorTheDevourerBite", ItemType.EntityAtack, WeaponType.Id.CLAW)
		.SetBaseDamage(10, Dice.d8.X(3))
		.Register() as Weapon;

	/// <summary>
	/// With 12 it has the largest first argument of the creature attacks, on Dice.d8.X(3), and it
	/// closes the unbroken run at 14059.
	/// </summary>
	public static readonly Weapon ShadowAbominationTentacle = new OneHandedWeapon(14059, "Item.ShadowAbominationTentacle", ItemType.EntityAtack, WeaponType.Id.PHYSICAL)
		.SetBaseDamage(12, Dice.d8.X(3))
		.Register() as Weapon;

	/// <summary>
	/// Trap weapons pass ItemType.TrapWeapon instead of EntityAtack and take ids from 14501. The
	/// five spike traps all use SPEAR and grow step by step: 2 with Dice.d4.X(1), 3 with
	/// Dice.d4.X(2), 5 with Dice.d6.X(2), 7 with Dice.d6.X(3), and 10 with Dice.d6.X(4).
	/// </summary>
	public static readonly Weapon SpikesTrapIWeapon = new OneHandedWeapon(14501, "Item.SpikesTrapIWeapon", ItemType.TrapWeapon, WeaponType.Id.SPEAR)
		.SetBaseDamage(2, Dice.d4.X(1))
		.Register() as Weapon;

	public static readonly Weapon SpikesTrapIIWeapon = new OneHandedWeapon(14502, "Item.SpikesTrapIIWeapon", ItemType.TrapWeapon, WeaponType.Id.SPEAR)
		.SetBaseDamage(3, Dice.d4.X(2))
		.Register() as Weapon;

	public static readonly Weapon SpikesTrapIIIWeapon = new OneHandedWeapon(14503, "Item.SpikesTrapIIIWeapon", ItemType.TrapWeapon, WeaponType.Id.SPEAR)
		.SetBaseDamage(5, Dice.d6.X(2))
		.Register() as Weapon;

	public static readonly Weapon SpikesTrapIVWeapon = new OneHandedWeapon(14504, "Item.SpikesTrapIVWeapon", ItemType.TrapWeapon, WeaponType.Id.SPEAR)
		.SetBaseDamage(7, Dice.d6.X(3))
		.Register() as Weapon;

	/// <summary>
	/// Its X(4) is the largest multiplier given to any weapon in this file.
	/// </summary>
	public static readonly Weapon SpikesTrapVWeapon = new OneHandedWeapon(14505, "Item.SpikesTrapVWeapon", ItemType.TrapWeapon, WeaponType.Id.SPEAR)
		.SetBaseDamage(10, Dice.d6.X(4))
		.Register() as Weapon;

	/// <summary>
	/// A trap weapon in its own hundred, 14601, with PHYSICAL and 2 plus Dice.d6.X(2), apart from
	/// the numbered spike series.
	/// </summary>
	public static readonly Weapon DestroyObjectsWeapon = new OneHandedWeapon(14601, "Item.DestroyObjectsWeapon", ItemType.TrapWeapon, WeaponType.Id.PHYSICAL)
		.SetBaseDamage(2, Dice.d6.X(2))
		.Register() as Weapon;

	#endregion

	#region One-handed weapons

	/// <summary>
	/// Player weapons end the constructor with a name string equal to the field name and add
	/// modifier types, weight, gold and a generation distribution. The distribution's numbers move
	/// up by material: steel is about (0 to 2, 22 to 24, 100), mithril (8 to 10, 32 to 34, 80),
	/// crystal (16 to 18, 40 to 42, 60), shadow steel (24 to 28, int.MaxValue, 50). Club's (0, 12,
	/// 100) has the smallest second number of the one-handed weapons. It is typed Item, so it needs
	/// a cast to be used as a Weapon.
	/// </summary>
	public static readonly Item Club = new OneHandedWeapon(10001, "Item.Club", WeaponType.Id.CLUB, "Club")
		.SetBaseDamage(1, Dice.d4.X(1))
		.SetAcceptedModifierTypes(ItemModifier.WEAPON_MOD_TYPES)
		.SetWeight(3f)
		.SetBaseGoldValue(10)
		.SetItemGenerationDistribution(0, 12, 100)
		.Register();

	/// <summary>
	/// Each non-artefact dagger calls SetSpeedModifier(1.15f) and accepts
	/// ItemModifier.DAGGER_MOD_TYPES instead of WEAPON_MOD_TYPES. These four daggers are the only
	/// one-handed templates with a speed modifier.
	/// </summary>
	public static readonly Weapon SteelDagger = new OneHandedWeapon(10002, "Item.SteelDagger", WeaponType.Id.DAGGER, "SteelDagger")
		.SetBaseDamage(1, Dice.d4.X(1))
		.SetSpeedModifier(1.15f)
		.SetAcceptedModifierTypes(ItemModifier.DAGGER_MOD_TYPES)
		.SetWeight(1f)
		.SetBaseGoldValue(30)
		.SetItemGenerationDistribution(0, 22, 100)
		.Register() as Weapon;

	/// <summary>
	/// Shares the distribution (0, 22, 100) with SteelDagger, but has Dice.d6 against the dagger's
	/// Dice.d4 and costs 50 against 30.
	/// </summary>
	public static readonly Weapon SteelShortSword = new OneHandedWeapon(10003, "Item.SteelShortSword", WeaponType.Id.SHORT_SWORD, "SteelShortSword")
		.SetBaseDamage(1, Dice.d6.X(1))
		.SetAcceptedModifierTypes(ItemModifier.WEAPON_MOD_TYPES)
		.SetWeight(2f)
		.SetBaseGoldValue(50)
		.SetItemGenerationDistribution(0, 22, 100)
		.Register() as Weapon;

	/// <summary>
	/// Typed Item, while ShadowSteelHandAxe at 10014 is typed Weapon. Its first damage argument, 2,
	/// is above the 1 of the other steel one-handers.
	/// </summary>
	public static readonly Item SteelHandAxe = new OneHandedWeapon(10004, "Item.SteelHandAxe", WeaponType.Id.HAND_AXE, "SteelHandAxe")
		.SetBaseDamage(2, Dice.d6.X(1))
		.SetAcceptedModifierTypes(ItemModifier.WEAPON_MOD_TYPES)
		.SetWeight(3f)
		.SetBaseGoldValue(55)
		.SetItemGenerationDistribution(0, 22, 100)
		.Register();

	/// <summary>
	/// The scimitar and the steel long sword share 1 and Dice.d8.X(1). They differ in weight (3f
	/// and 3.5f), gold (70 and 80) and the distribution's first number (1 and 2).
	/// </summary>
	public static readonly Weapon SteelScimitar = new OneHandedWeapon(10005, "Item.SteelScimitar", WeaponType.Id.SCIMITAR, "SteelScimitar")
		.SetBaseDamage(1, Dice.d8.X(1))
		.SetAcceptedModifierTypes(ItemModifier.WEAPON_MOD_TYPES)
		.SetWeight(3f)
		.SetBaseGoldValue(70)
		.SetItemGenerationDistribution(1, 24, 100)
		.Register() as Weapon;

	public static readonly Weapon SteelLongSword = new OneHandedWeapon(10006, "Item.SteelLongSword", WeaponType.Id.LONG_SWORD, "SteelLongSword")
		.SetBaseDamage(1, Dice.d8.X(1))
		.SetAcceptedModifierTypes(ItemModifier.WEAPON_MOD_TYPES)
		.SetWeight(3.5f)
		.SetBaseGoldValue(80)
		.SetItemGenerationDistribution(2, 24, 100)
		.Register() as Weapon;

	/// <summary>
	/// The mithril dagger is lighter than the steel one, 0.8f against 1f, and raises the first
	/// damage argument from 1 to 3 on the same Dice.d4.X(1).
	/// </summary>
	public static readonly Weapon MithrilDagger = new OneHandedWeapon(10007, "Item.MithrilDagger", WeaponType.Id.DAGGER, "MithrilDagger")
		.SetBaseDamage(3, Dice.d4.X(1))
		.SetSpeedModifier(1.15f)
		.SetAcceptedModifierTypes(ItemModifier.DAGGER_MOD_TYPES)
		.SetWeight(0.8f)
		.SetBaseGoldValue(220)
		.SetItemGenerationDistribution(8, 32, 80)
		.Register() as Weapon;

	/// <summary>
	/// Raises SteelLongSword's first argument from 1 to 4 on the same Dice.d8.X(1) and weighs less,
	/// 3f against 3.5f.
	/// </summary>
	public static readonly Weapon MithrilLongSword = new OneHandedWeapon(10008, "Item.MithrilLongSword", WeaponType.Id.LONG_SWORD, "MithrilLongSword")
		.SetBaseDamage(4, Dice.d8.X(1))
		.SetAcceptedModifierTypes(ItemModifier.WEAPON_MOD_TYPES)
		.SetWeight(3f)
		.SetBaseGoldValue(320)
		.SetItemGenerationDistribution(10, 34, 80)
		.Register() as Weapon;

	/// <summary>
	/// The crystal tier starts its distribution at 16 and uses 60 as the third number.
	/// </summary>
	public static readonly Weapon CrystalDagger = new OneHandedWeapon(10009, "Item.CrystalDagger", WeaponType.Id.DAGGER, "CrystalDagger")
		.SetBaseDamage(4, Dice.d6.X(1))
		.SetSpeedModifier(1.15f)
		.SetAcceptedModifierTypes(ItemModifier.DAGGER_MOD_TYPES)
		.SetWeight(1f)
		.SetBaseGoldValue(480)
		.SetItemGenerationDistribution(16, 40, 60)
		.Register() as Weapon;

	/// <summary>
	/// The first one-handed template to use X(2): 5 with Dice.d4.X(2).
	/// </summary>
	public static readonly Weapon CrystalShortSword = new OneHandedWeapon(10010, "Item.CrystalShortSword", WeaponType.Id.SHORT_SWORD, "CrystalShortSword")
		.SetBaseDamage(5, Dice.d4.X(2))
		.SetAcceptedModifierTypes(ItemModifier.WEAPON_MOD_TYPES)
		.SetWeight(2f)
		.SetBaseGoldValue(560)
		.SetItemGenerationDistribution(16, 40, 60)
		.Register() as Weapon;

	public static readonly Weapon CrystalLongSword = new OneHandedWeapon(10011, "Item.CrystalLongSword", WeaponType.Id.LONG_SWORD, "CrystalLongSword")
		.SetBaseDamage(5, Dice.d6.X(2))
		.SetAcceptedModifierTypes(ItemModifier.WEAPON_MOD_TYPES)
		.SetWeight(3f)
		.SetBaseGoldValue(700)
		.SetItemGenerationDistribution(18, 42, 60)
		.Register() as Weapon;

	/// <summary>
	/// Shadow steel templates put int.MaxValue, the largest int, second in the distribution and 50
	/// third. Their first number runs from 24 for the dagger and short sword to 26 for the hand axe
	/// and 28 for the long sword.
	/// </summary>
	public static readonly Weapon ShadowSteelDagger = new OneHandedWeapon(10012, "Item.ShadowSteelDagger", WeaponType.Id.DAGGER, "ShadowSteelDagger")
		.SetBaseDamage(6, Dice.d4.X(2))
		.SetSpeedModifier(1.15f)
		.SetAcceptedModifierTypes(ItemModifier.DAGGER_MOD_TYPES)
		.SetWeight(1f)
		.SetBaseGoldValue(1000)
		.SetItemGenerationDistribution(24, int.MaxValue, 50)
		.Register() as Weapon;

	public static readonly Weapon ShadowSteelShortSword = new OneHandedWeapon(10013, "Item.ShadowSteelShortSword", WeaponType.Id.SHORT_SWORD, "ShadowSteelShortSword")
		.SetBaseDamage(6, Dice.d6.X(2))
		.SetAcceptedModifierTypes(ItemModifier.WEAPON_MOD_TYPES)
		.SetWeight(2f)
		.SetBaseGoldValue(1150)
		.SetItemGenerationDistribution(24, int.MaxValue, 50)
		.Register() as Weapon;

	public static readonly Weapon ShadowSteelHandAxe = new OneHandedWeapon(10014, "Item.ShadowSteelHandAxe", WeaponType.Id.HAND_AXE, "ShadowSteelHandAxe")
		.SetBaseDamage(8, Dice.d6.X(2))
		.SetAcceptedModifierTypes(ItemModifier.WEAPON_MOD_TYPES)
		.SetWeight(3f)
		.SetBaseGoldValue(1250)
		.SetItemGenerationDistribution(26, int.MaxValue, 50)
		.Register() as Weapon;

	public static readonly Weapon ShadowSteelLongSword = new OneHandedWeapon(10015, "Item.ShadowSteelLongSword", WeaponType.Id.LONG_SWORD, "ShadowSteelLongSword")
		.SetBaseDamage(7, Dice.d8.X(2))
		.SetAcceptedModifierTypes(ItemModifier.WEAPON_MOD_TYPES)
		.SetWeight(3f)
		.SetBaseGoldValue(1400)
		.SetItemGenerationDistribution(28, int.MaxValue, 50)
		.Register() as Weapon;

	/// <summary>
	/// Calls none of SetAcceptedModifierTypes, SetSpeedModifier or SetItemGenerationDistribution,
	/// so those stay at whatever the OneHandedWeapon constructor sets. It is the only MORNING_STAR
	/// template in the file.
	/// </summary>
	public static readonly Weapon ShadowLordSohgeMorningStar = new OneHandedWeapon(10016, "Item.ShadowLordSohgeMorningStar", WeaponType.Id.MORNING_STAR, "ShadowLordSohgeMorningStar")
		.SetBaseDamage(10, Dice.d6.X(3))
		.SetWeight(5f)
		.SetBaseGoldValue(2500)
		.Register() as Weapon;

	/// <summary>
	/// Unique artefacts, each with the ability of its name: drawn as legendaries and offered at the altar of their kind.
	/// </summary>
	public static readonly Item SpearOfNuda = new OneHandedWeaponWithActivable(10131, "Item.SpearOfNuda", WeaponType.Id.SPEAR, "SpearOfNuda")
		.SetActivable(ItemTalentsRepository.SpearOfNudaPull)
		.SetBaseDamage(6, Dice.d8.X(2))
		.SetAsArtefact()
		.SetAncientAltar(new AncientAltarOfPower.AltarType[] { AncientAltarOfPower.AltarType.AncientAltarOfTheWarrior })
		.SetWeight(4f)
		.SetBaseGoldValue(15000)
		.SetItemGenerationDistribution(0, int.MaxValue, 100, true)
		.Register();

	/// <summary>
	/// The abilities come from ItemTalentsRepository fields. Reading them here runs that class's
	/// static initialization first if it has not run yet; if that initialization itself reads
	/// ItemRepository fields, it would see the ones not yet assigned as null. Every artefact sets
	/// gold to 15000 and the distribution to (0, int.MaxValue, 100, true), and these are the only
	/// calls in the file that pass a fourth argument.
	/// </summary>
	public static readonly Item InfinitySword = new OneHandedWeaponWithActivable(10132, "Item.InfinitySword", WeaponType.Id.LONG_SWORD, "InfinitySword")
		.SetActivable(ItemTalentsRepository.InfinitySwordReset)
		.SetBaseDamage(7, Dice.d8.X(2))
		.SetAsArtefact()
		.SetAncientAltar(new AncientAltarOfPower.AltarType[] { AncientAltarOfPower.AltarType.AncientAltarOfTheWarrior })
		.SetWeight(3f)
		.SetBaseGoldValue(15000)
		.SetItemGenerationDistribution(0, int.MaxValue, 100, true)
		.Register();

	/// <summary>
	/// The only WAR_HAMMER template. Like InfinitySword it passes 7 and Dice.d8.X(2).
	/// </summary>
	public static readonly Item HammerOfEluaTheSmithingGod = new OneHandedWeaponWithActivable(10133, "Item.HammerOfEluaTheSmithingGod", WeaponType.Id.WAR_HAMMER, "HammerOfEluaTheSmithingGod")
		.SetActivable(ItemTalentsRepository.EluasGift)
		.SetBaseDamage(7, Dice.d8.X(2))
		.SetAsArtefact()
		.SetAncientAltar(new AncientAltarOfPower.AltarType[] { AncientAltarOfPower.AltarType.AncientAltarOfTheWarrior })
		.SetWeight(5f)
		.SetBaseGoldValue(15000)
		.SetItemGenerationDistribution(0, int.MaxValue, 100, true)
		.Register();

	/// <summary>
	/// The one-handed artefact placed at AncientAltarOfTheNimble; the other three with literal ids
	/// go to the warrior's altar. Unlike the generated daggers, it makes no SetSpeedModifier call.
	/// </summary>
	public static readonly Item MarkedForDeath = new OneHandedWeaponWithActivable(10134, "Item.MarkedForDeath", WeaponType.Id.DAGGER, "MarkedForDeath")
		.SetActivable(ItemTalentsRepository.MarkedForDeath)
		.SetBaseDamage(6, Dice.d4.X(2))
		.SetAsArtefact()
		.SetAncientAltar(new AncientAltarOfPower.AltarType[] { AncientAltarOfPower.AltarType.AncientAltarOfTheNimble })
		.SetWeight(1f)
		.SetBaseGoldValue(15000)
		.SetItemGenerationDistribution(0, int.MaxValue, 100, true)
		.Register();

	/// <summary>
	/// The id comes from Constants.TRIGERS_AXE_TEMPLATE_ID instead of a literal, so other code can
	/// name this template's id through that constant. Any new literal id given near 10131 to 10134
	/// must not equal it.
	/// </summary>
	public static readonly Item TrigersAxe = new OneHandedWeaponWithActivable(Constants.TRIGERS_AXE_TEMPLATE_ID, "Item.TrigersAxe", WeaponType.Id.HAND_AXE, "TrigersAxe")
		.SetActivable(ItemTalentsRepository.ClawClawBite)
		.SetBaseDamage(8, Dice.d6.X(2))
		.SetAsArtefact()
		.SetAncientAltar(new AncientAltarOfPower.AltarType[] { AncientAltarOfPower.AltarType.AncientAltarOfTheWarrior })
		.SetWeight(3f)
		.SetBaseGoldValue(15000)
		.SetItemGenerationDistribution(0, int.MaxValue, 100, true)
		.Register();

	#endregion

	#region Two-handed weapons

	/// <summary>
	/// Two-handed templates use the same chain with TwoHandedWeapon. Among the generated ones,
	/// SteelSpear and SteelTrident are typed Item and the rest Weapon.
	/// </summary>
	public static readonly Item SteelSpear = new TwoHandedWeapon(11001, "Item.SteelSpear", WeaponType.Id.SPEAR, "SteelSpear")
		.SetBaseDamage(1, Dice.d10.X(1))
		.SetAcceptedModifierTypes(ItemModifier.WEAPON_MOD_TYPES)
		.SetWeight(4f)
		.SetBaseGoldValue(60)
		.SetItemGenerationDistribution(0, 22, 100)
		.Register();

	/// <summary>
	/// The trident's distribution, (1, 22, 80), has a lower third number than the spear's 100, and
	/// its first damage argument is 2 against the spear's 1 on the same Dice.d10.X(1).
	/// </summary>
	public static readonly Item SteelTrident = new TwoHandedWeapon(11002, "Item.SteelTrident", WeaponType.Id.TRIDENT, "SteelTrident")
		.SetBaseDamage(2, Dice.d10.X(1))
		.SetAcceptedModifierTypes(ItemModifier.WEAPON_MOD_TYPES)
		.SetWeight(5f)
		.SetBaseGoldValue(70)
		.SetItemGenerationDistribution(1, 22, 80)
		.Register();

	/// <summary>
	/// The heavier two-handers slow themselves with a speed modifier below 1: 0.9f for the halberd
	/// and CrystalBroadSword, and 0.85f for both battle axes. The spears and the trident set none.
	/// </summary>
	public static readonly Weapon SteelHalberd = new TwoHandedWeapon(11003, "Item.SteelHalberd", WeaponType.Id.HALBERD, "SteelHalberd")
		.SetBaseDamage(2, Dice.d12.X(1))
		.SetSpeedModifier(0.9f)
		.SetAcceptedModifierTypes(ItemModifier.WEAPON_MOD_TYPES)
		.SetWeight(7f)
		.SetBaseGoldValue(90)
		.SetItemGenerationDistribution(2, 24, 100)
		.Register() as Weapon;

	/// <summary>
	/// Lighter than the steel spear, 3f against 4f, with the first damage argument raised from 1 to
	/// 4.
	/// </summary>
	public static readonly Weapon MithrilSpear = new TwoHandedWeapon(11004, "Item.MithrilSpear", WeaponType.Id.SPEAR, "MithrilSpear")
		.SetBaseDamage(4, Dice.d10.X(1))
		.SetAcceptedModifierTypes(ItemModifier.WEAPON_MOD_TYPES)
		.SetWeight(3f)
		.SetBaseGoldValue(300)
		.SetItemGenerationDistribution(8, 32, 80)
		.Register() as Weapon;

	public static readonly Weapon CrystalSpear = new TwoHandedWeapon(11005, "Item.CrystalSpear", WeaponType.Id.SPEAR, "CrystalSpear")
		.SetBaseDamage(6, Dice.d6.X(2))
		.SetAcceptedModifierTypes(ItemModifier.WEAPON_MOD_TYPES)
		.SetWeight(4f)
		.SetBaseGoldValue(650)
		.SetItemGenerationDistribution(16, 40, 60)
		.Register() as Weapon;

	public static readonly Weapon CrystalBroadSword = new TwoHandedWeapon(11006, "Item.CrystalBroadSword", WeaponType.Id.BROAD_SWORD, "CrystalBroadSword")
		.SetBaseDamage(6, Dice.d8.X(2))
		.SetSpeedModifier(0.9f)
		.SetAcceptedModifierTypes(ItemModifier.WEAPON_MOD_TYPES)
		.SetWeight(6f)
		.SetBaseGoldValue(800)
		.SetItemGenerationDistribution(18, 42, 60)
		.Register() as Weapon;

	public static readonly Weapon CrystalBattleAxe = new TwoHandedWeapon(11007, "Item.CrystalBattleAxe", WeaponType.Id.BATTLE_AXE, "CrystalBattleAxe")
		.SetBaseDamage(7, Dice.d8.X(2))
		.SetSpeedModifier(0.85f)
		.SetAcceptedModifierTypes(ItemModifier.WEAPON_MOD_TYPES)
		.SetWeight(7f)
		.SetBaseGoldValue(850)
		.SetItemGenerationDistribution(18, 42, 60)
		.Register() as Weapon;

	/// <summary>
	/// The only generated two-hander with X(3), on Dice.d8. Its distribution starts at 26, the same
	/// as ShadowSteelHandAxe's.
	/// </summary>
	public static readonly Weapon ShadowSteelBattleAxe = new TwoHandedWeapon(11008, "Item.ShadowSteelBattleAxe", WeaponType.Id.BATTLE_AXE, "ShadowSteelBattleAxe")
		.SetBaseDamage(9, Dice.d8.X(3))
		.SetSpeedModifier(0.85f)
		.SetAcceptedModifierTypes(ItemModifier.WEAPON_MOD_TYPES)
		.SetWeight(8f)
		.SetBaseGoldValue(1800)
		.SetItemGenerationDistribution(26, int.MaxValue, 50)
		.Register() as Weapon;

	/// <summary>
	/// Unique artefact: dropped by its boss when still available, drawn as a legendary and offered at the
	/// warrior's altar.
	/// </summary>
	public static readonly Item WindfuryTrident = new TwoHandedWeaponWithActivable(11101, "Item.WindfuryTrident", WeaponType.Id.TRIDENT, "WindfuryTrident")
		.SetActivable(ItemTalentsRepository.AngerOfTheWindfuryLord)
		.SetBaseDamage(8, Dice.d6.X(3))
		.SetAsArtefact()
		.SetAncientAltar(new AncientAltarOfPower.AltarType[] { AncientAltarOfPower.AltarType.AncientAltarOfTheWarrior })
		.SetWeight(5f)
		.SetBaseGoldValue(15000)
		.SetItemGenerationDistribution(0, int.MaxValue, 100, true)
		.Register();

	#endregion

	#region Ranged weapons

	/// <summary>
	/// RangedWeapon takes two numbers after the weapon type. The first ranges from 5 (SteelSling)
	/// to 10 (XindisShadowBow); the second is 1f for every ranged weapon here. Generated ranged
	/// templates accept ItemModifier.RANGED_MOD_TYPES. RegularBow's first damage argument is 0,
	/// like WoodenStaff's.
	/// </summary>
	public static readonly Weapon RegularBow = new RangedWeapon(12001, "Item.RegularBow", WeaponType.Id.BOW, 6, 1f, "RegularBow")
		.SetBaseDamage(0, Dice.d6.X(1))
		.SetAcceptedModifierTypes(ItemModifier.RANGED_MOD_TYPES)
		.SetWeight(2f)
		.SetBaseGoldValue(40)
		.SetItemGenerationDistribution(0, 14, 100)
		.Register() as Weapon;

	/// <summary>
	/// The sling line gives 5, 6 and 7 as the first number for steel, mithril and shadowsteel, and
	/// every sling weighs 0.5f.
	/// </summary>
	public static readonly Weapon SteelSling = new RangedWeapon(12002, "Item.SteelSling", WeaponType.Id.SLING, 5, 1f, "SteelSling")
		.SetBaseDamage(1, Dice.d4.X(1))
		.SetAcceptedModifierTypes(ItemModifier.RANGED_MOD_TYPES)
		.SetWeight(0.5f)
		.SetBaseGoldValue(25)
		.SetItemGenerationDistribution(0, 20, 80)
		.Register() as Weapon;

	/// <summary>
	/// Crossbows and muskets set speed modifiers below 1: 0.85f here, 0.75f for the heavy crossbow,
	/// and 0.6f for SteelMusket and MithrilMusket. Bows and slings set none.
	/// </summary>
	public static readonly Item SteelCrossbow = new RangedWeapon(12003, "Item.SteelCrossbow", WeaponType.Id.CROSSBOW, 7, 1f, "SteelCrossbow")
		.SetBaseDamage(2, Dice.d8.X(1))
		.SetSpeedModifier(0.85f)
		.SetAcceptedModifierTypes(ItemModifier.RANGED_MOD_TYPES)
		.SetWeight(6f)
		.SetBaseGoldValue(90)
		.SetItemGenerationDistribution(2, 22, 80)
		.Register();

	/// <summary>
	/// Passes 8 where RegularBow passes 6, and its distribution starts at 4 instead of 0.
	/// </summary>
	public static readonly Weapon LongBow = new RangedWeapon(12004, "Item.LongBow", WeaponType.Id.BOW, 8, 1f, "LongBow")
		.SetBaseDamage(1, Dice.d8.X(1))
		.SetAcceptedModifierTypes(ItemModifier.RANGED_MOD_TYPES)
		.SetWeight(3f)
		.SetBaseGoldValue(90)
		.SetItemGenerationDistribution(4, 22, 100)
		.Register() as Weapon;

	/// <summary>
	/// The only steel-tier ranged weapon with X(2). It is also the heaviest of them together with
	/// the heavy crossbow, both 9f, and both take the distribution (6, 26, 60).
	/// </summary>
	public static readonly Item SteelMusket = new RangedWeapon(12005, "Item.SteelMusket", WeaponType.Id.GUN, 7, 1f, "SteelMusket")
		.SetBaseDamage(2, Dice.d6.X(2))
		.SetSpeedModifier(0.6f)
		.SetAcceptedModifierTypes(ItemModifier.RANGED_MOD_TYPES)
		.SetWeight(9f)
		.SetBaseGoldValue(150)
		.SetItemGenerationDistribution(6, 26, 60)
		.Register();

	/// <summary>
	/// Compared with SteelCrossbow: 8 against 7, 3 and Dice.d10 against 2 and Dice.d8, a speed
	/// modifier of 0.75f against 0.85f, and weight 9f against 6f.
	/// </summary>
	public static readonly Item SteelHeavyCrossbow = new RangedWeapon(12006, "Item.SteelHeavyCrossbow", WeaponType.Id.CROSSBOW, 8, 1f, "SteelHeavyCrossbow")
		.SetBaseDamage(3, Dice.d10.X(1))
		.SetSpeedModifier(0.75f)
		.SetAcceptedModifierTypes(ItemModifier.RANGED_MOD_TYPES)
		.SetWeight(9f)
		.SetBaseGoldValue(140)
		.SetItemGenerationDistribution(6, 26, 60)
		.Register();

	public static readonly Item MithrilSling = new RangedWeapon(12007, "Item.MithrilSling", WeaponType.Id.SLING, 6, 1f, "MithrilSling")
		.SetBaseDamage(3, Dice.d6.X(1))
		.SetAcceptedModifierTypes(ItemModifier.RANGED_MOD_TYPES)
		.SetWeight(0.5f)
		.SetBaseGoldValue(200)
		.SetItemGenerationDistribution(8, 32, 80)
		.Register();

	public static readonly Weapon MithrilCompoundBow = new RangedWeapon(12008, "Item.MithrilCompoundBow", WeaponType.Id.BOW, 9, 1f, "MithrilCompoundBow")
		.SetBaseDamage(3, Dice.d10.X(1))
		.SetAcceptedModifierTypes(ItemModifier.RANGED_MOD_TYPES)
		.SetWeight(2.5f)
		.SetBaseGoldValue(380)
		.SetItemGenerationDistribution(10, 34, 80)
		.Register() as Weapon;

	public static readonly Weapon MithrilMusket = new RangedWeapon(12009, "Item.MithrilMusket", WeaponType.Id.GUN, 8, 1f, "MithrilMusket")
		.SetBaseDamage(4, Dice.d8.X(2))
		.SetSpeedModifier(0.6f)
		.SetAcceptedModifierTypes(ItemModifier.RANGED_MOD_TYPES)
		.SetWeight(8f)
		.SetBaseGoldValue(450)
		.SetItemGenerationDistribution(12, 34, 60)
		.Register() as Weapon;

	/// <summary>
	/// Jumps from MithrilSling's 3 and Dice.d6.X(1) to 6 and Dice.d6.X(2), and starts its
	/// distribution at 24.
	/// </summary>
	public static readonly Weapon ShadowsteelSling = new RangedWeapon(12010, "Item.ShadowsteelSling", WeaponType.Id.SLING, 7, 1f, "ShadowsteelSling")
		.SetBaseDamage(6, Dice.d6.X(2))
		.SetAcceptedModifierTypes(ItemModifier.RANGED_MOD_TYPES)
		.SetWeight(0.5f)
		.SetBaseGoldValue(1100)
		.SetItemGenerationDistribution(24, int.MaxValue, 50)
		.Register() as Weapon;

	/// <summary>
	/// Like ShadowLordSohgeMorningStar, it calls neither SetAcceptedModifierTypes nor
	/// SetItemGenerationDistribution. Its 10 is the largest first number among the ranged weapons.
	/// </summary>
	public static readonly Weapon XindisShadowBow = new RangedWeapon(12011, "Item.XindisShadowBow", WeaponType.Id.BOW, 10, 1f, "XindisShadowBow")
		.SetBaseDamage(6, Dice.d8.X(2))
		.SetWeight(2.5f)
		.SetBaseGoldValue(2500)
		.Register() as Weapon;

	/// <summary>
	/// Unique artefacts, each with the ability of its name: drawn as legendaries and offered at the altar of their kind.
	/// </summary>
	public static readonly Item EastwoodsRifle = new RangedWeaponWithActivable(12101, "Item.EastwoodsRifle", WeaponType.Id.GUN, 8, 1f, "EastwoodsRifle")
		.SetActivable(ItemTalentsRepository.SetUpBarricade)
		.SetBaseDamage(6, Dice.d8.X(2))
		.SetAsArtefact()
		.SetAncientAltar(new AncientAltarOfPower.AltarType[] { AncientAltarOfPower.AltarType.AncientAltarOfTheNimble })
		.SetWeight(8f)
		.SetBaseGoldValue(15000)
		.SetItemGenerationDistribution(0, int.MaxValue, 100, true)
		.Register();

	#endregion

	#region Staffs

	/// <summary>
	/// Staff takes three numbers after the weapon type. WoodenStaff passes 4, 1 and 0f, and the
	/// values rise by tier to 6, 4 and 0.3f for GemmedShadowsteelStaff and both staff artefacts.
	/// Generated staffs accept ItemModifier.STAFFS_MOD_TYPES.
	/// </summary>
	public static readonly Weapon WoodenStaff = new Staff(13001, "Item.WoodenStaff", WeaponType.Id.STAFF, 4, 1, 0f, "WoodenStaff")
		.SetBaseDamage(0, Dice.d4.X(1))
		.SetAcceptedModifierTypes(ItemModifier.STAFFS_MOD_TYPES)
		.SetWeight(4f)
		.SetBaseGoldValue(20)
		.SetItemGenerationDistribution(0, 14, 100)
		.Register() as Weapon;

	/// <summary>
	/// Keeps WoodenStaff's first number, 4, but moves the second to 2 and the third to 0.1f.
	/// </summary>
	public static readonly Weapon GemmedWoodenStaff = new Staff(13002, "Item.GemmedWoodenStaff", WeaponType.Id.STAFF, 4, 2, 0.1f, "GemmedWoodenStaff")
		.SetBaseDamage(0, Dice.d6.X(1))
		.SetAcceptedModifierTypes(ItemModifier.STAFFS_MOD_TYPES)
		.SetWeight(4f)
		.SetBaseGoldValue(120)
		.SetItemGenerationDistribution(4, 20, 80)
		.Register() as Weapon;

	public static readonly Weapon BoneStaff = new Staff(13003, "Item.BoneStaff", WeaponType.Id.STAFF, 5, 2, 0.15f, "BoneStaff")
		.SetBaseDamage(1, Dice.d6.X(1))
		.SetAcceptedModifierTypes(ItemModifier.STAFFS_MOD_TYPES)
		.SetWeight(3f)
		.SetBaseGoldValue(250)
		.SetItemGenerationDistribution(8, 26, 80)
		.Register() as Weapon;

	public static readonly Weapon GemmedRootedStaff = new Staff(13004, "Item.GemmedRootedStaff", WeaponType.Id.STAFF, 5, 3, 0.2f, "GemmedRootedStaff")
		.SetBaseDamage(2, Dice.d8.X(1))
		.SetAcceptedModifierTypes(ItemModifier.STAFFS_MOD_TYPES)
		.SetWeight(4f)
		.SetBaseGoldValue(500)
		.SetItemGenerationDistribution(14, 34, 60)
		.Register() as Weapon;

	/// <summary>
	/// Repeats GemmedRootedStaff's 5, 3 and 0.2f; only damage, weight, gold and distribution
	/// differ.
	/// </summary>
	public static readonly Weapon ShadowsteelStaff = new Staff(13005, "Item.ShadowsteelStaff", WeaponType.Id.STAFF, 5, 3, 0.2f, "ShadowsteelStaff")
		.SetBaseDamage(3, Dice.d6.X(2))
		.SetAcceptedModifierTypes(ItemModifier.STAFFS_MOD_TYPES)
		.SetWeight(5f)
		.SetBaseGoldValue(1000)
		.SetItemGenerationDistribution(22, int.MaxValue, 50)
		.Register() as Weapon;

	public static readonly Weapon GemmedShadowsteelStaff = new Staff(13006, "Item.GemmedShadowsteelStaff", WeaponType.Id.STAFF, 6, 4, 0.3f, "GemmedShadowsteelStaff")
		.SetBaseDamage(5, Dice.d6.X(2))
		.SetAcceptedModifierTypes(ItemModifier.STAFFS_MOD_TYPES)
		.SetWeight(5f)
		.SetBaseGoldValue(1600)
		.SetItemGenerationDistribution(28, int.MaxValue, 40)
		.Register() as Weapon;

	/// <summary>
	/// MagicianMerchantStaff and TharandumsStaff call neither SetAcceptedModifierTypes nor
	/// SetItemGenerationDistribution. Their staff numbers, 5 and 2 with 0.2f and 0.25f, sit between
	/// the generated tiers.
	/// </summary>
	public static readonly Weapon MagicianMerchantStaff = new Staff(13007, "Item.MagicianMerchantStaff", WeaponType.Id.STAFF, 5, 2, 0.2f, "MagicianMerchantStaff")
		.SetBaseDamage(4, Dice.d6.X(2))
		.SetWeight(4f)
		.SetBaseGoldValue(900)
		.Register() as Weapon;

	public static readonly Weapon TharandumsStaff = new Staff(13008, "Item.TharandumsStaff", WeaponType.Id.STAFF, 5, 2, 0.25f, "TharandumsStaff")
		.SetBaseDamage(3, Dice.d8.X(1))
		.SetWeight(4f)
		.SetBaseGoldValue(1500)
		.Register() as Weapon;

	/// <summary>
	/// Unique artefacts, each with the ability of its name: drawn as legendaries and offered at the altar of their kind.
	/// </summary>
	public static readonly Item AncientStaffOfQtak = new StaffWithActivable(13101, "Item.AncientStaffOfQtak", WeaponType.Id.STAFF, 6, 4, 0.3f, "AncientStaffOfQtak")
		.SetActivable(ItemTalentsRepository.AncientStaffOfQtakUltimatePower)
		.SetBaseDamage(5, Dice.d6.X(2))
		.SetAsArtefact()
		.SetAncientAltar(new AncientAltarOfPower.AltarType[] { AncientAltarOfPower.AltarType.AncientAltarOfTheArcane })
		.SetWeight(5f)
		.SetBaseGoldValue(15000)
		.SetItemGenerationDistribution(0, int.MaxValue, 100, true)
		.Register();

	/// <summary>
	/// Copies AncientStaffOfQtak's staff numbers, damage, weight, gold and arcane altar. It differs
	/// only in id, key, name string and its ability, SummonMalRokMeteor.
	/// </summary>
	public static readonly Item MalRoksFury = new StaffWithActivable(13102, "Item.MalRoksFury", WeaponType.Id.STAFF, 6, 4, 0.3f, "MalRoksFury")
		.SetActivable(ItemTalentsRepository.SummonMalRokMeteor)
		.SetBaseDamage(5, Dice.d6.X(2))
		.SetAsArtefact()
		.SetAncientAltar(new AncientAltarOfPower.AltarType[] { AncientAltarOfPower.AltarType.AncientAltarOfTheArcane })
		.SetWeight(5f)
		.SetBaseGoldValue(15000)
		.SetItemGenerationDistribution(0, int.MaxValue, 100, true)
		.Register();

	#endregion

	#region Ammo

	/// <summary>
	/// Ammo takes the name string third, then two numbers that are equal in every entry, from 0 for
	/// wood and stone up to 4 for shadow arrows. Then come the WeaponType.Id it shares with its
	/// launchers and a BaseSpecialEffect.Id. All ammo weighs 0.05f.
	/// </summary>
	public static readonly Ammo ArrowsWood = new Ammo(4001, "Item.ArrowsWood", "ArrowsWood", 0, 0, WeaponType.Id.BOW, BaseSpecialEffect.Id.WOODEN_ARROW)
		.SetWeight(0.05f)
		.SetBaseGoldValue(1)
		.SetItemGenerationDistribution(0, 12, 100)
		.Register() as Ammo;

	public static readonly Ammo ArrowsSteel = new Ammo(4002, "Item.ArrowsSteel", "ArrowsSteel", 1, 1, WeaponType.Id.BOW, BaseSpecialEffect.Id.STEEL_ARROW)
		.SetWeight(0.05f)
		.SetBaseGoldValue(2)
		.SetItemGenerationDistribution(2, 24, 100)
		.Register() as Ammo;

	public static readonly Ammo ArrowsMithril = new Ammo(4003, "Item.ArrowsMithril", "ArrowsMithril", 2, 2, WeaponType.Id.BOW, BaseSpecialEffect.Id.MITHRIL_ARROW)
		.SetWeight(0.05f)
		.SetBaseGoldValue(4)
		.SetItemGenerationDistribution(10, 34, 80)
		.Register() as Ammo;

	public static readonly Ammo ArrowsCrystal = new Ammo(4004, "Item.ArrowsCrystal", "ArrowsCrystal", 3, 3, WeaponType.Id.BOW, BaseSpecialEffect.Id.MOONCRYSTAL_ARROW)
		.SetWeight(0.05f)
		.SetBaseGoldValue(6)
		.SetItemGenerationDistribution(18, 42, 60)
		.Register() as Ammo;

	/// <summary>
	/// Arrows are the only ammo with five tiers; bolts and stones stop at mithril, and bullets at
	/// crystal. The gold values climb 1, 2, 4, 6, 9.
	/// </summary>
	public static readonly Ammo ArrowsShadow = new Ammo(4005, "Item.ArrowsShadow", "ArrowsShadow", 4, 4, WeaponType.Id.BOW, BaseSpecialEffect.Id.SHADOWSTEEL_ARROW)
		.SetWeight(0.05f)
		.SetBaseGoldValue(9)
		.SetItemGenerationDistribution(26, int.MaxValue, 50)
		.Register() as Ammo;

	/// <summary>
	/// Bolts copy the arrows' numbers, gold and distributions for wood and steel, with
	/// WeaponType.Id.CROSSBOW and their own bolt effects.
	/// </summary>
	public static readonly Ammo BoltsWood = new Ammo(4006, "Item.BoltsWood", "BoltsWood", 0, 0, WeaponType.Id.CROSSBOW, BaseSpecialEffect.Id.WOODEN_BOLT)
		.SetWeight(0.05f)
		.SetBaseGoldValue(1)
		.SetItemGenerationDistribution(0, 12, 100)
		.Register() as Ammo;

	public static readonly Ammo BoltsSteel = new Ammo(4007, "Item.BoltsSteel", "BoltsSteel", 1, 1, WeaponType.Id.CROSSBOW, BaseSpecialEffect.Id.STEEL_BOLT)
		.SetWeight(0.05f)
		.SetBaseGoldValue(2)
		.SetItemGenerationDistribution(2, 24, 100)
		.Register() as Ammo;

	/// <summary>
	/// Ends the bolt line. Its distribution's second number is int.MaxValue, where ArrowsMithril
	/// has 34.
	/// </summary>
	public static readonly Ammo BoltsMithril = new Ammo(4008, "Item.BoltsMithril", "BoltsMithril", 2, 2, WeaponType.Id.CROSSBOW, BaseSpecialEffect.Id.MITHRIL_BOLT)
		.SetWeight(0.05f)
		.SetBaseGoldValue(4)
		.SetItemGenerationDistribution(10, int.MaxValue, 80)
		.Register() as Ammo;

	/// <summary>
	/// Bullets begin at steel, with 1, and every tier passes the same
	/// BaseSpecialEffect.Id.GUN_SHOT, so only the numbers, gold and distribution tell the three
	/// apart.
	/// </summary>
	public static readonly Ammo BulletsSteel = new Ammo(4009, "Item.BulletsSteel", "BulletsSteel", 1, 1, WeaponType.Id.GUN, BaseSpecialEffect.Id.GUN_SHOT)
		.SetWeight(0.05f)
		.SetBaseGoldValue(2)
		.SetItemGenerationDistribution(0, 24, 100)
		.Register() as Ammo;

	public static readonly Ammo BulletsMithril = new Ammo(4010, "Item.BulletsMithril", "BulletsMithril", 2, 2, WeaponType.Id.GUN, BaseSpecialEffect.Id.GUN_SHOT)
		.SetWeight(0.05f)
		.SetBaseGoldValue(4)
		.SetItemGenerationDistribution(10, 34, 80)
		.Register() as Ammo;

	public static readonly Ammo BulletsCrystal = new Ammo(4011, "Item.BulletsCrystal", "BulletsCrystal", 3, 3, WeaponType.Id.GUN, BaseSpecialEffect.Id.GUN_SHOT)
		.SetWeight(0.05f)
		.SetBaseGoldValue(6)
		.SetItemGenerationDistribution(18, int.MaxValue, 60)
		.Register() as Ammo;

	/// <summary>
	/// Sling projectiles follow the bolts: numbers 0 to 2, gold 1, 2 and 4, and a mithril entry
	/// with int.MaxValue in its distribution.
	/// </summary>
	public static readonly Ammo ProjectilesStone = new Ammo(4012, "Item.ProjectilesStone", "ProjectilesStone", 0, 0, WeaponType.Id.SLING, BaseSpecialEffect.Id.STONE_SLING_SHOT)
		.SetWeight(0.05f)
		.SetBaseGoldValue(1)
		.SetItemGenerationDistribution(0, 12, 100)
		.Register() as Ammo;

	public static readonly Ammo ProjectilesSteel = new Ammo(4013, "Item.ProjectilesSteel", "ProjectilesSteel", 1, 1, WeaponType.Id.SLING, BaseSpecialEffect.Id.STEEL_SLING_SHOT)
		.SetWeight(0.05f)
		.SetBaseGoldValue(2)
		.SetItemGenerationDistribution(2, 24, 100)
		.Register() as Ammo;

	public static readonly Ammo ProjectilesMithril = new Ammo(4014, "Item.ProjectilesMithril", "ProjectilesMithril", 2, 2, WeaponType.Id.SLING, BaseSpecialEffect.Id.MITHRIL_SLING_SHOT)
		.SetWeight(0.05f)
		.SetBaseGoldValue(4)
		.SetItemGenerationDistribution(10, int.MaxValue, 80)
		.Register() as Ammo;

	#endregion

	#region Shields

	/// <summary>
	/// Shields set mitigation, block value, and coverage with armor points, and the generated ones
	/// accept ItemModifier.SHIELD_MOD_TYPES. Block value is close to three times mitigation in
	/// every shield: 2 and 6 here, 10 and 28 for the shadow steel heater shield, 13 and 36 for
	/// ShadowLordSohgeShield.
	/// </summary>
	public static readonly Item WoodenBuckler = new Shield(15001, "Item.WoodenBuckler", "WoodenBuckler")
		.WithMittigation(2)
		.WithBlockValue(6)
		.SetCoverageAndArmorPoints(0.08f, 1)
		.SetAcceptedModifierTypes(ItemModifier.SHIELD_MOD_TYPES)
		.SetWeight(3f)
		.SetBaseGoldValue(15)
		.SetItemGenerationDistribution(0, 12, 100)
		.Register();

	public static readonly Item SteelBuckler = new Shield(15002, "Item.SteelBuckler", "SteelBuckler")
		.WithMittigation(3)
		.WithBlockValue(9)
		.SetCoverageAndArmorPoints(0.08f, 2)
		.SetAcceptedModifierTypes(ItemModifier.SHIELD_MOD_TYPES)
		.SetWeight(4f)
		.SetBaseGoldValue(60)
		.SetItemGenerationDistribution(0, 22, 100)
		.Register();

	/// <summary>
	/// Typed Shield, unlike the two bucklers. Its coverage of 0.14f is almost twice the bucklers'
	/// 0.08f, at the same 2 armor points as SteelBuckler.
	/// </summary>
	public static readonly Shield WoodenKiteShield = new Shield(15003, "Item.WoodenKiteShield", "WoodenKiteShield")
		.WithMittigation(3)
		.WithBlockValue(10)
		.SetCoverageAndArmorPoints(0.14f, 2)
		.SetAcceptedModifierTypes(ItemModifier.SHIELD_MOD_TYPES)
		.SetWeight(6f)
		.SetBaseGoldValue(40)
		.SetItemGenerationDistribution(0, 14, 80)
		.Register() as Shield;

	public static readonly Shield CrystalDipylonShield = new Shield(15004, "Item.CrystalDipylonShield", "CrystalDipylonShield")
		.WithMittigation(8)
		.WithBlockValue(22)
		.SetCoverageAndArmorPoints(0.16f, 5)
		.SetAcceptedModifierTypes(ItemModifier.SHIELD_MOD_TYPES)
		.SetWeight(7f)
		.SetBaseGoldValue(750)
		.SetItemGenerationDistribution(16, 40, 60)
		.Register() as Shield;

	/// <summary>
	/// Its numbers, 10, 28, 0.16f and 7, are written out again in each shield artefact. They are
	/// separate literals, so changing them here leaves the artefacts unchanged.
	/// </summary>
	public static readonly Shield ShadowSteelHeaterShield = new Shield(15005, "Item.ShadowSteelHeaterShield", "ShadowSteelHeaterShield")
		.WithMittigation(10)
		.WithBlockValue(28)
		.SetCoverageAndArmorPoints(0.16f, 7)
		.SetAcceptedModifierTypes(ItemModifier.SHIELD_MOD_TYPES)
		.SetWeight(8f)
		.SetBaseGoldValue(1300)
		.SetItemGenerationDistribution(24, int.MaxValue, 50)
		.Register() as Shield;

	public static readonly Shield ShadowSteelKiteShield = new Shield(15006, "Item.ShadowSteelKiteShield", "ShadowSteelKiteShield")
		.WithMittigation(11)
		.WithBlockValue(30)
		.SetCoverageAndArmorPoints(0.18f, 8)
		.SetAcceptedModifierTypes(ItemModifier.SHIELD_MOD_TYPES)
		.SetWeight(10f)
		.SetBaseGoldValue(1500)
		.SetItemGenerationDistribution(26, int.MaxValue, 50)
		.Register() as Shield;

	/// <summary>
	/// Like the morning star of the same name, it calls neither SetAcceptedModifierTypes nor
	/// SetItemGenerationDistribution. Its 0.2f is the largest shield coverage.
	/// </summary>
	public static readonly Shield ShadowLordSohgeShield = new Shield(15007, "Item.ShadowLordSohgeShield", "ShadowLordSohgeShield")
		.WithMittigation(13)
		.WithBlockValue(36)
		.SetCoverageAndArmorPoints(0.2f, 10)
		.SetWeight(12f)
		.SetBaseGoldValue(3000)
		.Register() as Shield;

	/// <summary>
	/// Unique artefacts, each with the ability of its name: drawn as legendaries and offered at the altar of their kind.
	/// </summary>
	public static readonly Item BackscatteringHeaterShield = new ShieldWithActivable(15101, "Item.BackscatteringHeaterShield", "BackscatteringHeaterShield")
		.SetActivable(ItemTalentsRepository.BackscatteringHeaterShield)
		.WithMittigation(10)
		.WithBlockValue(28)
		.SetCoverageAndArmorPoints(0.16f, 7)
		.SetAsArtefact()
		.SetAncientAltar(new AncientAltarOfPower.AltarType[] { AncientAltarOfPower.AltarType.AncientAltarOfTheWarrior })
		.SetWeight(8f)
		.SetBaseGoldValue(15000)
		.SetItemGenerationDistribution(0, int.MaxValue, 100, true)
		.Register();

	/// <summary>
	/// Uses the heater-shield numbers despite being named a buckler, and it is the only shield
	/// artefact placed at AncientAltarOfTheNimble.
	/// </summary>
	public static readonly Item SpinningDiamantineBuckler = new ShieldWithActivable(15102, "Item.SpinningDiamantineBuckler", "SpinningDiamantineBuckler")
		.SetActivable(ItemTalentsRepository.SpinningDiamantineBuckler)
		.WithMittigation(10)
		.WithBlockValue(28)
		.SetCoverageAndArmorPoints(0.16f, 7)
		.SetAsArtefact()
		.SetAncientAltar(new AncientAltarOfPower.AltarType[] { AncientAltarOfPower.AltarType.AncientAltarOfTheNimble })
		.SetWeight(8f)
		.SetBaseGoldValue(15000)
		.SetItemGenerationDistribution(0, int.MaxValue, 100, true)
		.Register();

	/// <summary>
	/// Like BackscatteringHeaterShield, it goes to AncientAltarOfTheWarrior with the same shield
	/// numbers.
	/// </summary>
	public static readonly Item LastStand = new ShieldWithActivable(15103, "Item.LastStand", "LastStand")
		.SetActivable(ItemTalentsRepository.LastStand)
		.WithMittigation(10)
		.WithBlockValue(28)
		.SetCoverageAndArmorPoints(0.16f, 7)
		.SetAsArtefact()
		.SetAncientAltar(new AncientAltarOfPower.AltarType[] { AncientAltarOfPower.AltarType.AncientAltarOfTheWarrior })
		.SetWeight(8f)
		.SetBaseGoldValue(15000)
		.SetItemGenerationDistribution(0, int.MaxValue, 100, true)
		.Register();

	#endregion

	#region Body armor

	/// <summary>
	/// Natural armors are a creature's own hide or shell: no sprite, no weight, never generated. They
	/// cover most of the body, so coverage and points both rise from 1 to 7.
	/// </summary>
	public static readonly Armor NaturalArmor1 = new BodyArmor(16101, "Item.NaturalArmor1", Item.NOTHING_NAME)
		.SetCoverageAndArmorPoints(0.3f, 3)
		.Register() as Armor;

	/// <summary>
	/// For NaturalArmorn the points follow (n + 1)(n + 2) / 2 and the coverage is 0.2 + 0.1n. For n
	/// = 2 that gives 3 × 4 / 2 = 6 points and 0.4f coverage.
	/// </summary>
	public static readonly Armor NaturalArmor2 = new BodyArmor(16102, "Item.NaturalArmor2", Item.NOTHING_NAME)
		.SetCoverageAndArmorPoints(0.4f, 6)
		.Register() as Armor;

	/// <summary>
	/// Item.NOTHING_NAME fills the last argument, where the generated armors pass a string equal to
	/// their own field name.
	/// </summary>
	public static readonly Armor NaturalArmor3 = new BodyArmor(16103, "Item.NaturalArmor3", Item.NOTHING_NAME)
		.SetCoverageAndArmorPoints(0.5f, 10)
		.Register() as Armor;

	public static readonly Armor NaturalArmor4 = new BodyArmor(16104, "Item.NaturalArmor4", Item.NOTHING_NAME)
		.SetCoverageAndArmorPoints(0.6f, 15)
		.Register() as Armor;

	public static readonly Armor NaturalArmor5 = new BodyArmor(16105, "Item.NaturalArmor5", Item.NOTHING_NAME)
		.SetCoverageAndArmorPoints(0.7f, 21)
		.Register() as Armor;

	public static readonly Armor NaturalArmor6 = new BodyArmor(16106, "Item.NaturalArmor6", Item.NOTHING_NAME)
		.SetCoverageAndArmorPoints(0.8f, 28)
		.Register() as Armor;

	/// <summary>
	/// For n = 7: 8 × 9 / 2 = 36 points and 0.2 + 0.7 = 0.9f coverage, the largest coverage in the
	/// file.
	/// </summary>
	public static readonly Armor NaturalArmor7 = new BodyArmor(16107, "Item.NaturalArmor7", Item.NOTHING_NAME)
		.SetCoverageAndArmorPoints(0.9f, 36)
		.Register() as Armor;

	/// <summary>
	/// Robe and FursArmor are typed Item. The light, medium and heavy lines below are typed Armor
	/// and accept LIGHT_MOD_TYPES, MEDIUM_ARMOR_MOD_TYPES and HEAVY_ARMOR_MOD_TYPES respectively.
	/// </summary>
	public static readonly Item Robe = new BodyArmor(16001, "Item.Robe", "Robe")
		.SetCoverageAndArmorPoints(0.08f, 1)
		.SetAcceptedModifierTypes(ItemModifier.LIGHT_MOD_TYPES)
		.SetWeight(2f)
		.SetBaseGoldValue(15)
		.SetItemGenerationDistribution(0, 14, 80)
		.Register();

	/// <summary>
	/// Gives 4 armor points at 0.1f coverage, the same points as LightArmor1, but weighs 7f against
	/// 6f and has a lower third distribution number, 80 against 100.
	/// </summary>
	public static readonly Item FursArmor = new BodyArmor(16002, "Item.FursArmor", "FursArmor")
		.SetCoverageAndArmorPoints(0.1f, 4)
		.SetAcceptedModifierTypes(ItemModifier.LIGHT_MOD_TYPES)
		.SetWeight(7f)
		.SetBaseGoldValue(30)
		.SetItemGenerationDistribution(0, 12, 80)
		.Register();

	public static readonly Armor LightArmor1 = new BodyArmor(16003, "Item.LightArmor1", "LightArmor1")
		.SetCoverageAndArmorPoints(0.09f, 4)
		.SetAcceptedModifierTypes(ItemModifier.LIGHT_MOD_TYPES)
		.SetWeight(6f)
		.SetBaseGoldValue(25)
		.SetItemGenerationDistribution(0, 10, 100)
		.Register() as Armor;

	/// <summary>
	/// Each light step adds 0.01f coverage and 3 or 4 points: 4, 7, 11 from LightArmor1 to
	/// LightArmor3.
	/// </summary>
	public static readonly Armor LightArmor2 = new BodyArmor(16004, "Item.LightArmor2", "LightArmor2")
		.SetCoverageAndArmorPoints(0.1f, 7)
		.SetAcceptedModifierTypes(ItemModifier.LIGHT_MOD_TYPES)
		.SetWeight(9f)
		.SetBaseGoldValue(70)
		.SetItemGenerationDistribution(4, 20, 100)
		.Register() as Armor;

	public static readonly Armor LightArmor3 = new BodyArmor(16005, "Item.LightArmor3", "LightArmor3")
		.SetCoverageAndArmorPoints(0.11f, 11)
		.SetAcceptedModifierTypes(ItemModifier.LIGHT_MOD_TYPES)
		.SetWeight(11f)
		.SetBaseGoldValue(200)
		.SetItemGenerationDistribution(12, 30, 80)
		.Register() as Armor;

	/// <summary>
	/// Medium armors run from 0.12f to 0.14f coverage with 9, 14 and 20 points. At 15f to 22f, each
	/// weighs more than any light armor.
	/// </summary>
	public static readonly Armor MediumArmor1 = new BodyArmor(16006, "Item.MediumArmor1", "MediumArmor1")
		.SetCoverageAndArmorPoints(0.12f, 9)
		.SetAcceptedModifierTypes(ItemModifier.MEDIUM_ARMOR_MOD_TYPES)
		.SetWeight(15f)
		.SetBaseGoldValue(60)
		.SetItemGenerationDistribution(2, 14, 100)
		.Register() as Armor;

	public static readonly Armor MediumArmor2 = new BodyArmor(16007, "Item.MediumArmor2", "MediumArmor2")
		.SetCoverageAndArmorPoints(0.13f, 14)
		.SetAcceptedModifierTypes(ItemModifier.MEDIUM_ARMOR_MOD_TYPES)
		.SetWeight(20f)
		.SetBaseGoldValue(180)
		.SetItemGenerationDistribution(8, 26, 80)
		.Register() as Armor;

	public static readonly Armor MediumArmor3 = new BodyArmor(16008, "Item.MediumArmor3", "MediumArmor3")
		.SetCoverageAndArmorPoints(0.14f, 20)
		.SetAcceptedModifierTypes(ItemModifier.MEDIUM_ARMOR_MOD_TYPES)
		.SetWeight(22f)
		.SetBaseGoldValue(450)
		.SetItemGenerationDistribution(16, 36, 60)
		.Register() as Armor;

	/// <summary>
	/// Heavy armors give 15, 23 and 32 points, then 38 and 44 for the two shadowsteel suits.
	/// Coverage stays at 0.15f from HeavyArmor2 on.
	/// </summary>
	public static readonly Armor HeavyArmor1 = new BodyArmor(16009, "Item.HeavyArmor1", "HeavyArmor1")
		.SetCoverageAndArmorPoints(0.14f, 15)
		.SetAcceptedModifierTypes(ItemModifier.HEAVY_ARMOR_MOD_TYPES)
		.SetWeight(30f)
		.SetBaseGoldValue(120)
		.SetItemGenerationDistribution(4, 18, 80)
		.Register() as Armor;

	public static readonly Armor HeavyArmor2 = new BodyArmor(16010, "Item.HeavyArmor2", "HeavyArmor2")
		.SetCoverageAndArmorPoints(0.15f, 23)
		.SetAcceptedModifierTypes(ItemModifier.HEAVY_ARMOR_MOD_TYPES)
		.SetWeight(35f)
		.SetBaseGoldValue(400)
		.SetItemGenerationDistribution(12, 30, 60)
		.Register() as Armor;

	public static readonly Armor HeavyArmor3 = new BodyArmor(16011, "Item.HeavyArmor3", "HeavyArmor3")
		.SetCoverageAndArmorPoints(0.15f, 32)
		.SetAcceptedModifierTypes(ItemModifier.HEAVY_ARMOR_MOD_TYPES)
		.SetWeight(40f)
		.SetBaseGoldValue(900)
		.SetItemGenerationDistribution(22, int.MaxValue, 50)
		.Register() as Armor;

	/// <summary>
	/// Weighs the same 40f as HeavyArmor3 and gives 6 more points (38 against 32) for 700 more gold
	/// (1600 against 900).
	/// </summary>
	public static readonly Armor ShadowsteelPlateMail = new BodyArmor(16012, "Item.ShadowsteelPlateMail", "ShadowsteelPlateMail")
		.SetCoverageAndArmorPoints(0.15f, 38)
		.SetAcceptedModifierTypes(ItemModifier.HEAVY_ARMOR_MOD_TYPES)
		.SetWeight(40f)
		.SetBaseGoldValue(1600)
		.SetItemGenerationDistribution(26, int.MaxValue, 40)
		.Register() as Armor;

	/// <summary>
	/// Its distribution starts at 30, the highest first number of any generated template in the
	/// file.
	/// </summary>
	public static readonly Armor ShadowsteelFullPlate = new BodyArmor(16013, "Item.ShadowsteelFullPlate", "ShadowsteelFullPlate")
		.SetCoverageAndArmorPoints(0.15f, 44)
		.SetAcceptedModifierTypes(ItemModifier.HEAVY_ARMOR_MOD_TYPES)
		.SetWeight(45f)
		.SetBaseGoldValue(2200)
		.SetItemGenerationDistribution(30, int.MaxValue, 40)
		.Register() as Armor;

	#endregion

	#region Other armor pieces

	/// <summary>
	/// Each slot has its own class and block of a thousand ids: HeadGear 17000s, HandsArmor 18000s,
	/// FeetArmor 19000s, WristsArmor 20000s, ShoulderArmor 21000s, LegsArmor 22000s, WaistArmor
	/// 23000s. Each piece chooses its light, medium or heavy modifier types separately from its
	/// class.
	/// </summary>
	public static readonly Item ForestHood = new HeadGear(17001, "Item.ForestHood", "ForestHood")
		.SetCoverageAndArmorPoints(0.06f, 1)
		.SetAcceptedModifierTypes(ItemModifier.LIGHT_MOD_TYPES)
		.SetWeight(1f)
		.SetBaseGoldValue(15)
		.SetItemGenerationDistribution(0, 18, 100)
		.Register();

	/// <summary>
	/// CrystalCap accepts MEDIUM_ARMOR_MOD_TYPES and CrystalHelmet HEAVY_ARMOR_MOD_TYPES; the
	/// shadowsteel cap and helmet follow the same split.
	/// </summary>
	public static readonly Armor CrystalCap = new HeadGear(17002, "Item.CrystalCap", "CrystalCap")
		.SetCoverageAndArmorPoints(0.08f, 6)
		.SetAcceptedModifierTypes(ItemModifier.MEDIUM_ARMOR_MOD_TYPES)
		.SetWeight(2f)
		.SetBaseGoldValue(450)
		.SetItemGenerationDistribution(16, 40, 60)
		.Register() as Armor;

	public static readonly Armor CrystalHelmet = new HeadGear(17003, "Item.CrystalHelmet", "CrystalHelmet")
		.SetCoverageAndArmorPoints(0.11f, 9)
		.SetAcceptedModifierTypes(ItemModifier.HEAVY_ARMOR_MOD_TYPES)
		.SetWeight(4f)
		.SetBaseGoldValue(650)
		.SetItemGenerationDistribution(18, 42, 60)
		.Register() as Armor;

	public static readonly Armor ShadowsteelCap = new HeadGear(17004, "Item.ShadowsteelCap", "ShadowsteelCap")
		.SetCoverageAndArmorPoints(0.09f, 9)
		.SetAcceptedModifierTypes(ItemModifier.MEDIUM_ARMOR_MOD_TYPES)
		.SetWeight(2f)
		.SetBaseGoldValue(900)
		.SetItemGenerationDistribution(24, int.MaxValue, 50)
		.Register() as Armor;

	public static readonly Armor ShadowsteelHelmet = new HeadGear(17005, "Item.ShadowsteelHelmet", "ShadowsteelHelmet")
		.SetCoverageAndArmorPoints(0.12f, 13)
		.SetAcceptedModifierTypes(ItemModifier.HEAVY_ARMOR_MOD_TYPES)
		.SetWeight(5f)
		.SetBaseGoldValue(1200)
		.SetItemGenerationDistribution(28, int.MaxValue, 50)
		.Register() as Armor;

	/// <summary>
	/// The only HandsArmor template.
	/// </summary>
	public static readonly Item ClothGloves = new HandsArmor(18001, "Item.ClothGloves", "ClothGloves")
		.SetCoverageAndArmorPoints(0.04f, 1)
		.SetAcceptedModifierTypes(ItemModifier.LIGHT_MOD_TYPES)
		.SetWeight(0.3f)
		.SetBaseGoldValue(10)
		.SetItemGenerationDistribution(0, 16, 100)
		.Register();

	/// <summary>
	/// Sets 0 armor points, the only generated armor with none; it still has 0.02f coverage.
	/// </summary>
	public static readonly Item SimpleSandals = new FeetArmor(19001, "Item.SimpleSandals", "SimpleSandals")
		.SetCoverageAndArmorPoints(0.02f, 0)
		.SetAcceptedModifierTypes(ItemModifier.LIGHT_MOD_TYPES)
		.SetWeight(0.5f)
		.SetBaseGoldValue(5)
		.SetItemGenerationDistribution(0, 12, 100)
		.Register();

	public static readonly Item LeatherBoots = new FeetArmor(19002, "Item.LeatherBoots", "LeatherBoots")
		.SetCoverageAndArmorPoints(0.05f, 2)
		.SetAcceptedModifierTypes(ItemModifier.LIGHT_MOD_TYPES)
		.SetWeight(2f)
		.SetBaseGoldValue(25)
		.SetItemGenerationDistribution(0, 20, 100)
		.Register();

	public static readonly Armor ShadowsteelBoots = new FeetArmor(19003, "Item.ShadowsteelBoots", "ShadowsteelBoots")
		.SetCoverageAndArmorPoints(0.07f, 9)
		.SetAcceptedModifierTypes(ItemModifier.HEAVY_ARMOR_MOD_TYPES)
		.SetWeight(5f)
		.SetBaseGoldValue(1000)
		.SetItemGenerationDistribution(24, int.MaxValue, 50)
		.Register() as Armor;

	/// <summary>
	/// A unique artefact with the ability of its name: drawn as legendaries and offered at the altar of its kind.
	/// </summary>
	public static readonly Item WalkersOfFortune = new FeetArmorWithActivable(19101, "Item.WalkersOfFortune", "WalkersOfFortune")
		.SetActivable(ItemTalentsRepository.WalkersOfFortune)
		.SetCoverageAndArmorPoints(0.05f, 4)
		.SetAsArtefact()
		.SetAncientAltar(new AncientAltarOfPower.AltarType[] { AncientAltarOfPower.AltarType.AncientAltarOfTheNimble })
		.SetWeight(1f)
		.SetBaseGoldValue(15000)
		.SetItemGenerationDistribution(0, int.MaxValue, 100, true)
		.Register();

	public static readonly Item LeatherBracer = new WristsArmor(20001, "Item.LeatherBracer", "LeatherBracer")
		.SetCoverageAndArmorPoints(0.04f, 2)
		.SetAcceptedModifierTypes(ItemModifier.LIGHT_MOD_TYPES)
		.SetWeight(1f)
		.SetBaseGoldValue(20)
		.SetItemGenerationDistribution(0, 20, 100)
		.Register();

	public static readonly Armor ShadowArmplate = new WristsArmor(20002, "Item.ShadowArmplate", "ShadowArmplate")
		.SetCoverageAndArmorPoints(0.07f, 8)
		.SetAcceptedModifierTypes(ItemModifier.HEAVY_ARMOR_MOD_TYPES)
		.SetWeight(4f)
		.SetBaseGoldValue(950)
		.SetItemGenerationDistribution(24, int.MaxValue, 50)
		.Register() as Armor;

	/// <summary>
	/// The only ShoulderArmor template, with no lighter counterpart in its slot.
	/// </summary>
	public static readonly Armor ShadowsteelShoulderplates = new ShoulderArmor(21001, "Item.ShadowsteelShoulderplates", "ShadowsteelShoulderplates")
		.SetCoverageAndArmorPoints(0.07f, 9)
		.SetAcceptedModifierTypes(ItemModifier.HEAVY_ARMOR_MOD_TYPES)
		.SetWeight(5f)
		.SetBaseGoldValue(1000)
		.SetItemGenerationDistribution(24, int.MaxValue, 50)
		.Register() as Armor;

	public static readonly Item LeatherPants = new LegsArmor(22001, "Item.LeatherPants", "LeatherPants")
		.SetCoverageAndArmorPoints(0.05f, 2)
		.SetAcceptedModifierTypes(ItemModifier.LIGHT_MOD_TYPES)
		.SetWeight(2f)
		.SetBaseGoldValue(20)
		.SetItemGenerationDistribution(0, 18, 100)
		.Register();

	public static readonly Armor CrystalLegPlates = new LegsArmor(22002, "Item.CrystalLegPlates", "CrystalLegPlates")
		.SetCoverageAndArmorPoints(0.07f, 8)
		.SetAcceptedModifierTypes(ItemModifier.HEAVY_ARMOR_MOD_TYPES)
		.SetWeight(5f)
		.SetBaseGoldValue(700)
		.SetItemGenerationDistribution(16, 40, 60)
		.Register() as Armor;

	/// <summary>
	/// Has the same 8 points as CrystalLegPlates at less coverage, 0.06f against 0.07f, and takes
	/// medium modifiers where the plates take heavy ones.
	/// </summary>
	public static readonly Armor ShadowsteelLegGuards = new LegsArmor(22003, "Item.ShadowsteelLegGuards", "ShadowsteelLegGuards")
		.SetCoverageAndArmorPoints(0.06f, 8)
		.SetAcceptedModifierTypes(ItemModifier.MEDIUM_ARMOR_MOD_TYPES)
		.SetWeight(4f)
		.SetBaseGoldValue(950)
		.SetItemGenerationDistribution(24, int.MaxValue, 50)
		.Register() as Armor;

	public static readonly Armor ShadowsteelLegPlates = new LegsArmor(22004, "Item.ShadowsteelLegPlates", "ShadowsteelLegPlates")
		.SetCoverageAndArmorPoints(0.07f, 11)
		.SetAcceptedModifierTypes(ItemModifier.HEAVY_ARMOR_MOD_TYPES)
		.SetWeight(6f)
		.SetBaseGoldValue(1200)
		.SetItemGenerationDistribution(28, int.MaxValue, 50)
		.Register() as Armor;

	public static readonly Item LeatherBelt = new WaistArmor(23001, "Item.LeatherBelt", "LeatherBelt")
		.SetCoverageAndArmorPoints(0.02f, 1)
		.SetAcceptedModifierTypes(ItemModifier.LIGHT_MOD_TYPES)
		.SetWeight(0.5f)
		.SetBaseGoldValue(10)
		.SetItemGenerationDistribution(0, 20, 100)
		.Register();

	/// <summary>
	/// At 0.03f, it has the smallest coverage of the shadow pieces.
	/// </summary>
	public static readonly Armor ShadowWaistguard = new WaistArmor(23002, "Item.ShadowWaistguard", "ShadowWaistguard")
		.SetCoverageAndArmorPoints(0.03f, 5)
		.SetAcceptedModifierTypes(ItemModifier.HEAVY_ARMOR_MOD_TYPES)
		.SetWeight(3f)
		.SetBaseGoldValue(800)
		.SetItemGenerationDistribution(24, int.MaxValue, 50)
		.Register() as Armor;

	#endregion

	#region Potions

	/// <summary>
	/// Potion passes a BaseDrinkable value third, and every potion weighs 0.5f. The distribution's
	/// third number drops for the rarer kinds, from 100 for health to 3 for the permanent stat
	/// potions and 2 for MiracleInABottle.
	/// </summary>
	public static readonly Item MinorHealthPotion = new Potion(2001, "Item.MinorHealthPotion", BaseDrinkable.MinorHealthDrink, "MinorHealthPotion")
		.SetWeight(0.5f)
		.SetBaseGoldValue(15)
		.SetItemGenerationDistribution(0, 12, 100)
		.Register();

	/// <summary>
	/// Has int.MaxValue in second place, while MinorHealthPotion's distribution ends at 12.
	/// </summary>
	public static readonly Item SmallHealthPotion = new Potion(2002, "Item.SmallHealthPotion", BaseDrinkable.SmallHealthDrink, "SmallHealthPotion")
		.SetWeight(0.5f)
		.SetBaseGoldValue(35)
		.SetItemGenerationDistribution(2, int.MaxValue, 100)
		.Register();

	/// <summary>
	/// Starts at 0 with int.MaxValue and has 50 as its third number, half that of the health
	/// potions.
	/// </summary>
	public static readonly Item AntidotePotion = new Potion(2003, "Item.AntidotePotion", BaseDrinkable.AntidotePotion, "AntidotePotion")
		.SetWeight(0.5f)
		.SetBaseGoldValue(25)
		.SetItemGenerationDistribution(0, int.MaxValue, 50)
		.Register();

	/// <summary>
	/// The mana line runs minor (0, 12, 60), small (2, 20, 60), regular (8, 30, 60), superior (16,
	/// int.MaxValue, 50) and ultra (26, int.MaxValue, 40), with gold 15, 35, 80, 200 and 450.
	/// </summary>
	public static readonly Item MinorManaPotion = new Potion(2004, "Item.MinorManaPotion", BaseDrinkable.MinorManaDrink, "MinorManaPotion")
		.SetWeight(0.5f)
		.SetBaseGoldValue(15)
		.SetItemGenerationDistribution(0, 12, 60)
		.Register();

	public static readonly Item SmallManaPotion = new Potion(2005, "Item.SmallManaPotion", BaseDrinkable.SmallManaDrink, "SmallManaPotion")
		.SetWeight(0.5f)
		.SetBaseGoldValue(35)
		.SetItemGenerationDistribution(2, 20, 60)
		.Register();

	public static readonly Item RegularManaPotion = new Potion(2006, "Item.RegularManaPotion", BaseDrinkable.RegularManaDrink, "RegularManaPotion")
		.SetWeight(0.5f)
		.SetBaseGoldValue(80)
		.SetItemGenerationDistribution(8, 30, 60)
		.Register();

	public static readonly Item SuperiorManaPotion = new Potion(2007, "Item.SuperiorManaPotion", BaseDrinkable.SuperiorManaDrink, "SuperiorManaPotion")
		.SetWeight(0.5f)
		.SetBaseGoldValue(200)
		.SetItemGenerationDistribution(16, int.MaxValue, 50)
		.Register();

	public static readonly Item UltraManaPotion = new Potion(2008, "Item.UltraManaPotion", BaseDrinkable.UltraManaDrink, "UltraManaPotion")
		.SetWeight(0.5f)
		.SetBaseGoldValue(450)
		.SetItemGenerationDistribution(26, int.MaxValue, 40)
		.Register();

	/// <summary>
	/// The seven permanent stat potions share gold 1500 and the distribution (6, int.MaxValue, 3).
	/// They differ only in id (2009 to 2015), key, drinkable and name string.
	/// </summary>
	public static readonly Item PermanentlyIncreaseStrengthPotion = new Potion(2009, "Item.PermanentlyIncreaseStrengthPotion", BaseDrinkable.PermanentlyIncreaseStrength, "PermanentlyIncreaseStrengthPotion")
		.SetWeight(0.5f)
		.SetBaseGoldValue(1500)
		.SetItemGenerationDistribution(6, int.MaxValue, 3)
		.Register();

	public static readonly Item PermanentlyIncreaseAgilityPotion = new Potion(2010, "Item.PermanentlyIncreaseAgilityPotion", BaseDrinkable.PermanentlyIncreaseAgility, "PermanentlyIncreaseAgilityPotion")
		.SetWeight(0.5f)
		.SetBaseGoldValue(1500)
		.SetItemGenerationDistribution(6, int.MaxValue, 3)
		.Register();

	public static readonly Item PermanentlyIncreaseConstitutionPotion = new Potion(2011, "Item.PermanentlyIncreaseConstitutionPotion", BaseDrinkable.PermanentlyIncreaseConstitution, "PermanentlyIncreaseConstitutionPotion")
		.SetWeight(0.5f)
		.SetBaseGoldValue(1500)
		.SetItemGenerationDistribution(6, int.MaxValue, 3)
		.Register();

	public static readonly Item PermanentlyIncreasePerceptionPotion = new Potion(2012, "Item.PermanentlyIncreasePerceptionPotion", BaseDrinkable.PermanentlyIncreasePerception, "PermanentlyIncreasePerceptionPotion")
		.SetWeight(0.5f)
		.SetBaseGoldValue(1500)
		.SetItemGenerationDistribution(6, int.MaxValue, 3)
		.Register();

	public static readonly Item PermanentlyIncreaseSpellPowerPotion = new Potion(2013, "Item.PermanentlyIncreaseSpellPowerPotion", BaseDrinkable.PermanentlyIncreaseSpellPower, "PermanentlyIncreaseSpellPowerPotion")
		.SetWeight(0.5f)
		.SetBaseGoldValue(1500)
		.SetItemGenerationDistribution(6, int.MaxValue, 3)
		.Register();

	public static readonly Item PermanentlyIncreaseIntelligencePotion = new Potion(2014, "Item.PermanentlyIncreaseIntelligencePotion", BaseDrinkable.PermanentlyIncreaseIntelligence, "PermanentlyIncreaseIntelligencePotion")
		.SetWeight(0.5f)
		.SetBaseGoldValue(1500)
		.SetItemGenerationDistribution(6, int.MaxValue, 3)
		.Register();

	public static readonly Item PermanentlyIncreaseFatePotion = new Potion(2015, "Item.PermanentlyIncreaseFatePotion", BaseDrinkable.PermanentlyIncreaseFate, "PermanentlyIncreaseFatePotion")
		.SetWeight(0.5f)
		.SetBaseGoldValue(1500)
		.SetItemGenerationDistribution(6, int.MaxValue, 3)
		.Register();

	/// <summary>
	/// Distribution (4, int.MaxValue, 10) and gold 300; its third number is between the stat
	/// potions' 3 and AntidotePotion's 50.
	/// </summary>
	public static readonly Item PotionOfBodyMutation = new Potion(2016, "Item.PotionOfBodyMutation", BaseDrinkable.BodyMutationDrink, "PotionOfBodyMutation")
		.SetWeight(0.5f)
		.SetBaseGoldValue(300)
		.SetItemGenerationDistribution(4, int.MaxValue, 10)
		.Register();

	/// <summary>
	/// Has the smallest third distribution number in the file, 2, with gold 2500.
	/// </summary>
	public static readonly Item MiracleInABottle = new Potion(2017, "Item.MiracleInABottle", BaseDrinkable.MiracleDrinkable, "MiracleInABottle")
		.SetWeight(0.5f)
		.SetBaseGoldValue(2500)
		.SetItemGenerationDistribution(10, int.MaxValue, 2)
		.Register();

	#endregion

	#region Food

	/// <summary>
	/// Food takes a dice expression and a float after the key; Apple passes Dice.d10.X(4) and 2f.
	/// Only Apple and RawMeat call WithSpecificTTLConfiguration, so the two rations keep whatever
	/// the Food constructor sets. Apple's first number, 1440, is 2.5 times RawMeat's 576.
	/// </summary>
	public static readonly Item Apple = new Food(3001, "Item.Apple", Dice.d10.X(4), 2f, "Apple")
		.WithSpecificTTLConfiguration(1440, Dice.d100.X(2), 0.3f)
		.SetWeight(0.3f)
		.SetBaseGoldValue(3)
		.SetItemGenerationDistribution(0, int.MaxValue, 100)
		.Register();

	/// <summary>
	/// Its TTL call passes 576, Dice.d50.X(2) and 0.4f, against Apple's 1440, Dice.d100.X(2) and
	/// 0.3f.
	/// </summary>
	public static readonly Item RawMeat = new Food(3002, "Item.RawMeat", Dice.d10.X(6), 3f, "RawMeat")
		.WithSpecificTTLConfiguration(576, Dice.d50.X(2), 0.4f)
		.SetWeight(1f)
		.SetBaseGoldValue(5)
		.SetItemGenerationDistribution(0, int.MaxValue, 80)
		.Register();

	/// <summary>
	/// MediumRations and MagicRations share Dice.d10.X(10). MagicRations passes 5f against 3f,
	/// weighs half as much, and starts its distribution at 4 with a third number of 50.
	/// </summary>
	public static readonly Item MediumRations = new Food(3003, "Item.MediumRations", Dice.d10.X(10), 3f, "MediumRations")
		.SetWeight(1f)
		.SetBaseGoldValue(15)
		.SetItemGenerationDistribution(0, int.MaxValue, 100)
		.Register();

	public static readonly Item MagicRations = new Food(3004, "Item.MagicRations", Dice.d10.X(10), 5f, "MagicRations")
		.SetWeight(0.5f)
		.SetBaseGoldValue(30)
		.SetItemGenerationDistribution(4, int.MaxValue, 50)
		.Register();

	#endregion

	#region Keys

	/// <summary>
	/// One template per key type (Key.GetTemplateFor): the round and square keys open the random doors and
	/// chests; the hatchery key is never generated at random.
	/// </summary>
	public static readonly Item BronzeRoundKey = new Key(8001, "Item.BronzeRoundKey", Key.KeyType.BronzeRoundKey, "BronzeRoundKey")
		.SetWeight(0.1f).SetBaseGoldValue(10).SetItemGenerationDistribution(0, int.MaxValue, 10).Register();

	/// <summary>
	/// Round and square keys pair up by metal with gold 10, 20 and 40, and each passes the
	/// distribution (0, int.MaxValue, 10) and weight 0.1f.
	/// </summary>
	public static readonly Item SilverRoundKey = new Key(8002, "Item.SilverRoundKey", Key.KeyType.SilverRoundKey, "SilverRoundKey")
		.SetWeight(0.1f).SetBaseGoldValue(20).SetItemGenerationDistribution(0, int.MaxValue, 10).Register();

	public static readonly Item GoldenRoundKey = new Key(8003, "Item.GoldenRoundKey", Key.KeyType.GoldenRoundKey, "GoldenRoundKey")
		.SetWeight(0.1f).SetBaseGoldValue(40).SetItemGenerationDistribution(0, int.MaxValue, 10).Register();

	public static readonly Item BronzeSquareKey = new Key(8004, "Item.BronzeSquareKey", Key.KeyType.BronzeSquareKey, "BronzeSquareKey")
		.SetWeight(0.1f).SetBaseGoldValue(10).SetItemGenerationDistribution(0, int.MaxValue, 10).Register();

	public static readonly Item SilverSquareKey = new Key(8005, "Item.SilverSquareKey", Key.KeyType.SilverSquareKey, "SilverSquareKey")
		.SetWeight(0.1f).SetBaseGoldValue(20).SetItemGenerationDistribution(0, int.MaxValue, 10).Register();

	public static readonly Item GoldenSquareKey = new Key(8006, "Item.GoldenSquareKey", Key.KeyType.GoldenSquareKey, "GoldenSquareKey")
		.SetWeight(0.1f).SetBaseGoldValue(40).SetItemGenerationDistribution(0, int.MaxValue, 10).Register();

	/// <summary>
	/// Calls SetNotRandomlyGenerated instead of a distribution and sets no gold value, unlike the
	/// six other keys.
	/// </summary>
	public static readonly Item InsectoidsHatcheryKey = new Key(8007, "Item.InsectoidsHatcheryKey", Key.KeyType.InsectoidsHatcheryKey, "InsectoidsHatcheryKey")
		.SetNotRandomlyGenerated().SetWeight(0.1f).Register();

	#endregion

	#region Gems, runes, wands and rings

	/// <summary>
	/// Mana gems pass a dice expression third: Dice.d6.X(2), Dice.d8.X(3) and Dice.d10.X(5), so
	/// both the die and the multiplier rise by tier.
	/// </summary>
	public static readonly Item ManaGemRegular = new ManaGem(5001, "Item.ManaGemRegular", Dice.d6.X(2), "ManaGemRegular")
		.SetWeight(0.2f)
		.SetBaseGoldValue(60)
		.SetItemGenerationDistribution(0, 20, 100)
		.Register();

	public static readonly Item ManaGemGreat = new ManaGem(5002, "Item.ManaGemGreat", Dice.d8.X(3), "ManaGemGreat")
		.SetWeight(0.2f)
		.SetBaseGoldValue(150)
		.SetItemGenerationDistribution(10, 34, 80)
		.Register();

	public static readonly Item ManaGemEpic = new ManaGem(5003, "Item.ManaGemEpic", Dice.d10.X(5), "ManaGemEpic")
		.SetWeight(0.2f)
		.SetBaseGoldValue(400)
		.SetItemGenerationDistribution(22, int.MaxValue, 60)
		.Register();

	/// <summary>
	/// The field and its type share the name AncientRuneOfPower, which C# allows. Its distribution,
	/// (0, int.MaxValue, 10), matches the keys'.
	/// </summary>
	public static readonly Item AncientRuneOfPower = new AncientRuneOfPower(5101, "Item.AncientRuneOfPower", "AncientRuneOfPower")
		.SetWeight(0.5f)
		.SetBaseGoldValue(1000)
		.SetItemGenerationDistribution(0, int.MaxValue, 10)
		.Register();

	/// <summary>
	/// Its spell, DetectTrapsEnchantment, is also the 21st entry of learnableSpellIds. Index 20
	/// there gives a scroll with id 9021 and key Item.ScrollOfDetectTrapsEnchantment, since joining
	/// an enum to a string uses its member name, and a book with id 9121. The wand is a separate
	/// template at 6001.
	/// </summary>
	public static readonly Item DetectTrapsEnchantmentWand = new Wand(6001, "Item.DetectTrapsEnchantmentWand", SpellTemplate.Id.DetectTrapsEnchantment, "DetectTrapsEnchantmentWand")
		.SetWeight(1f)
		.SetBaseGoldValue(150)
		.SetItemGenerationDistribution(0, int.MaxValue, 100)
		.Register();

	/// <summary>
	/// Takes the modifier id from ItemModifierTemplate.ResurrectCharacter and fetches the template
	/// with GetById. Reading that class runs its static initialization first if needed; if that
	/// initialization reads ItemRepository fields, it would see the ones not yet assigned as null.
	/// </summary>
	public static readonly Item RingOfLife = new Ring(7001, "Item.RingOfLife", "RingOfLife")
		.WithModifier(ItemModifierTemplate.GetById(ItemModifierTemplate.ResurrectCharacter.modifierId))
		.SetWeight(0.1f)
		.SetBaseGoldValue(3000)
		.SetItemGenerationDistribution(10, int.MaxValue, 5)
		.Register();

	/// <summary>
	/// GoldCoins and Nothing are the only templates built without an id argument. Dice.d6 is passed
	/// here without X, unlike every other dice argument in the file.
	/// </summary>
	public static readonly Item GoldCoins = new Coins("Item.GoldCoins", "GoldCoins", Dice.d6)
		.SetItemGenerationDistribution(0, int.MaxValue, 100)
		.Register();

	#endregion

	#region Scrolls, spell books and tools

	/// <summary>
	/// A scroll and a spell book for each spell a player can learn (SpellRepository.learnableSpells).
	/// </summary>
	private static readonly SpellTemplate.Id[] learnableSpellIds = {
		SpellTemplate.Id.SummonBeast,
		SpellTemplate.Id.SummonLesserElementals,
		SpellTemplate.Id.RaiseLesserUndead,
		SpellTemplate.Id.RaiseVineWall,
		SpellTemplate.Id.NaturesTwister,
		SpellTemplate.Id.MagicMissiles,
		SpellTemplate.Id.LightningShock,
		SpellTemplate.Id.FireFlare,
		SpellTemplate.Id.WaterSplash,
		SpellTemplate.Id.FlamingBolt,
		SpellTemplate.Id.FireBall,
		SpellTemplate.Id.LightningBolt,
		SpellTemplate.Id.ChainLightning,
		SpellTemplate.Id.FallingBoulder,
		SpellTemplate.Id.FrostNova,
		SpellTemplate.Id.FrostBolt,
		SpellTemplate.Id.ShatteringBolt,
		SpellTemplate.Id.HolyBolt,
		SpellTemplate.Id.DimensionalShatter,
		SpellTemplate.Id.Teleportation,
		SpellTemplate.Id.DetectTrapsEnchantment,
		SpellTemplate.Id.Unlock,
		SpellTemplate.Id.Lock,
		SpellTemplate.Id.CreateFood,
		SpellTemplate.Id.PhantomPresence,
		SpellTemplate.Id.CreateDoor,
		SpellTemplate.Id.ClearPath,
		SpellTemplate.Id.WaterShield,
		SpellTemplate.Id.DivineAegis,
		SpellTemplate.Id.NatureRegeneration,
		SpellTemplate.Id.WindShield,
		SpellTemplate.Id.BarkSkin
	};

	/// <summary>Scroll of the i-th spell: id 9001 + i, key Item.ScrollOf + the spell's id.</summary>
	public static readonly Item[] Scrolls = learnableSpellIds.Select((spell, i) => new Scroll(9001 + i, "Item.ScrollOf" + spell, spell, "ScrollOf" + spell)
		.SetWeight(0.1f).SetBaseGoldValue(50).SetItemGenerationDistribution(0, int.MaxValue, 100).Register()).ToArray();

	/// <summary>Spell book of the i-th spell: id 9101 + i, key Item.SpellBookOf + the spell's id.</summary>
	public static readonly Item[] SpellBooks = learnableSpellIds.Select((spell, i) => new SpellBook(9101 + i, "Item.SpellBookOf" + spell, spell, "SpellBookOf" + spell)
		.SetWeight(2f).SetBaseGoldValue(500).SetItemGenerationDistribution(0, int.MaxValue, 100).Register()).ToArray();

	/// <summary>
	/// The field and its type share the name PickAxe; ids 1001 and 1002 sit below the potions'
	/// 2000s. The arrays just above end their Select with ToArray, so all 32 scrolls (9001 to 9032)
	/// and 32 books (9101 to 9132) are built and registered during initialization. With 100 or more
	/// spells in the list, the scroll ids would reach 9101 and collide with the first book id.
	/// </summary>
	public static readonly Item PickAxe = new PickAxe(1001, "Item.PickAxe", "PickAxe")
		.SetWeight(5f)
		.SetBaseGoldValue(100)
		.SetItemGenerationDistribution(0, int.MaxValue, 100)
		.Register();

	/// <summary>
	/// Unique artefact: the book of the ancient knowledge ability, offered at the arcane altar.
	/// </summary>
	public static readonly Item AncientSpellBookOfLearning = new AncientSpellBookOfLearning(1002, "Item.AncientSpellBookOfLearning", "AncientSpellBookOfLearning", 10, 0.1f)
		.SetActivable(ItemTalentsRepository.AncientKnowledge)
		.SetAsArtefact()
		.SetAncientAltar(new AncientAltarOfPower.AltarType[] { AncientAltarOfPower.AltarType.AncientAltarOfTheArcane })
		.SetWeight(2f)
		.SetBaseGoldValue(15000)
		.SetItemGenerationDistribution(0, int.MaxValue, 100, true)
		.Register();

	#endregion

}
