using System.Collections.Generic;

/// <summary>
/// Catalogue of the active talents granted by items, each built once as a shared static instance
/// with its tuning chained onto the constructor.
/// </summary>
public class ItemTalentsRepository
{
	/// <summary>
	/// Waits 0.1 seconds, then pulls over 0.4 seconds; the two effects play on the source and
	/// destination ends.
	/// </summary>
	public static readonly ActiveTalent SpearOfNudaPull = new SingleEntityPull(
			talentId: TalentRepository.TalentId.SPEAR_OF_NUDA_PULL,
			i18nKey: "SpearOfNudaPull",
			iconResource: "UI/Talents/Items/SpearOfNuda",
			talentLvl: 1
	).WithSpecifics(
			cooldown: 1,
			5,
			0,
			BaseSpecialEffect.Id.SPEAR_OF_NUDA_TO,
			BaseSpecialEffect.Id.SPEAR_OF_NUDA_FROM,
			timeBeforePull: 0.1f,
			pullTime: 0.4f
	);

	/// <summary>
	/// Cooldowns are counted in turns, so this item can reset the holder's cooldowns once every 432
	/// turns.
	/// </summary>
	public static readonly ActiveTalent InfinitySwordReset = new ResetCooldowns(
			talentId: TalentRepository.TalentId.INFINITY_SWORD_COOLDOWN_RESET,
			i18nKey: "InfinitySwordReset",
			iconResource: "UI/Talents/Items/InfinitySword",
			talentLvl: 1,
			coolDown: 432,
			BaseSpecialEffect.Id.INFINITY_SWORD_COOLDOWN_RESET
	);

	/// <summary>
	/// Triples the spell power cap on a 1728-turn cooldown, the longest shown here; the effect is
	/// mirrored to the way the holder faces.
	/// </summary>
	public static readonly ActiveTalent AncientStaffOfQtakUltimatePower = new IncreaseMaxSpellPowerInfluence(
			talentId: TalentRepository.TalentId.ANCIENT_STAFF_OF_QTAK_ULTIMATE_POWER,
			i18nKey: "AncientStaffOfQtak",
			iconResource: "UI/Talents/Items/AncientStaffOfQtak",
			talentLvl: 1,
			modifierId: ModifierId.AncientStaffOfQtakUltimatePower
	).WithSpecifics(
			spMaxInfluenceMultiplier: 3,
			cooldown: 1728,
			fx: BaseSpecialEffect.Id.ANCIENT_STAFF_OF_QTAK_ULTIMATE_POWER,
			mirrorFXPosition: true
		);

	/// <summary>
	/// Doubles armour and resistances and scales coverage by 1.1 for 10 turns; no id is passed
	/// here, unlike the other entries.
	/// </summary>
	public static readonly ActiveTalent EluasGift = new EluasGift(
			i18nKey: "HammerOfEluaTheSmithingGod",
			iconResource: "UI/Talents/Items/EluasGift",
			talentLvl: 1,
			modifierId: ModifierId.EluasGift
	).WithSpecifics(
			armorMultModifier: 2,
			resistMultModifier: 2,
			armorCoverageMultModifier: 1.1f,
			ttl: 10,
			cooldown: 576,
			fx: BaseSpecialEffect.Id.ELUAS_GIFT
	);

	/// <summary>
	/// One barricade next to the targeted tile, called at 2.5 times the usual level; it needs a
	/// target, an empty target tile and a range of 1.
	/// </summary>
	public static readonly ActiveTalent SetUpBarricade = new CallGuard(
			talentId: TalentRepository.TalentId.EASTWOODS_RIFLE,
			i18nKey: "EastwoodsRifle",
			iconResource: "UI/Talents/Items/EastwoodsRifle",
			talentLvl: 1,
			cooldown: 144,
			template: NPCTemplate.Id.Barricade
	).WithSpecifics(
			minCalled: 1,
			maxCalled: 1,
			atMaxDistance: false,
			maxDistance: 1,
			needsTarget: true,
			targetTileNeedsToBeFree: true,
			targetsEntities: false,
			maxSummonDistance: 1
	).ModifyCastedLevels(castedLevelMod: 2.5f);

	/// <summary>
	/// Nine attacks in one use, only while the weapon matches the axe template; the attacks are 0.3
	/// seconds apart.
	/// </summary>
	public static readonly ActiveTalent ClawClawBite = new MultiAttack(
			talentId: TalentRepository.TalentId.TRIGERS_CLAW_CLAW_BITE,
			i18nKey: "TrigersAxe",
			iconResource: "UI/Talents/Items/TrigersAxe",
			talentLvl: 1
	).WithSpecifics(
			meleeDamageMod: 1,
			numAttacks: 9,
			cooldown: 720
	).ContditionToWeapon(Constants.TRIGERS_AXE_TEMPLATE_ID).WithFX(
			fxOnSelf: BaseSpecialEffect.Id.TRIGERS_AXE_ON_SELF,
			fxOnTarget: BaseSpecialEffect.Id.TRIGERS_AXE_ON_TARGET,
			timeBetweenAttacks: 0.3f
	);

	/// <summary>
	/// 20 lightnings plus 0.5 per level, each rolling a d4 per level; the remaining positional
	/// values are passed straight to WithSpecifics.
	/// </summary>
	public static readonly ActiveTalent AngerOfTheWindfuryLord = new AngerOfTheWindfuryLord(
			talentId: TalentRepository.TalentId.ANGER_OF_THE_WINDFURY_LORD,
			i18nKey: "WindfuryTrident",
			iconResource: "UI/Talents/Items/WindfuryTrident",
			talentLvl: 1,
			cooldown: 576
	).WithSpecifics(
			5,
			2,
			baseNumLightnings: 20,
			0.5f,
			Dice.d4
	);

	/// <summary>
	/// Nature damage from d10 dice plus d3 dice with the listed factors; the meteor effect plays
	/// after a 2.2 second delay.
	/// </summary>
	public static readonly ActiveTalent SummonMalRokMeteor = new DoAoeDamageOnLocation(
			talentId: TalentRepository.TalentId.SUMMON_MAL_ROK_METEOR,
			i18nKey: "MalRoksFury",
			iconResource: "UI/Talents/Items/MalRoksFury",
			talentLvl: 1,
			cooldown: 864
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
		SummonSpell.SummonAction(actor: null, centralLocation, numSummons: 1, actor.level,
			new[] { EntityFaction.MalRok }, new List<NPCTemplate.Id>() { NPCTemplate.Id.MalRokDemon }, true, 0, false, 2, false);
	}, timeToTriggerAction: 0.2f);
	
	/// <summary>
	/// Doubles the damage done to an adjacent marked target for 10 turns, using no energy, on a
	/// 4032-turn cooldown.
	/// </summary>
	public static readonly ActiveTalent MarkedForDeath =
		new ChangeDamageDoneToTarget(
				talentId: TalentRepository.TalentId.MARKED_FOR_DEATH,
				i18nKey: "MarkedForDeath",
				iconResource: "UI/Talents/Items/MarkedForDeath",
				talentLvl: 1,
				modifierId : ModifierId.MarkedForDeath
		).WithSpecifics(
				ttl: 10,
				damageMod: 2.0f,
				maxRange : 1,
				energyUse: 0,
				cooldown: 4032
		)
		.WithFX(BaseSpecialEffect.Id.MARKED_FOR_DEATH);

		/// <summary>
		/// Two 0.3 factors for 5 turns, using no energy, on a 576-turn cooldown.
		/// </summary>
		public static readonly ActiveTalent WalkersOfFortune = new WalkersOfFortune(
			talentId: TalentRepository.TalentId.WALKERS_OF_FORTUNE,
			i18nKey: "WalkersOfFortune",
			iconResource: "UI/Talents/Items/WalkersOfFortune",
			talentLvl: 1,
			modifierId: ModifierId.WalkersOfFortune,
			statusEffect: StatusEffect.Id.WalkersOfFortune
		).SetSpecifics(
			0.3f,
			0.3f,
			energyUsage: 0,
			ttl: 5,
			cooldown: 576,
			specialFX: BaseSpecialEffect.Id.WALKERS_OF_FORTUNE
		);

		/// <summary>
		/// Built with its constructor defaults only; no WithSpecifics is applied.
		/// </summary>
		public static readonly ActiveTalent AncientKnowledge = 
		new AncientKnowledge(
				talentId: TalentRepository.TalentId.ABSORB_KNOWLEDGE,
				i18nKey: "AncientSpellBookOfLearning",
				iconResource: "UI/Talents/Items/AncientSpellBookOfLearning",
				talentLvl: 1,
				modifierId: ModifierId.AncientSpellBookOfLearning,
				statusEffect: StatusEffect.Id.AncientSpellBookOfLearning
		);

		/// <summary>
		/// Positional values are 3, 3 and 864; the last matches the cooldown range used elsewhere
		/// in this file.
		/// </summary>
		public static readonly ActiveTalent BackscatteringHeaterShield = new ReflectDamageRecieved(
			talentId : TalentRepository.TalentId.BACKSCATTERING_HEATER_SHIELD,
			statusEffect: StatusEffect.Id.BackscatteringHeaterShield,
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
			talentId : TalentRepository.TalentId.SPINNING_DIAMANTINE_BUCKLER,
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
	/// Heals 30% of max hit points; every other bonus is 1.5x for 20 turns, with a 576-turn cooldown.
	/// </summary>
	public static readonly ActiveTalent LastStand = new LastStand(
		talentId: TalentRepository.TalentId.LAST_STAND,
		i18nKey: "LastStand",
		iconResource: "UI/Talents/Items/LastStand",
		talentLvl: 1
	).WithSpecifics(
		percentageHealed:0.3f,
		percentageBlockIncrease:1.5f,
		percentageBlockAmountIncrease:1.5f,
		percentageCoverageIncrease:1.5f,
		percentageArmorIncrease:1.5f,
		percentageResistanceIncrease:1.5f,
		ttl: 20,
		cooldown: 576,
		healFX: BaseSpecialEffect.Id.LAST_STAND_HEAL,
		fxOnSelf: BaseSpecialEffect.Id.LAST_STAND_FX
	);
}
