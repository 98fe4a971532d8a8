using System.Collections.Generic;

/// <summary>
/// Catalogue of the active talents granted by items, each built once as a shared static instance
/// with its tuning chained onto the constructor.
/// </summary>
public class ItemTalentsRepository
{
	/// <summary>
	/// Pull succeeds with a chance between 10% and 40%; the two effects play on the source and
	/// destination ends.
	/// </summary>
	public static readonly ActiveTalent SpearOfNudaPull = new SingleEntityPull(
			id: TalentRepository.TalentId.SPEAR_OF_NUDA_PULL,
			i18nKey: "SpearOfNudaPull",
			iconResource: "UI/Talents/Items/SpearOfNuda",
			talentLvl: 1
	).WithSpecifics(
			range: 1,
			5,
			0,
			BaseSpecialEffect.Id.SPEAR_OF_NUDA_TO,
			BaseSpecialEffect.Id.SPEAR_OF_NUDA_FROM,
			minSuccessChance: 0.1f,
			maxSuccessChance: 0.4f
	);

	/// <summary>
	/// Cooldowns are counted in turns, so this item can reset the holder's cooldowns once every 432
	/// turns.
	/// </summary>
	public static readonly ActiveTalent InfinitySwordReset = new ResetCooldowns(
			id: TalentRepository.TalentId.INFINITY_SWORD_COOLDOWN_RESET,
			i18nKey: "InfinitySwordReset",
			iconResource: "UI/Talents/Items/InfinitySword",
			talentLvl: 1,
			maxCooldownTurns: 432,
			BaseSpecialEffect.Id.INFINITY_SWORD_COOLDOWN_RESET
	);

	/// <summary>
	/// Lasts 3 turns on a 1728-turn cooldown, the longest shown here; tryDisguisingAsPlayerSpell is
	/// passed through to the talent.
	/// </summary>
	public static readonly ActiveTalent AncientStaffOfQtakUltimatePower = new IncreaseMaxSpellPowerInfluence(
			id: TalentRepository.TalentId.ANCIENT_STAFF_OF_QTAK_ULTIMATE_POWER,
			i18nKey: "AncientStaffOfQtak",
			iconResource: "UI/Talents/Items/AncientStaffOfQtak",
			talentLvl: 1,
			modifierId: ModifierId.AncientStaffOfQtakUltimatePower
	).WithSpecifics(
			duration: 3,
			maxCooldownTurns: 1728,
			specialEffect: BaseSpecialEffect.Id.ANCIENT_STAFF_OF_QTAK_ULTIMATE_POWER,
			tryDisguisingAsPlayerSpell: true
		);

	/// <summary>
	/// Starts at 2 and grows by a factor of 1.1 per step for 2 turns, with 10 free crafting slots;
	/// no id is passed here, unlike the other entries.
	/// </summary>
	public static readonly ActiveTalent EluasGift = new EluasGift(
			i18nKey: "HammerOfEluaTheSmithingGod",
			iconResource: "UI/Talents/Items/EluasGift",
			talentLvl: 1,
			modifierId: ModifierId.EluasGift
	).WithSpecifics(
			turns: 2,
			initialAmount: 2,
			amountIncrement: 1.1f,
			freeCraftingSlots: 10,
			maxCooldownTurns: 576,
			specialEffect: BaseSpecialEffect.Id.ELUAS_GIFT
	);

	/// <summary>
	/// One barricade lasting 1 turn, not scaled by level, cast as if the caster were 2.5 levels'
	/// worth; it needs a clear line of fire and an empty target tile at range 1 or more.
	/// </summary>
	public static readonly ActiveTalent SetUpBarricade = new CallGuard(
			id: TalentRepository.TalentId.EASTWOODS_RIFLE,
			i18nKey: "EastwoodsRifle",
			iconResource: "UI/Talents/Items/EastwoodsRifle",
			talentLvl: 1,
			maxCooldownTurns: 144,
			guardTemplate: NPCTemplate.Id.Barricade
	).WithSpecifics(
			maxGuards: 1,
			turns: 1,
			affectedByLevel: false,
			turnGuardsLastMin: 1,
			needsTargetFreeLineOfFire: true,
			canTeleportGuardsAroundTheTargetedTile: true,
			canTargetOccupiedTile: false,
			minRangeAllowed: 1
	).ModifyCastedLevels(casterLvl: 2.5f);

	/// <summary>
	/// Nine attacks in one use, only while the weapon matches the axe template; the effects on self
	/// and target are 0.3 seconds apart.
	/// </summary>
	public static readonly ActiveTalent ClawClawBite = new MultiAttack(
			id: TalentRepository.TalentId.TRIGERS_CLAW_CLAW_BITE,
			i18nKey: "TrigersAxe",
			iconResource: "UI/Talents/Items/TrigersAxe",
			talentLvl: 1
	).WithSpecifics(
			times: 1,
			attacksCount: 9,
			maxCooldownTurns: 720
	).ContditionToWeapon(Constants.TRIGERS_AXE_TEMPLATE_ID).WithFX(
			myatOnSelfFX: BaseSpecialEffect.Id.TRIGERS_AXE_ON_SELF,
			targetOnSelfFX: BaseSpecialEffect.Id.TRIGERS_AXE_ON_TARGET,
			delayBetweenFX: 0.3f
	);

	/// <summary>
	/// squareBaseDamageOn2Edged is 20 with a d4 die; the remaining positional values are passed
	/// straight to WithSpecifics.
	/// </summary>
	public static readonly ActiveTalent AngerOfTheWindfuryLord = new AngerOfTheWindfuryLord(
			id: TalentRepository.TalentId.ANGER_OF_THE_WINDFURY_LORD,
			i18nKey: "WindfuryTrident",
			iconResource: "UI/Talents/Items/WindfuryTrident",
			talentLvl: 1,
			maxCooldownTurns: 576
	).WithSpecifics(
			5,
			2,
			squareBaseDamageOn2Edged: 20,
			0.5f,
			Dice.d4
	);

	/// <summary>
	/// Nature damage from d10 dice plus d3 dice with the listed factors; the meteor effect plays
	/// after a 2.2 second delay.
	/// </summary>
	public static readonly ActiveTalent SummonMalRokMeteor = new DoAoeDamageOnLocation(
			id: TalentRepository.TalentId.SUMMON_MAL_ROK_METEOR,
			i18nKey: "MalRoksFury",
			iconResource: "UI/Talents/Items/MalRoksFury",
			talentLvl: 1,
			maxCooldownTurns: 864
	).WithSpecifics(
			5,
			1,
			15,
			new[] { Dice.d10 },
			3f,
			new[]{Dice.d3},
			0.5f,
			DamageType.Nature
	).WithFX(
			BaseSpecialEffect.Id.NONE,
			BaseSpecialEffect.Id.SUMMON_MAL_ROK_METEOR,
			0,
			2.2f
	)
	.WithActionAfterHit((Tile centralLocation, Entity actor) =>
	{
		SummonSpell.SummonAction(targetTileForSingleSummon: null, centralLocation, amountToSummon: 1, actor.level,
			new[] { EntityFaction.MalRok }, new List<NPCTemplate.Id>() { NPCTemplate.Id.MalRokDemon }, true, 0, false, 2, false);
	}, chanceFactor: 0.2f);
	
	/// <summary>
	/// Doubles the damage done to a marked target within 10 tiles and knocks the caster back 1; a
	/// zero cooldown leaves the unique running cost of 4032 as the limiter.
	/// </summary>
	public static readonly ActiveTalent MarkedForDeath =
		new ChangeDamageDoneToTarget(
				id: TalentRepository.TalentId.MARKED_FOR_DEATH,
				i18nKey: "MarkedForDeath",
				iconResource: "UI/Talents/Items/MarkedForDeath",
				talentLvl: 1,
				modifierId : ModifierId.MarkedForDeath
		).WithSpecifics(
				castRange: 10,
				damageMultiplier: 2.0f,
				selfKnockback : 1,
				maxCooldownTurns: 0,
				pastRunningCostUnique: 4032
		)
		.WithFX(BaseSpecialEffect.Id.MARKED_FOR_DEATH);

		/// <summary>
		/// Two 0.3 factors for 5 turns, limited by a 576 running cost rather than a cooldown.
		/// </summary>
		public static readonly ActiveTalent WalkersOfFortune = new WalkersOfFortune(
			id: TalentRepository.TalentId.WALKERS_OF_FORTUNE,
			i18nKey: "WalkersOfFortune",
			iconResource: "UI/Talents/Items/WalkersOfFortune",
			talentLvl: 1,
			modifierId: ModifierId.WalkersOfFortune,
			statusEffectId: StatusEffect.Id.WalkersOfFortune
		).SetSpecifics(
			0.3f,
			0.3f,
			maxCooldownTurns: 0,
			duration: 5,
			pastRunningCostUnique: 576,
			specialEffect: BaseSpecialEffect.Id.WALKERS_OF_FORTUNE
		);

		/// <summary>
		/// Built with its constructor defaults only; no WithSpecifics is applied.
		/// </summary>
		public static readonly ActiveTalent AncientKnowledge = 
		new AncientKnowledge(
				id: TalentRepository.TalentId.ABSORB_KNOWLEDGE,
				i18nKey: "AncientSpellBookOfLearning",
				iconResource: "UI/Talents/Items/AncientSpellBookOfLearning",
				talentLvl: 1,
				modifierId: ModifierId.AncientSpellBookOfLearning,
				statusEffectId: StatusEffect.Id.AncientSpellBookOfLearning
		);

		/// <summary>
		/// Positional values are 3, 3 and 864; the last matches the cooldown range used elsewhere
		/// in this file.
		/// </summary>
		public static readonly ActiveTalent BackscatteringHeaterShield = new ReflectDamageRecieved(
			id : TalentRepository.TalentId.BACKSCATTERING_HEATER_SHIELD,
			statusEffectId: StatusEffect.Id.BackscatteringHeaterShield,
			i18nKey: "BackscatteringHeaterShield",
			iconResource: "UI/Talents/Items/BackscatteringHeaterShield",
			talentLvl: 1,
			modifierId: ModifierId.BackscatteringHeaterShield
		).WithSpecifics(
			3,
			3,
			864,
			BaseSpecialEffect.Id.BACKSCATTERING_HEAT_SHIELD_ON_SELF,
			BaseSpecialEffect.Id.BACKSCATTERING_HEAT_SHIELD_ON_TARGET
		);

		/// <summary>
		/// Damage is half of strength plus one d3 rolled once per caster level, for example
		/// strength 10 at level 4 gives 5 + 4d3, between 9 and 17.
		/// </summary>
		public static readonly ActiveTalent SpinningDiamantineBuckler = new ThrowProjectileAndComeBack(
			id : TalentRepository.TalentId.SPINNING_DIAMANTINE_BUCKLER,
			i18nKey: "SpinningDiamantineBuckler",
			iconResource: "UI/Talents/Items/SpinningDiamantineBuckler",
			talentLvl: 1
		).WithSpecifics(
			144,
			4,
			1000,
			BaseSpecialEffect.Id.SPINNING_DIAMANTINE_BUCKLER_GO,
			BaseSpecialEffect.Id.SPINNING_DIAMANTINE_BUCKLER_COME,
			0.165f,
			DamageType.Physical,
			true,
			(Entity actor) => { var dice = Dice.d3.X(1);
			return actor.GetCurrentAttributes().strength  /2 + Dice.RollSeveral(dice , actor.level);},
			WeaponType.DamageType.SLASHING
		);

	/// <summary>
	/// Triggers below 30% health; every bonus is 1.5x for 20 turns, with a 576-turn cooldown.
	/// </summary>
	public static readonly ActiveTalent LastStand = new LastStand(
		id: TalentRepository.TalentId.LAST_STAND,
		i18nKey: "LastStand",
		iconResource: "UI/Talents/Items/LastStand",
		talentLvl: 1
	).WithSpecifics(
		lowHealthThreshold:0.3f,
		hitPointHealMultiplier:1.5f,
		manaHealMultiplier:1.5f,
		critToHitMultiplier:1.5f,
		armorMultiplier:1.5f,
		guardMultiplier:1.5f,
		castDurationTurns: 20,
		maxCooldownTurns: 576,
		specialEffectHeal: BaseSpecialEffect.Id.LAST_STAND_HEAL,
		specialEffectActivation: BaseSpecialEffect.Id.LAST_STAND_FX
	);
}
