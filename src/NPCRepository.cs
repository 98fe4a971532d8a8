/*
 * Defines every NPC template in the game as a static readonly field. It also keeps static indexes
 * over whatever templates are passed to Register: a flat list, lists by EntityType, name lists by
 * EntityType and EntityTier, and a lookup by ccd.name. Register builds these indexes lazily, so
 * every getter depends on at least one earlier Register call. Each template is one constructor
 * call followed by a chain of With/Set calls that add spells, factions, drop chances, champion
 * options and damage factors. Attached lambdas run only when the game invokes them, and they reach
 * quests, level changes, story cards and achievements through GameManager.instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SmartLocalization;
using System;

/// <summary>
/// All members are static, so the class holds no per-instance state. The four index fields have no
/// initialisers, so they stay null until Register first runs. C# runs the template field
/// initialisers in the order they are written, from LockedUpDwarfSage down to ShadowLordSohge.
/// </summary>
public class NPCRepository {

	// Elements

	static List<NPCTemplate> entitiesAvailable;
	/// <summary>
	/// Maps each EntityType to the templates registered with it, in registration order. A key
	/// appears only after Register has seen a template of that type. Until then GetEntitiesByType
	/// throws for that type instead of returning an empty list.
	/// </summary>
	static Dictionary<EntityType, List<NPCTemplate>> entitiesAvailableByType;
	/// <summary>
	/// Two-level index of ccd.name strings: EntityType first, then EntityTier. It stores names
	/// rather than templates, so callers pair GetIdsByTierAndType with GetBaseEntityById to get
	/// templates back. Direct calls to RegisterIdByTypeAndTier can also add names that have no
	/// template in byId.
	/// </summary>
	static Dictionary<EntityType, Dictionary<EntityTier, List<string>>> entityIdsByTypeAndTier;
	/// <summary>
	/// Keyed by ccd.name, not by npcTemplateId, so lookups must use the creation name. The field
	/// name, the Id member and ccd.name are not always the same word. ArensalMerchant registers
	/// under "ArensalArensalMerchant", and BirdsSpawn, whose id is CrawSpawn, registers under
	/// "BirdsSpawn".
	/// </summary>
	static Dictionary<string, NPCTemplate> byId;

	/// <summary>
	/// Gets all of the entities available.
	/// </summary>
	/// <returns>The all entities available.</returns>
	public static List<NPCTemplate> GetAllEntitiesAvailable() {
		// Returns the internal list itself, not a copy, so adding to or removing from the result
		// changes the registry for every caller. Before the first Register call the field is still
		// null, and null is returned.
		return entitiesAvailable;
	}

	/// <summary>
	/// Register the specified entity.
	/// This must be the order of generation for all the ids, types and tiers in the game
	/// </summary>
	public static void Register(NPCTemplate baseEntity) {

		// Lazy creation lets Register run before anything else has touched the indexes. byId is
		// not tested here, but it is only ever assigned in this same block, so it becomes non-null
		// together with the other three. Later calls skip the block and keep appending to the same
		// collections.
		if (entitiesAvailable == null || entitiesAvailableByType == null|| entityIdsByTypeAndTier == null) {
			entitiesAvailable = new List<NPCTemplate>();
			entitiesAvailableByType = new Dictionary<EntityType, List<NPCTemplate>>();
			entityIdsByTypeAndTier = new Dictionary<EntityType, Dictionary<EntityTier, List<string>>>();
			byId = new Dictionary<string, NPCTemplate>();
		}

		entitiesAvailable.Add(baseEntity);
		// Dictionary.Add throws ArgumentException when a second template has the same ccd.name. By
		// then the line above has already appended the template to entitiesAvailable. The type
		// list and the type/tier index are left without it, because the throw stops Register
		// before they are updated.
		byId.Add(baseEntity.ccd.name, baseEntity);

		// Creates the per-type list on the first template of a type, so that GetEntitiesByType on
		// the next line cannot throw KeyNotFoundException. For a later template of the same type
		// the existing list is reused, and the new template goes after the earlier ones.
		if (!entitiesAvailableByType.ContainsKey(baseEntity.entityType)) {
			List<NPCTemplate> newList = new List<NPCTemplate>();
			entitiesAvailableByType.Add(baseEntity.entityType, newList);
		}

		GetEntitiesByType(baseEntity.entityType).Add(baseEntity);

		// Records the same ccd.name that serves as the byId key, which keeps names returned by
		// GetIdsByTierAndType resolvable through GetBaseEntityById. For example, a template with
		// EntityType.NPC and EntityTier.Spawn adds its name to the NPC → Spawn list after any
		// Spawn names registered before it.
		RegisterIdByTypeAndTier(baseEntity.entityType, baseEntity.entityTier, baseEntity.ccd.name);

		// Debug.isDebugBuild is true in the editor and in development builds, so the translation
		// checks run there and are skipped in release builds. A missing translation only logs an
		// error and never stops the registration that has already happened above.
		if (Debug.isDebugBuild) {
			CheckLookDescriptions(baseEntity);
		}
	}

	/// <summary>
	/// Checks two localisation keys per template, each built by joining a prefix constant with
	/// npcTemplateId. A null result from LanguageManager counts as missing. The two checks are
	/// independent, so a template can log zero, one or two errors.
	/// </summary>
	static void CheckLookDescriptions(NPCTemplate template) {
		// Key for the look description is NPC.I18N_DESCRIBE_NPC followed by npcTemplateId. The
		// logged message repeats the full key, so the entry that needs filling can be found
		// directly.
		if (LanguageManager.Instance.GetTextValue(NPC.I18N_DESCRIBE_NPC + template.npcTemplateId) == null) {
			Debug.LogError("No look description translation for '" + template.npcTemplateId + "'. Fill " + NPC.I18N_DESCRIBE_NPC + template.npcTemplateId);
		}

		// Same check for the display name, using Entity.I18N_ENTITY_NAME_PREFIX and the same
		// npcTemplateId suffix.
		if (LanguageManager.Instance.GetTextValue(Entity.I18N_ENTITY_NAME_PREFIX + template.npcTemplateId) == null) {
			Debug.LogError("No name translation for '" + template.npcTemplateId + "'. Fill " + Entity.I18N_ENTITY_NAME_PREFIX + template.npcTemplateId);
		}
	}

	/// <summary>
	/// Appends id under type and tier, creating the inner dictionary and list on first use. It
	/// needs entityIdsByTypeAndTier to exist, which only happens after Register has run once;
	/// calling it earlier throws NullReferenceException. Duplicates are not filtered: calling it
	/// twice with the same three arguments stores the id twice, and GetIdsByTierAndType then
	/// returns it twice.
	/// </summary>
	public static void RegisterIdByTypeAndTier(EntityType type, EntityTier tier, string id) {

		Dictionary<EntityTier, List<string>> tierToIdsDict;
		List<string> entityIds;

		if (!entityIdsByTypeAndTier.ContainsKey(type)) {
			tierToIdsDict = new Dictionary<EntityTier, List<string>>();
			entityIdsByTypeAndTier.Add(type, tierToIdsDict);
		}
		// Reads back through the indexer on both paths, whether the dictionary was just added or
		// already present, so the code below always works on the stored object.
		tierToIdsDict = entityIdsByTypeAndTier[type];

		if (!tierToIdsDict.ContainsKey(tier)) {
			entityIds = new List<string>();
			tierToIdsDict.Add(tier, entityIds);
		}
		// Same pattern one level down. After this line entityIds is the stored list, so the Add
		// below changes the index itself, not a temporary copy.
		entityIds = tierToIdsDict[tier];

		entityIds.Add(id);

	}

	/// <summary>
	/// Returns null for an unknown name instead of throwing. A null id makes ContainsKey throw
	/// ArgumentNullException. Calling this before any Register throws NullReferenceException,
	/// because byId is still null.
	/// </summary>
	public static NPCTemplate GetBaseEntityById(string id) {
		if (byId.ContainsKey(id)) {
			return byId[id];
		}
		return null;
	}

	/// <summary>
	/// Unlike GetBaseEntityById, the lookup is not guarded: a type that no registered template has
	/// throws KeyNotFoundException. The returned list is the live one that Register appends to.
	/// </summary>
	public static List<NPCTemplate> GetEntitiesByType(EntityType entityType) {
		return entitiesAvailableByType[entityType];
	}

	/// <summary>
	/// An unknown tier under a known type returns a fresh empty list that is not stored, so adding
	/// to it registers nothing. An unknown type still throws KeyNotFoundException from the first
	/// indexer. For a known pair, the stored list itself is returned.
	/// </summary>
	public static List<string> GetIdsByTierAndType(EntityType entityType, EntityTier entityTier) {
		if (!entityIdsByTypeAndTier[entityType].ContainsKey(entityTier)) {
			return new List<string>();
		}
		return entityIdsByTypeAndTier[entityType][entityTier];
	}

	static SpellTemplate[] NoSpells() {
		return new SpellTemplate[0];
	}

	/// <summary>
	/// Runs for both the appearance and the disappearance of MagicianMerchant, through its two
	/// template actions. It lowers the merchant's energy, plays the appear effect slightly above
	/// the merchant, holds the movement-animation state for the length the effect reports, then
	/// plays the disappear effect at the same point.
	/// </summary>
	static IEnumerator MagicianMerchantAppearDisappearFXCoroutine(Entity magicianMerchant) {
		// Lowers the merchant's energy by 2000 through ChangeEnergyBy before any effect is
		// created. This runs on every start of the coroutine, so arrival and departure each apply
		// it once.
		magicianMerchant.ChangeEnergyBy(-2000);
		// The id is read once, so the Starting and Finished calls below receive the same value.
		int uniqueId = magicianMerchant.GetUniqueId();
		// Position is the transform position raised by 0.3 on y; a merchant at (4, 7, 0) gets
		// effects at (4, 7.3, 0). Both effects use this captured vector, so they play at the same
		// spot even if the transform moves during the wait.
		Vector3 position = magicianMerchant.transform.position + new Vector3(0f, 0.3f, 0f);
		// CreateFXAt returns a duration in seconds, and that value becomes the wait length below.
		// The pause therefore tracks the appear effect's own length rather than a fixed number.
		float duration = GameManager.instance.fxManager.CreateFXAt(BaseSpecialEffect.Id.FAR_TELEPORT_APPEAR, position);
		// Marks the start of a movement animation for this id. MovementAnimationFinished after the
		// wait is its counterpart, so the two calls must stay paired around the yield.
		GameManager.instance.StartingMovementAnimation(uniqueId);
		// WaitForSeconds suspends only this coroutine; the rest of the game keeps updating while
		// the returned duration passes.
		yield return new WaitForSeconds(duration);
		GameManager.instance.MovementAnimationFinished(uniqueId);
		// The disappear effect is created only after the animation is reported finished. It takes
		// an extra true argument that the appear call above does not pass.
		GameManager.instance.fxManager.CreateFXAt(BaseSpecialEffect.Id.FAR_TELEPORT_DISAPPEAR, position, true);
	}

	/// <summary>
	/// Rare NPC with a unique name that also adds the Enemy and Player factions. Its spells
	/// NatureRegeneration and NaturesTwister are each paired with 2 by array position. Its
	/// first-view action drives a one-time story decision: the popup opens only while the saved
	/// lockedDwarfChoice is still None.
	/// </summary>
	public static readonly NPCTemplate LockedUpDwarfSage = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.LockedUpDwarfSage,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Rare,
		spriteSheetId: "Dwarfs",
		spriteId: "LockedUpDwarfSage",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(-1, -1),
		characterCreationData: new CharacterCreationData("LockedUpDwarfSage", EntityClass.RareCaster, Race.Human),
		equipmentSetup: EquipmentSetup.LockedUpDwarfSage
	).WithSpecificFactionsInAdditionToObjects(new EntityFaction[]{EntityFaction.Enemy, EntityFaction.Player})
		.WithSpells(new SpellTemplate[]{
			SpellRepository.NatureRegeneration,
			SpellRepository.NaturesTwister
		}, new int[]{
			2,
			2
		 }).WithTalkPhrases(new string[]{
			"npc.talk.LockedUpDwarfSage.1",
			"npc.talk.LockedUpDwarfSage.2",
			"npc.talk.LockedUpDwarfSage.3",
			"npc.talk.LockedUpDwarfSage.4"
		 }).WithOnPlayerFirstViewAction( (Entity npc) => {
		 	// Offers the decision only while no choice has been stored. ShadowConstruct's destroy
		 	// action sets lockedDwarfChoice to RemovePowerField, after which seeing this NPC no
		 	// longer opens the popup.
		 	if(GameManager.instance.currentGameInfo.lockedDwarfChoice == StoryManager.LOCKED_DWARF_CHOICE.None) {
				// The four popup texts are fetched from LanguageManager with StoryManager keys at
				// the moment the NPC is first seen, so they use whatever language is active then.
				UIDecisionPopup decisionPopup = GameManager.instance.uiHandler.uiDecisionPopup;
				string decisionLabel = LanguageManager.Instance.GetTextValue(StoryManager.I18N_LOCKED_DWARF_DECISION_TITLE);
				string decisionDescription = LanguageManager.Instance.GetTextValue(StoryManager.I18N_LOCKED_DWARF_DECISION_DESCRIPTIION);
				string choice1Label = LanguageManager.Instance.GetTextValue(StoryManager.I18N_LOCKED_DWARF_DECISION_CHOICE_1);
				string choice2Label = LanguageManager.Instance.GetTextValue(StoryManager.I18N_LOCKED_DWARF_DECISION_CHOICE_2);
				// The first button calls LockedDwarfGivesYouPower and the second calls
				// LockedDwarfRemovesShadowPower. Both receive the npc argument of the first-view
				// action, which the inner lambdas capture.
				decisionPopup.SetUp(decisionLabel, decisionDescription, choice1Label, () => {
					GameManager.instance.storyManager.LockedDwarfGivesYouPower(npc);
				} , choice2Label, () => {
					GameManager.instance.storyManager.LockedDwarfRemovesShadowPower(npc);
				});
			}
		}).SetHasUniqueName();
	/// <summary>
	/// Spawn-tier goo with three talents and drop pair (0.1, 0.4). EquipmentSetup.GreenGoo is also
	/// the base setup of FungalSpore, InsectoidEgg and every Object-tier template below, so
	/// changing it changes all of them.
	/// </summary>
	public static readonly NPCTemplate GreenGoo = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.GreenGoo,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Spawn,
		spriteSheetId: "Goo",
		spriteId: "GreenGoo",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(-1, -1),
		characterCreationData: new CharacterCreationData("GreenGoo", EntityClass.Goo, Race.Mutation),
		equipmentSetup: EquipmentSetup.GreenGoo,
		talentIds: new Talent[]{
			TalentRepository.GreenGooArmor,
			TalentRepository.GooEnergy,
			TalentRepository.GooAcid
		}).WithSpecificItemDropChance(0.1f, 0.4f);

	/// <summary>
	/// Spawn template with its own body type. It combines GreenGoo gear with NaturalArmor3 and
	/// swaps GooAcid for FungalWarriorGrowth. It sets drop pair (0, 0) and SetSpecificXP(0).
	/// </summary>
	public static readonly NPCTemplate FungalSpore = new NPCTemplateWithSpecificBody(
		npcTemplateId : NPCTemplate.Id.FungalSpore,
		entityType : EntityType.NPC,
		entityTier : EntityTier.Spawn,
		spriteSheetId : "Fungal",
		spriteId : "FungalSpore",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(-1, -1),
		characterCreationData : new CharacterCreationData("FungalSpore", EntityClass.Spawn, Race.Mutation),
		equipmentSetup : EquipmentSetup.GreenGoo.AndEquip(ItemRepository.NaturalArmor3),
		talentIds : new Talent[] {
			TalentRepository.GreenGooArmor,
			TalentRepository.GooEnergy,
			TalentRepository.FungalWarriorGrowth
		}).WithSpecificItemDropChance(0f, 0f).SetSpecificXP(0);

	/// <summary>
	/// Shares FungalWarrior's sprite, class, base setup plus MediumArmor1, empty talent list and
	/// champion options. It differs in depth Range(-1, -1), an explicit (0, 0) drop pair and its
	/// own ccd.name "GrownFungalWarrior". Because byId is keyed by that name, it resolves
	/// separately from FungalWarrior.
	/// </summary>
	public static readonly NPCTemplate GrownFungalWarrior = new NPCTemplate(
		npcTemplateId : NPCTemplate.Id.GrownFungalWarrior,
		entityType : EntityType.NPC,
		entityTier : EntityTier.Uncommon,
		spriteSheetId : "Fungal",
		spriteId : "FungalWarrior",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(-1, -1),
        characterCreationData : new CharacterCreationData("GrownFungalWarrior", EntityClass.CommonMelee, Race.Mutation),
		equipmentSetup : EquipmentSetup.FungalWarrior.AndEquip(ItemRepository.MediumArmor1),
		talentIds : new Talent[] { }
	).SetChampionBaseConfiguration(NPCTemplate.FIGHTER_BASE_CHAMPION_OPTIONS).WithSpecificItemDropChance(0f, 0f).SetChampionPosibleTalentsConfiguration(NPCTemplate.FIGHTER_CHAMPION_TALENT_OPTIONS);

	/// <summary>
	/// Rare egg that keeps the GreenGoo armor and energy talents, adds insectoidEggHatching and
	/// NaturalArmor5, and drops nothing. Its extra factions, Insectoid and ObjectInsectoid, are the
	/// same pair the insectoid worker, warrior, royal guard and queen use.
	/// </summary>
	public static readonly NPCTemplate InsectoidEgg = new NPCTemplateWithSpecificBody(
		npcTemplateId: NPCTemplate.Id.InsectoidEgg,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Rare,
		spriteSheetId: "Insects",
		spriteId: "InsectoidEgg",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(-1, -1),
		characterCreationData: new CharacterCreationData("InsectoidEgg", EntityClass.Spawn, Race.Insectoid),
		equipmentSetup: EquipmentSetup.GreenGoo.AndEquip(ItemRepository.NaturalArmor5),
		talentIds: new Talent[]{
			TalentRepository.GreenGooArmor,
			TalentRepository.GooEnergy,
			TalentRepository.insectoidEggHatching
		}).WithSpecificItemDropChance(0f, 0f).WithSpecificFactionsInAdditionToObjects( new EntityFaction[]{EntityFaction.Insectoid, EntityFaction.ObjectInsectoid} );

	/// <summary>
	/// Object-tier barrel built from GreenGoo gear. Its talent list runs BarrilDestroy, GooEnergy,
	/// OtwokPoisonImmunity, FireVulnerability. ExplodingBarrel and RatFilledBarrel insert one extra
	/// talent after GooEnergy and share the sprite "Barrel", so the three look alike and differ in
	/// talents, drop pair and ccd.name.
	/// </summary>
	public static readonly NPCTemplate Barrel = new NPCTemplateWithSpecificBody(
		npcTemplateId: NPCTemplate.Id.Barrel,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Object,
		spriteSheetId: "Special",
		spriteId: "Barrel",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(-1, -1),
		characterCreationData: new CharacterCreationData("Barrel", EntityClass.Object, Race.Object),
		equipmentSetup: EquipmentSetup.GreenGoo,
		talentIds: new Talent[]{
			TalentRepository.BarrilDestroy,
			TalentRepository.GooEnergy,
			TalentRepository.OtwokPoisonImmunity,
			TalentRepository.FireVulnerability
		}).WithSpecificItemDropChance(0.3f,0.4f).WithSpecificFactionsInAdditionToObjects( new EntityFaction[]{EntityFaction.ObjectFriendlyNPCs, EntityFaction.Object, EntityFaction.ObjectInsectoid} );

	/// <summary>
	/// Crate counterpart of Barrel: WoodenCrateDestroy replaces BarrilDestroy and the drop pair is
	/// (0.45, 0.55). ExplodingWoodenCrate and RatFilledWoodenCrate reuse its sprite and talent
	/// layout.
	/// </summary>
	public static readonly NPCTemplate WoodenCrate = new NPCTemplateWithSpecificBody(
		npcTemplateId: NPCTemplate.Id.WoodenCrate,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Object,
		spriteSheetId: "Special",
		spriteId: "WoodenCrate",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(-1, -1),
		characterCreationData: new CharacterCreationData("WoodenCrate", EntityClass.Object, Race.Object),
		equipmentSetup: EquipmentSetup.GreenGoo,
		talentIds: new Talent[]{
			TalentRepository.WoodenCrateDestroy,
			TalentRepository.GooEnergy,
			TalentRepository.OtwokPoisonImmunity,
			TalentRepository.FireVulnerability
		}).WithSpecificItemDropChance(0.45f,0.55f).WithSpecificFactionsInAdditionToObjects( new EntityFaction[]{EntityFaction.ObjectFriendlyNPCs, EntityFaction.Object, EntityFaction.ObjectInsectoid} );

	/// <summary>
	/// Barrel with CrateExplode inserted after GooEnergy and drop pair (0, 0). ExplodingWoodenCrate
	/// uses the same CrateExplode talent, so a change to that talent affects both containers.
	/// </summary>
	public static readonly NPCTemplate ExplodingBarrel = new NPCTemplateWithSpecificBody(
		npcTemplateId: NPCTemplate.Id.ExplodingBarrel,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Object,
		spriteSheetId: "Special",
		spriteId: "Barrel",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(-1, -1),
		characterCreationData: new CharacterCreationData("ExplodingBarrel", EntityClass.Object, Race.Object),
		equipmentSetup: EquipmentSetup.GreenGoo,
		talentIds: new Talent[]{
			TalentRepository.BarrilDestroy,
			TalentRepository.GooEnergy,
			TalentRepository.CrateExplode,
			TalentRepository.OtwokPoisonImmunity,
			TalentRepository.FireVulnerability
		}).WithSpecificItemDropChance(0,0).WithSpecificFactionsInAdditionToObjects( new EntityFaction[]{EntityFaction.ObjectFriendlyNPCs, EntityFaction.Object, EntityFaction.ObjectInsectoid} );

	/// <summary>
	/// Crate with the same CrateExplode talent and (0, 0) drop pair as ExplodingBarrel.
	/// </summary>
	public static readonly NPCTemplate ExplodingWoodenCrate = new NPCTemplateWithSpecificBody(
		npcTemplateId: NPCTemplate.Id.ExplodingWoodenCrate,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Object,
		spriteSheetId: "Special",
		spriteId: "WoodenCrate",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(-1, -1),
		characterCreationData: new CharacterCreationData("ExplodingWoodenCrate", EntityClass.Object, Race.Object),
		equipmentSetup: EquipmentSetup.GreenGoo,
		talentIds: new Talent[]{
			TalentRepository.WoodenCrateDestroy,
			TalentRepository.GooEnergy,
			TalentRepository.CrateExplode,
			TalentRepository.OtwokPoisonImmunity,
			TalentRepository.FireVulnerability
		}).WithSpecificItemDropChance(0,0).WithSpecificFactionsInAdditionToObjects( new EntityFaction[]{EntityFaction.ObjectFriendlyNPCs, EntityFaction.Object, EntityFaction.ObjectInsectoid} );

	/// <summary>
	/// Barrel with FilledWithRats inserted after GooEnergy. Its drop pair (0.2, 0.3) is lower in
	/// both values than plain Barrel's (0.3, 0.4).
	/// </summary>
	public static readonly NPCTemplate RatFilledBarrel = new NPCTemplateWithSpecificBody(
		npcTemplateId: NPCTemplate.Id.RatFilledBarrel,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Object,
		spriteSheetId: "Special",
		spriteId: "Barrel",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(-1, -1),
		characterCreationData: new CharacterCreationData("RatFilledBarrel", EntityClass.Object, Race.Object),
		equipmentSetup: EquipmentSetup.GreenGoo,
		talentIds: new Talent[]{
			TalentRepository.BarrilDestroy,
			TalentRepository.GooEnergy,
			TalentRepository.FilledWithRats,
			TalentRepository.OtwokPoisonImmunity,
			TalentRepository.FireVulnerability
		}).WithSpecificItemDropChance(0.2f,0.3f).WithSpecificFactionsInAdditionToObjects( new EntityFaction[]{EntityFaction.ObjectFriendlyNPCs, EntityFaction.Object, EntityFaction.ObjectInsectoid} );

	/// <summary>
	/// Crate with FilledWithRats. It keeps plain WoodenCrate's (0.45, 0.55) drop pair, unlike the
	/// barrel version, which lowers it.
	/// </summary>
	public static readonly NPCTemplate RatFilledWoodenCrate = new NPCTemplateWithSpecificBody(
		npcTemplateId: NPCTemplate.Id.RatFilledWoodenCrate,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Object,
		spriteSheetId: "Special",
		spriteId: "WoodenCrate",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(-1, -1),
		characterCreationData: new CharacterCreationData("RatFilledWoodenCrate", EntityClass.Object, Race.Object),
		equipmentSetup: EquipmentSetup.GreenGoo,
		talentIds: new Talent[]{
			TalentRepository.WoodenCrateDestroy,
			TalentRepository.GooEnergy,
			TalentRepository.FilledWithRats,
			TalentRepository.OtwokPoisonImmunity,
			TalentRepository.FireVulnerability
		}).WithSpecificItemDropChance(0.45f,0.55f).WithSpecificFactionsInAdditionToObjects( new EntityFaction[]{EntityFaction.ObjectFriendlyNPCs, EntityFaction.Object, EntityFaction.ObjectInsectoid} );

	/// <summary>
	/// Object wall with EntityClass.VineWall, a ranged pass-through rate of 0.5, the SUMMON_VINE
	/// summon effect and no drops. Its damage factors are blade 1, pierce 1, bludgeon 0.7 and magic
	/// 1.3. SummonedVineWall repeats every one of these values, so balance changes need to be made
	/// in both places.
	/// </summary>
	public static readonly NPCTemplate VineWall = new NPCTemplateWithSpecificBody(
		npcTemplateId: NPCTemplate.Id.VineWall,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Object,
		spriteSheetId: "Special",
		spriteId: "VineWall",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(-1, -1),
		characterCreationData: new CharacterCreationData("VineWall", EntityClass.VineWall, Race.Object),
		equipmentSetup: EquipmentSetup.GreenGoo,
		talentIds: new Talent[]{
			TalentRepository.GooEnergy,
			TalentRepository.OtwokPoisonImmunity,
			TalentRepository.FireVulnerability
		}
	).WithSpecificRangedPassThroughRate(0.5f).SetSpecificSummonFX(BaseSpecialEffect.Id.SUMMON_VINE).WithSpecificItemDropChance(0f,0f).WithSpecificFactionsInAdditionToObjects( new EntityFaction[]{EntityFaction.ObjectFriendlyNPCs, EntityFaction.Object, EntityFaction.ObjectInsectoid} ).SetDamageModifierByIncomingDamageType(
		bladeResist: 1f,
		pierceResist: 1f,
		bludgeonResist: 0.7f,
		magicResist: 1.3f
	);

	/// <summary>
	/// Differs from VineWall only in npcTemplateId, ccd.name and EntityClass.SummonedVineWall.
	/// Sprite, talents, pass-through rate, summon effect, factions and damage factors are
	/// identical.
	/// </summary>
	public static readonly NPCTemplate SummonedVineWall = new NPCTemplateWithSpecificBody(
		npcTemplateId: NPCTemplate.Id.SummonedVineWall,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Object,
		spriteSheetId: "Special",
		spriteId: "VineWall",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(-1, -1),
		characterCreationData: new CharacterCreationData("SummonedVineWall", EntityClass.SummonedVineWall, Race.Object),
		equipmentSetup: EquipmentSetup.GreenGoo,
		talentIds: new Talent[]{
			TalentRepository.GooEnergy,
			TalentRepository.OtwokPoisonImmunity,
			TalentRepository.FireVulnerability
		}
	).WithSpecificRangedPassThroughRate(0.5f).SetSpecificSummonFX(BaseSpecialEffect.Id.SUMMON_VINE).WithSpecificItemDropChance(0f,0f).WithSpecificFactionsInAdditionToObjects( new EntityFaction[]{EntityFaction.ObjectFriendlyNPCs, EntityFaction.Object, EntityFaction.ObjectInsectoid} ).SetDamageModifierByIncomingDamageType(
		bladeResist: 1f,
		pierceResist: 1f,
		bludgeonResist: 0.7f,
		magicResist: 1.3f
	);

	/// <summary>
	/// Shares the 0.5 pass-through rate and the three object factions with the vine walls. It sets
	/// no summon effect and no damage factors, and drops with (0.1, 0.2).
	/// </summary>
	public static readonly NPCTemplate Barricade = new NPCTemplateWithSpecificBody(
		npcTemplateId: NPCTemplate.Id.Barricade,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Object,
		spriteSheetId: "Special",
		spriteId: "Barricade",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(-1, -1),
		characterCreationData: new CharacterCreationData("Barricade", EntityClass.Barricade, Race.Object),
		equipmentSetup: EquipmentSetup.GreenGoo,
		talentIds: new Talent[]{
			TalentRepository.GooEnergy,
			TalentRepository.OtwokPoisonImmunity,
			TalentRepository.FireVulnerability
		}
	).WithSpecificRangedPassThroughRate(0.5f).WithSpecificItemDropChance(0.1f,0.2f).WithSpecificFactionsInAdditionToObjects( new EntityFaction[]{EntityFaction.ObjectFriendlyNPCs, EntityFaction.Object, EntityFaction.ObjectInsectoid} );

	/// <summary>
	/// First of four pylons that differ only in id, sprite, ccd.name and two talents: a Destroyed
	/// talent first and the pylon's own talent fourth. All four multiply base HP by 3.5 and drop
	/// with (1, 1). They omit ObjectInsectoid from the object factions and use damage factors blade
	/// 1, pierce 1.3, bludgeon 0.7 and magic 1.
	/// </summary>
	public static readonly NPCTemplate PylonOfResistance = new NPCTemplateWithSpecificBody(
		npcTemplateId: NPCTemplate.Id.PylonOfResistance,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Object,
		spriteSheetId: "Special",
		spriteId: "PylonOfResistance",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(-1, -1),
		characterCreationData: new CharacterCreationData("PylonOfResistance", EntityClass.Object, Race.Pylon),
		equipmentSetup: EquipmentSetup.GreenGoo,
		talentIds: new Talent[]{
			TalentRepository.PylonOfResistanceDestroyed,
			TalentRepository.GooEnergy,
			TalentRepository.OtwokPoisonImmunity,
			TalentRepository.PylonOfResistanceEnergizer,
			TalentRepository.NoRegeneration
		}
	).WithBaseHPMultiplier(3.5f).WithSpecificItemDropChance(1,1).WithSpecificFactionsInAdditionToObjects( new EntityFaction[]{EntityFaction.ObjectFriendlyNPCs, EntityFaction.Object} ).SetDamageModifierByIncomingDamageType(
		bladeResist: 1f,
		pierceResist: 1.3f,
		bludgeonResist: 0.7f,
		magicResist: 1f
	);

	/// <summary>
	/// Health pylon. Apart from its id, sprite and name, only PylonOfHealthRegenerationDestroyed
	/// and PylonOfHealthRegeneration differ from PylonOfResistance.
	/// </summary>
	public static readonly NPCTemplate PylonOfHealthRegeneration = new NPCTemplateWithSpecificBody(
		npcTemplateId: NPCTemplate.Id.PylonOfHealthRegeneration,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Object,
		spriteSheetId: "Special",
		spriteId: "PylonOfHealthRegeneration",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(-1, -1),
		characterCreationData: new CharacterCreationData("PylonOfHealthRegeneration", EntityClass.Object, Race.Pylon),
		equipmentSetup: EquipmentSetup.GreenGoo,
		talentIds: new Talent[]{
			TalentRepository.PylonOfHealthRegenerationDestroyed,
			TalentRepository.GooEnergy,
			TalentRepository.OtwokPoisonImmunity,
			TalentRepository.PylonOfHealthRegeneration,
			TalentRepository.NoRegeneration
		}
	).WithBaseHPMultiplier(3.5f).WithSpecificItemDropChance(1,1).WithSpecificFactionsInAdditionToObjects( new EntityFaction[]{EntityFaction.ObjectFriendlyNPCs, EntityFaction.Object} ).SetDamageModifierByIncomingDamageType(
		bladeResist: 1f,
		pierceResist: 1.3f,
		bludgeonResist: 0.7f,
		magicResist: 1f
	);

	/// <summary>
	/// Mana pylon, with PylonOfManaRegenerationDestroyed and PylonOfManaRegeneration as its own
	/// talents. Every other setting is shared with the other three pylons.
	/// </summary>
	public static readonly NPCTemplate PylonOfManaRegeneration = new NPCTemplateWithSpecificBody(
		npcTemplateId: NPCTemplate.Id.PylonOfManaRegeneration,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Object,
		spriteSheetId: "Special",
		spriteId: "PylonOfManaRegeneration",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(-1, -1),
		characterCreationData: new CharacterCreationData("PylonOfManaRegeneration", EntityClass.Object, Race.Pylon),
		equipmentSetup: EquipmentSetup.GreenGoo,
		talentIds: new Talent[]{
			TalentRepository.PylonOfManaRegenerationDestroyed,
			TalentRepository.GooEnergy,
			TalentRepository.OtwokPoisonImmunity,
			TalentRepository.PylonOfManaRegeneration,
			TalentRepository.NoRegeneration
		}
	).WithBaseHPMultiplier(3.5f).WithSpecificItemDropChance(1,1).WithSpecificFactionsInAdditionToObjects( new EntityFaction[]{EntityFaction.ObjectFriendlyNPCs, EntityFaction.Object} ).SetDamageModifierByIncomingDamageType(
		bladeResist: 1f,
		pierceResist: 1.3f,
		bludgeonResist: 0.7f,
		magicResist: 1f
	);


	/// <summary>
	/// Beaming pylon, the fourth of the set. Again only the two pylon-specific talents, sprite and
	/// names change.
	/// </summary>
	public static readonly NPCTemplate PylonOfBeaming = new NPCTemplateWithSpecificBody(
		npcTemplateId: NPCTemplate.Id.PylonOfBeaming,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Object,
		spriteSheetId: "Special",
		spriteId: "PylonOfBeaming",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(-1, -1),
		characterCreationData: new CharacterCreationData("PylonOfBeaming", EntityClass.Object, Race.Pylon),
		equipmentSetup: EquipmentSetup.GreenGoo,
		talentIds: new Talent[]{
			TalentRepository.PylonOfBeamingDestroyed,
			TalentRepository.GooEnergy,
			TalentRepository.OtwokPoisonImmunity,
			TalentRepository.PylonOfBeaming,
			TalentRepository.NoRegeneration
		}
	).WithBaseHPMultiplier(3.5f).WithSpecificItemDropChance(1,1).WithSpecificFactionsInAdditionToObjects( new EntityFaction[]{EntityFaction.ObjectFriendlyNPCs, EntityFaction.Object} ).SetDamageModifierByIncomingDamageType(
		bladeResist: 1f,
		pierceResist: 1.3f,
		bludgeonResist: 0.7f,
		magicResist: 1f
	);

	/// <summary>
	/// Spawn with EquipmentSetup.Nothing plus NaturalArmor3 and a single talent. It gets a
	/// dedicated ShadowMassAI strategy, created once when this field is initialised, and
	/// SUMMON_UNDEAD as its summon effect.
	/// </summary>
	public static readonly NPCTemplate ShadowMass = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.ShadowMass,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Spawn,
		spriteSheetId: "Shadows",
		spriteId: "ShadowMass",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(-1, -1),
		characterCreationData: new CharacterCreationData("ShadowMass", EntityClass.ShadowMass, Race.Shadow),
		equipmentSetup: EquipmentSetup.Nothing.AndEquip(ItemRepository.NaturalArmor3),
		talentIds: new Talent[]{
			TalentRepository.ShadowMassHealingSacrifice
		}
	).WithSpecificItemDropChance(0f,0f).WithSpecificAIStrategy(new ShadowMassAI()).SetSpecificSummonFX(BaseSpecialEffect.Id.SUMMON_UNDEAD);

	/// <summary>
	/// Rare demon with ShadowsteelFullPlate added to its base setup, three melee talents and
	/// fighter champion options. It uses depth Range(-1, -1), like LockedUpDwarfSage, the goos and
	/// the objects above.
	/// </summary>
	public static readonly NPCTemplate MalRokDemon = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.MalRokDemon,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Rare,
		spriteSheetId: "Demons",
		spriteId: "MalRokDemon",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(-1, -1),
		characterCreationData: new CharacterCreationData("MalRokDemon", EntityClass.RareMelee, Race.Demon),
		equipmentSetup: EquipmentSetup.MalRokDemon.AndEquip(ItemRepository.ShadowsteelFullPlate),
		talentIds: new Talent[]{
			TalentRepository.NPCChargedHitII,
			TalentRepository.WarriorsVengeance,
			TalentRepository.GreatConstitutionIII
		}
	).SetChampionBaseConfiguration(NPCTemplate.FIGHTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.FIGHTER_CHAMPION_TALENT_OPTIONS);

	/// <summary>
	/// Shares RedWorm's sprite "RedWorm", setup, class, OnHitRedWormDivision talent and (0.1, 0.25)
	/// drop pair. It differs in depth Range(-1, -1), SetSpecificXP(0) and having no champion talent
	/// configuration. Both worms call SetCanNotSpawnWhenEventfull.
	/// </summary>
	public static readonly NPCTemplate RedWormSpawn = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.RedWormSpawn,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Spawn,
		spriteSheetId: "Worms",
		spriteId: "RedWorm",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(-1, -1),
		characterCreationData: new CharacterCreationData("RedWormSpawn", EntityClass.CommonMelee, Race.Mutation),
		equipmentSetup:  EquipmentSetup.RedWorm,
		talentIds:  new Talent[]{
			TalentRepository.OnHitRedWormDivision
		}
	).WithSpecificItemDropChance(0.1f, 0.25f).SetChampionBaseConfiguration(NPCTemplate.FIGHTER_BASE_CHAMPION_OPTIONS).SetCanNotSpawnWhenEventfull().SetSpecificXP(0);

	/// <summary>
	/// First template in the file with a depth range other than (-1, -1), namely Range(0, 3). It is
	/// a Common animal with no talents and no drops, and it uses the weapon-less fighter champion
	/// talents like most animals here.
	/// </summary>
	public static readonly NPCTemplate Wolf = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.Wolf,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Common,
		spriteSheetId: "Animals",
		spriteId: "Wolf",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(0, 3),
		characterCreationData: new CharacterCreationData("Wolf", EntityClass.Mundane, Race.Animal),
		equipmentSetup: EquipmentSetup.Wolf.AndEquip(ItemRepository.NaturalArmor2)
	).WithSpecificItemDropChance(0f, 0f).SetChampionBaseConfiguration(NPCTemplate.FIGHTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.NONE_WEAPON_BASED_FIGHTER_CHAMPION_TALENT_OPTIONS);

	/// <summary>
	/// Passes five values to DungeonDepthNPCAppearance.Range instead of two; GnomeThief, Bat and
	/// BirdsSpawn also pass longer lists. Its champion talents come from
	/// FLIGHT_CHAMPION_TALENT_OPTIONS, as do those of Bat, Harpy and BirdsSpawn.
	/// </summary>
	public static readonly NPCTemplate Craws = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.Craws,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Spawn,
		spriteSheetId: "Animals",
		spriteId: "BirdsSpawn",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(0, 2, 4, 6, 8),
		characterCreationData: new CharacterCreationData("Craws", EntityClass.Spawn, Race.Animal),
		equipmentSetup: EquipmentSetup.Craws
	).WithSpecificItemDropChance(0f, 0f).SetChampionBaseConfiguration(NPCTemplate.FIGHTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.FLIGHT_CHAMPION_TALENT_OPTIONS);

	/// <summary>
	/// Spawn snake with a plain setup and no talents. BlackSnake below shares the "Snakes" sheet
	/// but is Common tier and adds BlackSnakePoison.
	/// </summary>
	public static readonly NPCTemplate GreenSnake = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.GreenSnake,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Spawn,
		spriteSheetId: "Snakes",
		spriteId: "GreenSnake",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(0, 2),
		characterCreationData: new CharacterCreationData("GreenSnake", EntityClass.Spawn, Race.Animal),
		equipmentSetup: EquipmentSetup.GreenSnake
	).WithSpecificItemDropChance(0f, 0f).SetChampionBaseConfiguration(NPCTemplate.FIGHTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.NONE_WEAPON_BASED_FIGHTER_CHAMPION_TALENT_OPTIONS);

	/// <summary>
	/// Common thief with an eight-value depth list and drop pair (1, 1.4). That is the highest pair
	/// among the templates whose depth range is not (-1, -1). It takes the fighter champion
	/// talents, not the weapon-less set.
	/// </summary>
	public static readonly NPCTemplate GnomeThief = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.GnomeThief,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Common,
		spriteSheetId: "Gnomes",
		spriteId: "GnomeThief",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(1, 3, 5, 9, 12, 15, 18, 21),
		characterCreationData: new CharacterCreationData("GnomeThief", EntityClass.CommonAssasin, Race.GnomeNPC),
		equipmentSetup: EquipmentSetup.GnomeThief
	).WithSpecificItemDropChance(1, 1.4f).SetChampionBaseConfiguration(NPCTemplate.FIGHTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.FIGHTER_CHAMPION_TALENT_OPTIONS);

	/// <summary>
	/// Makes no WithSpecificItemDropChance call, so its drop chances stay as the NPCTemplate
	/// constructor leaves them; many weapon users below do the same. This ranged gnome uses the
	/// archer champion talents.
	/// </summary>
	public static readonly NPCTemplate GnomeSlinger = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.GnomeSlinger,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Common,
		spriteSheetId: "Gnomes",
		spriteId: "GnomeSlinger",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(0, 12),
		characterCreationData: new CharacterCreationData("GnomeSlinger", EntityClass.CommonRanged, Race.GnomeNPC),
		equipmentSetup: EquipmentSetup.GnomeSlinger.AndEquip(ItemRepository.LightArmor1)
	).SetChampionBaseConfiguration(NPCTemplate.FIGHTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.ARCHER_CHAMPION_TALENT_OPTIONS);

	/// <summary>
	/// Bear with NPCChargedHitI, NaturalArmor3 added to its setup, and drop pair (0, 0).
	/// </summary>
	public static readonly NPCTemplate YoungBear = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.YoungBear,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Common,
		spriteSheetId: "Animals",
		spriteId: "YoungBear",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(0, 12),
		characterCreationData: new CharacterCreationData("YoungBear", EntityClass.CommonMelee, Race.Animal),
		equipmentSetup: EquipmentSetup.YoungBear.AndEquip(ItemRepository.NaturalArmor3), 
		talentIds: new Talent[]{
			TalentRepository.NPCChargedHitI
		}
	).WithSpecificItemDropChance(0f, 0f).SetChampionBaseConfiguration(NPCTemplate.FIGHTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.NONE_WEAPON_BASED_FIGHTER_CHAMPION_TALENT_OPTIONS);

	/// <summary>
	/// Blob with depth Range(2, 999) and GreenBlobPoisonExplodeOnDeath. Its damage factors are
	/// blade 1, pierce 0.7, bludgeon 1 and magic 1.3. The same four numbers appear on the other
	/// blobs, MutatedPumpkin, Zombie and FishmanWizzard.
	/// </summary>
	public static readonly NPCTemplate GreenBlob = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.GreenBlob,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Spawn,
		spriteSheetId: "Blobs",
		spriteId: "GreenBlob",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(2, 999),
		characterCreationData: new CharacterCreationData("GreenBlob", EntityClass.Mundane, Race.Mutation),
		equipmentSetup: EquipmentSetup.GreenBlob,
		talentIds: new Talent[]{
			TalentRepository.GreenBlobPoisonExplodeOnDeath
		}
	).SetChampionBaseConfiguration(NPCTemplate.FIGHTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.NONE_WEAPON_BASED_FIGHTER_CHAMPION_TALENT_OPTIONS).SetDamageModifierByIncomingDamageType(
		bladeResist: 1f,
		pierceResist: 0.7f,
		bludgeonResist: 1f,
		magicResist: 1.3f
	);

	/// <summary>
	/// Uses DungeonDepthNPCAppearance.None instead of a range and reuses GreenBlob's sprite, setup
	/// and damage factors. It has no talents, no champion options and no drop override.
	/// </summary>
	public static readonly NPCTemplate GreenBlobSpawn = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.GreenBlobSpawn,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Spawn,
		spriteSheetId: "Blobs",
		spriteId: "GreenBlob",
		depthNPCAppearance: DungeonDepthNPCAppearance.None,
		characterCreationData: new CharacterCreationData("GreenBlobSpawn", EntityClass.Spawn, Race.Mutation),
		equipmentSetup: EquipmentSetup.GreenBlob
	).SetDamageModifierByIncomingDamageType(
		bladeResist: 1f,
		pierceResist: 0.7f,
		bludgeonResist: 1f,
		magicResist: 1.3f
	);

	/// <summary>
	/// Common tier but EntityClass.Spawn. Tier and class are separate arguments, so Register files
	/// this template's name under Common in the type/tier index.
	/// </summary>
	public static readonly NPCTemplate BlackSnake = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.BlackSnake,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Common,
		spriteSheetId: "Snakes",
		spriteId: "BlackSnake",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(1, 15),
		characterCreationData: new CharacterCreationData("BlackSnake", EntityClass.Spawn, Race.Animal),
		equipmentSetup: EquipmentSetup.BlackSnake,
		talentIds: new Talent[]{
			TalentRepository.BlackSnakePoison
		}
	).WithSpecificItemDropChance(0f, 0f).SetChampionBaseConfiguration(NPCTemplate.FIGHTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.NONE_WEAPON_BASED_FIGHTER_CHAMPION_TALENT_OPTIONS);

	/// <summary>
	/// Spawn-tier rat over Range(1, 35) with NaturalArmor1, no talents and no drops.
	/// </summary>
	public static readonly NPCTemplate GiantRat = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.GiantRat,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Spawn,
		spriteSheetId: "Animals",
		spriteId: "GiantRat",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(1, 35),
		characterCreationData: new CharacterCreationData("GiantRat", EntityClass.Mundane, Race.Animal),
		equipmentSetup: EquipmentSetup.GiantRat.AndEquip(ItemRepository.NaturalArmor1)
	).WithSpecificItemDropChance(0f, 0f).SetChampionBaseConfiguration(NPCTemplate.FIGHTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.NONE_WEAPON_BASED_FIGHTER_CHAMPION_TALENT_OPTIONS);

	/// <summary>
	/// Plant with OtwokFireVulnerability and VinePull. Its damage factor block is indented one
	/// level deeper but holds the same values as GreenBlob's.
	/// </summary>
	public static readonly NPCTemplate MutatedPumpkin = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.MutatedPumpkin,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Common,
		spriteSheetId: "Plants",
		spriteId: "MutatedPumpkin",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(1, 999),
		characterCreationData: new CharacterCreationData("MutatedPumpkin", EntityClass.CommonMelee, Race.Plant),
		equipmentSetup: EquipmentSetup.MutatedPumpkin.AndEquip(ItemRepository.NaturalArmor1),
		talentIds: new Talent[]{
			TalentRepository.OtwokFireVulnerability,
			TalentRepository.VinePull
		}
	).SetChampionBaseConfiguration(NPCTemplate.FIGHTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.NONE_WEAPON_BASED_FIGHTER_CHAMPION_TALENT_OPTIONS).SetDamageModifierByIncomingDamageType(
			bladeResist: 1f,
			pierceResist: 0.7f,
			bludgeonResist: 1f,
			magicResist: 1.3f
		);

	/// <summary>
	/// Dog with Bark and ElvesSight. ElvesSight is the same talent ElvenSoldier lists.
	/// </summary>
	public static readonly NPCTemplate Dog = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.Dog,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Common,
		spriteSheetId: "Animals",
		spriteId: "Dog",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(1, 999),
		characterCreationData: new CharacterCreationData("Dog", EntityClass.CommonMelee, Race.Animal),
		equipmentSetup: EquipmentSetup.Dog.AndEquip(ItemRepository.NaturalArmor1),
		talentIds: new Talent[]{
			TalentRepository.Bark,
			TalentRepository.ElvesSight
		}
	).WithSpecificItemDropChance(0f, 0f).SetChampionBaseConfiguration(NPCTemplate.FIGHTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.NONE_WEAPON_BASED_FIGHTER_CHAMPION_TALENT_OPTIONS);

	/// <summary>
	/// Uncommon panther over Range(2, 22) with the PatherHuntingCharge talent and no drops.
	/// </summary>
	public static readonly NPCTemplate Panther = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.Panther,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Uncommon,
		spriteSheetId: "Animals",
		spriteId: "Panther",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(2, 22),
		characterCreationData: new CharacterCreationData("Panther", EntityClass.CommonMelee, Race.Animal),
		equipmentSetup: EquipmentSetup.Panther.AndEquip(ItemRepository.NaturalArmor2),
		talentIds: new Talent[]{
			TalentRepository.PatherHuntingCharge
		}
	).WithSpecificItemDropChance(0f, 0f).SetChampionBaseConfiguration(NPCTemplate.FIGHTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.NONE_WEAPON_BASED_FIGHTER_CHAMPION_TALENT_OPTIONS);

	/// <summary>
	/// Depth-placed fungal warrior; GrownFungalWarrior above copies its sprite, setup and empty
	/// talent list. No drop chance is set here, so the constructor default applies, whereas
	/// GrownFungalWarrior sets (0, 0).
	/// </summary>
	public static readonly NPCTemplate FungalWarrior = new NPCTemplate(
        npcTemplateId: NPCTemplate.Id.FungalWarrior,
        entityType: EntityType.NPC,
        entityTier: EntityTier.Uncommon,
        spriteSheetId: "Fungal",
        spriteId: "FungalWarrior",
        depthNPCAppearance: DungeonDepthNPCAppearance.Range(2, 999),
        characterCreationData: new CharacterCreationData("FungalWarrior", EntityClass.CommonMelee, Race.Mutation),
        equipmentSetup: EquipmentSetup.FungalWarrior.AndEquip(ItemRepository.MediumArmor1),
        talentIds: new Talent[] { }).SetChampionBaseConfiguration(NPCTemplate.FIGHTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.FIGHTER_CHAMPION_TALENT_OPTIONS);

	/// <summary>
	/// Blue blob with BlueBlobFreezeOnDeath and the shared blob damage factors. BlueBlobSpawn
	/// follows as its counterpart.
	/// </summary>
	public static readonly NPCTemplate BlueBlob = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.BlueBlob,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Spawn,
		spriteSheetId: "Blobs",
		spriteId: "BlueBlob",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(3, 999),
		characterCreationData: new CharacterCreationData("BlueBlob", EntityClass.Mundane, Race.Mutation),
		equipmentSetup: EquipmentSetup.BlueBlob,
		talentIds: new Talent[]{
			TalentRepository.BlueBlobFreezeOnDeath
		}
	).SetChampionBaseConfiguration(NPCTemplate.FIGHTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.NONE_WEAPON_BASED_FIGHTER_CHAMPION_TALENT_OPTIONS).SetDamageModifierByIncomingDamageType(
		bladeResist: 1f,
		pierceResist: 0.7f,
		bludgeonResist: 1f,
		magicResist: 1.3f
	);
	
	/// <summary>
	/// Stands to BlueBlob as GreenBlobSpawn stands to GreenBlob: depth None, shared sprite and
	/// setup, the same damage factors and no talents.
	/// </summary>
	public static readonly NPCTemplate BlueBlobSpawn = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.BlueBlobSpawn,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Spawn,
		spriteSheetId: "Blobs",
		spriteId: "BlueBlob",
		depthNPCAppearance: DungeonDepthNPCAppearance.None,
		characterCreationData: new CharacterCreationData("BlueBlobSpawn", EntityClass.Spawn, Race.Mutation),
		equipmentSetup: EquipmentSetup.BlueBlob
	).SetDamageModifierByIncomingDamageType(
		bladeResist: 1f,
		pierceResist: 0.7f,
		bludgeonResist: 1f,
		magicResist: 1.3f
	);

	/// <summary>
	/// The field is named Bat, but the id is HugeBat and ccd.name is "HugeBat", so
	/// GetBaseEntityById needs "HugeBat". It reuses EquipmentSetup.RedBlob and passes a ten-value
	/// depth list.
	/// </summary>
	public static readonly NPCTemplate Bat = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.HugeBat,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Common,
		spriteSheetId: "Animals",
		spriteId: "Bat",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(2, 3, 4, 6, 8, 11, 15, 19, 24, 30),
		characterCreationData: new CharacterCreationData("HugeBat", EntityClass.CommonMelee, Race.Animal),
		equipmentSetup: EquipmentSetup.RedBlob
	).WithSpecificItemDropChance(0f, 0f).SetChampionBaseConfiguration(NPCTemplate.FIGHTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.FLIGHT_CHAMPION_TALENT_OPTIONS);

	/// <summary>
	/// Shadow pup with IncredibleSpeed and NaturalArmor3. It sets no summon effect, unlike
	/// ShadowMass, LesserShadowFiend, LesserShadowGhoul and GreaterShadowFiend.
	/// </summary>
	public static readonly NPCTemplate ShadowPup = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.ShadowPup,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Common,
		spriteSheetId: "Shadows",
		spriteId: "ShadowPup",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(3, 999),
		characterCreationData: new CharacterCreationData("ShadowPup", EntityClass.CommonMelee, Race.Shadow),
		equipmentSetup: EquipmentSetup.ShadowPup.AndEquip(ItemRepository.NaturalArmor3),
		talentIds: new Talent[]{
			TalentRepository.IncredibleSpeed
		}
	).SetChampionBaseConfiguration(NPCTemplate.FIGHTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.NONE_WEAPON_BASED_FIGHTER_CHAMPION_TALENT_OPTIONS);

	/// <summary>
	/// Red blob with RedBlobSplit over Range(3, 77). RedBlobSpawn right after shares its sprite and
	/// setup.
	/// </summary>
	public static readonly NPCTemplate RedBlob = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.RedBlob,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Spawn,
		spriteSheetId: "Blobs",
		spriteId: "RedBlob",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(3, 77),
		characterCreationData: new CharacterCreationData("RedBlob", EntityClass.Mundane, Race.Mutation),
		equipmentSetup: EquipmentSetup.RedBlob,
		talentIds: new Talent[]{
			TalentRepository.RedBlobSplit
		}
	).SetChampionBaseConfiguration(NPCTemplate.FIGHTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.NONE_WEAPON_BASED_FIGHTER_CHAMPION_TALENT_OPTIONS).SetDamageModifierByIncomingDamageType(
		bladeResist: 1f,
		pierceResist: 0.7f,
		bludgeonResist: 1f,
		magicResist: 1.3f
	);

	/// <summary>
	/// Spawn counterpart of RedBlob, built the same way as GreenBlobSpawn and BlueBlobSpawn.
	/// </summary>
	public static readonly NPCTemplate RedBlobSpawn = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.RedBlobSpawn,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Spawn,
		spriteSheetId: "Blobs",
		spriteId: "RedBlob",
		depthNPCAppearance: DungeonDepthNPCAppearance.None,
		characterCreationData: new CharacterCreationData("RedBlobSpawn", EntityClass.Spawn, Race.Mutation),
		equipmentSetup: EquipmentSetup.RedBlob
	).SetDamageModifierByIncomingDamageType(
		bladeResist: 1f,
		pierceResist: 0.7f,
		bludgeonResist: 1f,
		magicResist: 1.3f
	);

	/// <summary>
	/// Built with NPCTemplateWithSpecificBody, whereas SkeletonArcher is a plain NPCTemplate. Both
	/// skeletons share SUMMON_UNDEAD, two talk keys in the "npc.talk.&lt;name&gt;.&lt;n&gt;" form,
	/// and damage factors blade 1, pierce 1.5, bludgeon 0.6 and magic 1.
	/// </summary>
	public static readonly NPCTemplate SkeletonWarrior = new NPCTemplateWithSpecificBody(
		npcTemplateId: NPCTemplate.Id.SkeletonWarrior,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Common,
		spriteSheetId: "Undead",
		spriteId: "SkeletonWarrior",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(3, 999),
		characterCreationData: new CharacterCreationData("SkeletonWarrior", EntityClass.CommonMelee, Race.Undead),
		equipmentSetup: EquipmentSetup.SkeletonWarrior.AndEquip(ItemRepository.HeavyArmor1),
		talentIds: new Talent[]{
			TalentRepository.SkeletonWarriorCamouflage,
			TalentRepository.OtwokPoisonImmunity
		}
	).SetSpecificSummonFX(BaseSpecialEffect.Id.SUMMON_UNDEAD).WithTalkPhrases(new string[]{
		"npc.talk.SkeletonWarrior.1",
		"npc.talk.SkeletonWarrior.2"
	 }).SetChampionBaseConfiguration(NPCTemplate.FIGHTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.FIGHTER_CHAMPION_TALENT_OPTIONS).SetDamageModifierByIncomingDamageType(
		bladeResist: 1f,
		pierceResist: 1.5f,
		bludgeonResist: 0.6f,
		magicResist: 1f
	);

	/// <summary>
	/// Ranged skeleton on EquipmentSetup.SimpleBowAndArrow, the same base setup OrcArcher uses,
	/// with the archer champion talents.
	/// </summary>
	public static readonly NPCTemplate SkeletonArcher = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.SkeletonArcher,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Common,
		spriteSheetId: "Undead",
		spriteId: "SkeletonArcher",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(3, 999),
		characterCreationData: new CharacterCreationData("SkeletonArcher", EntityClass.CommonRanged, Race.Undead),
		equipmentSetup: EquipmentSetup.SimpleBowAndArrow.AndEquip(ItemRepository.MediumArmor1),
		talentIds: new Talent[]{
			TalentRepository.OtwokPoisonImmunity
		}
	).SetSpecificSummonFX(BaseSpecialEffect.Id.SUMMON_UNDEAD).WithTalkPhrases(new string[]{
		"npc.talk.SkeletonArcher.1",
		"npc.talk.SkeletonArcher.2"
	 }).SetChampionBaseConfiguration(NPCTemplate.FIGHTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.ARCHER_CHAMPION_TALENT_OPTIONS).SetDamageModifierByIncomingDamageType(
		bladeResist: 1f,
		pierceResist: 1.5f,
		bludgeonResist: 0.6f,
		magicResist: 1f
	);

	/// <summary>
	/// Common caster with FrostBolt paired with 1. Its champion options combine the caster base and
	/// talent sets with the water-oriented spell options and their LEVELS array. The two arrays are
	/// always passed together, and the water elementals use the same pair.
	/// </summary>
	public static readonly NPCTemplate FishmanWizzard = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.FishmanWizzard,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Common,
		spriteSheetId: "FishMan",
		spriteId: "FishmanWizzard",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(3, 999),
		characterCreationData: new CharacterCreationData("FishmanWizzard", EntityClass.CommonCaster, Race.FishMan),
		equipmentSetup: EquipmentSetup.FishmanWizzard,
		talentIds: new Talent[]{
			TalentRepository.ManaCompressionI,
			TalentRepository.FireVulnerability
		}
	).WithSpells(new SpellTemplate[]{
		SpellRepository.FrostBolt
        }, new int[]{
		1
	}).SetChampionBaseConfiguration(NPCTemplate.CASTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.CASTER_CHAMPION_TALENT_OPTIONS).SetChampionPosibleSpellsConfiguration(NPCTemplate.WATER_ORIENTED_CHAMPION_SPELL_OPTIONS, NPCTemplate.WATER_ORIENTED_CHAMPION_SPELL_OPTIONS_LEVELS)
		.SetDamageModifierByIncomingDamageType(
			bladeResist: 1f,
			pierceResist: 0.7f,
			bludgeonResist: 1f,
			magicResist: 1.3f
	);

	/// <summary>
	/// Shadow fiend with NPCDisarmI, HeavyArmor1 and SUMMON_UNDEAD. It sets no damage factors.
	/// </summary>
	public static readonly NPCTemplate LesserShadowFiend = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.LesserShadowFiend,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Common,
		spriteSheetId: "Shadows",
		spriteId: "LesserShadowFiend",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(3, 999),
		characterCreationData: new CharacterCreationData("LesserShadowFiend", EntityClass.UnCommonMelee, Race.Shadow),
		equipmentSetup: EquipmentSetup.LesserShadowFiend.AndEquip(ItemRepository.HeavyArmor1),
		talentIds: new Talent[]{
			TalentRepository.NPCDisarmI
		}
	).SetSpecificSummonFX(BaseSpecialEffect.Id.SUMMON_UNDEAD).SetChampionBaseConfiguration(NPCTemplate.FIGHTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.FIGHTER_CHAMPION_TALENT_OPTIONS);

	/// <summary>
	/// Scorpion with drop pair (0.05, 0.2). Its damage factors are blade 1, pierce 1, bludgeon 0.9
	/// and magic 1, the same set MeanSpider, GiantWolfSpider, GiantWolfSpiderling and Cocodrile
	/// use.
	/// </summary>
	public static readonly NPCTemplate MutatedScorpion = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.MutatedScorpion,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Uncommon,
		spriteSheetId: "Scorpions",
		spriteId: "MutatedScorpion",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(4, 88),
		characterCreationData: new CharacterCreationData("MutatedScorpion", EntityClass.CommonMelee, Race.Insect),
		equipmentSetup: EquipmentSetup.MutatedScorpion.AndEquip(ItemRepository.NaturalArmor4),
		talentIds: new Talent[]{
			TalentRepository.mutatedScorpionPoison
		}
	).WithSpecificItemDropChance(0.05f, 0.2f).SetChampionBaseConfiguration(NPCTemplate.FIGHTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.NONE_WEAPON_BASED_FIGHTER_CHAMPION_TALENT_OPTIONS).SetDamageModifierByIncomingDamageType(
		bladeResist: 1f,
		pierceResist: 1f,
		bludgeonResist: 0.9f,
		magicResist: 1f
	);

	/// <summary>
	/// Depth-placed red worm over Range(4, 99). RedWormSpawn above copies its combat setup but has
	/// XP 0 and depth Range(-1, -1).
	/// </summary>
	public static readonly NPCTemplate RedWorm = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.RedWorm,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Spawn,
		spriteSheetId: "Worms",
		spriteId: "RedWorm",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(4, 99),
		characterCreationData: new CharacterCreationData("RedWorm", EntityClass.CommonMelee, Race.Mutation),
		equipmentSetup: EquipmentSetup.RedWorm,
		talentIds: new Talent[] {
			TalentRepository.OnHitRedWormDivision
		}).WithSpecificItemDropChance(0.1f, 0.25f).SetChampionBaseConfiguration(NPCTemplate.FIGHTER_BASE_CHAMPION_OPTIONS).SetCanNotSpawnWhenEventfull().SetChampionPosibleTalentsConfiguration(NPCTemplate.NONE_WEAPON_BASED_FIGHTER_CHAMPION_TALENT_OPTIONS);

	/// <summary>
	/// Outlaw assassin with AssesinEnergyBoostI and NPCDisarmI. Its factors are blade 1, pierce 1,
	/// bludgeon 1.1 and magic 1.1, a set many templates below repeat.
	/// </summary>
	public static readonly NPCTemplate OutlawVinscianAssesin = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.OutlawVinscianAssesin,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Common,
		spriteSheetId: "VinscianNPC",
		spriteId: "OutlawVinscianAssesin",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(4, 25),
		characterCreationData: new CharacterCreationData("OutlawVinscianAssesin", EntityClass.CommonAssasin, Race.VinscianNPC),
		equipmentSetup: EquipmentSetup.OutlawVinscianAssesin.AndEquip(ItemRepository.LightArmor1),
		talentIds: new Talent[]{
			TalentRepository.AssesinEnergyBoostI,
			TalentRepository.NPCDisarmI
		}
	).SetChampionBaseConfiguration(NPCTemplate.FIGHTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.FIGHTER_CHAMPION_TALENT_OPTIONS).SetDamageModifierByIncomingDamageType(
		bladeResist: 1f,
		pierceResist: 1f,
		bludgeonResist: 1.1f,
		magicResist: 1.1f
	);

	/// <summary>
	/// Zombie on the UnCommonTanker class with VerySlow and OtwokPoisonImmunity, using the blob
	/// damage factors.
	/// </summary>
	public static readonly NPCTemplate Zombie = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.Zombie,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Common,
		spriteSheetId: "Undead",
		spriteId: "Zombie",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(4, 999),
		characterCreationData: new CharacterCreationData("Zombie", EntityClass.UnCommonTanker, Race.Undead),
		equipmentSetup: EquipmentSetup.Zombie.AndEquip(ItemRepository.NaturalArmor3),
		talentIds: new Talent[]{
			TalentRepository.VerySlow,
			TalentRepository.OtwokPoisonImmunity
		}
	).SetChampionBaseConfiguration(NPCTemplate.FIGHTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.NONE_WEAPON_BASED_FIGHTER_CHAMPION_TALENT_OPTIONS).SetDamageModifierByIncomingDamageType(
		bladeResist: 1f,
		pierceResist: 0.7f,
		bludgeonResist: 1f,
		magicResist: 1.3f
	);

	/// <summary>
	/// Uncommon orc archer that fixes its ammunition with SetSpecificAmmo(ArrowsSteel).
	/// OutlawVinscianArcher, ElvenArcher, CentaurArcher and ElvenSoldier do the same with other
	/// arrow items.
	/// </summary>
	public static readonly NPCTemplate OrcArcher = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.OrcArcher,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Uncommon,
		spriteSheetId: "Orcs",
		spriteId: "OrcArcher",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(5, 35),
		characterCreationData: new CharacterCreationData("OrcArcher", EntityClass.UnCommonRanged, Race.Orc),
		equipmentSetup: EquipmentSetup.SimpleBowAndArrow.AndEquip(ItemRepository.MediumArmor1),
		talentIds: new Talent[]{
			TalentRepository.GreatAgilityI
		}
	).SetSpecificAmmo(
		ItemRepository.ArrowsSteel
	).SetChampionBaseConfiguration(NPCTemplate.FIGHTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.ARCHER_CHAMPION_TALENT_OPTIONS).SetDamageModifierByIncomingDamageType(
		bladeResist: 1f,
		pierceResist: 1f,
		bludgeonResist: 1.1f,
		magicResist: 1.1f
	);

	/// <summary>
	/// Harpy on the "Human" sprite sheet with StrikeAndFlyByI and the flight champion talents.
	/// </summary>
	public static readonly NPCTemplate Harpy = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.Harpy,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Uncommon,
		spriteSheetId: "Human",
		spriteId: "Harpy",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(5, 999),
		characterCreationData: new CharacterCreationData("Harpy", EntityClass.UnCommonAssasin, Race.Harpy),
		equipmentSetup: EquipmentSetup.Harpy.AndEquip(ItemRepository.NaturalArmor2),
		talentIds: new Talent[]{
			TalentRepository.StrikeAndFlyByI
		}
	).SetChampionBaseConfiguration(NPCTemplate.FIGHTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.FLIGHT_CHAMPION_TALENT_OPTIONS).SetDamageModifierByIncomingDamageType(
		bladeResist: 1f,
		pierceResist: 1f,
		bludgeonResist: 1.1f,
		magicResist: 1.1f);
	
	/// <summary>
	/// Orc warrior with EnrageI and OrcWarCry and HeavyArmor1 added to its setup.
	/// </summary>
	public static readonly NPCTemplate OrcWarrior = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.OrcWarrior,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Common,
		spriteSheetId: "Orcs",
		spriteId: "OrcWarrior",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(6, 38),
		characterCreationData: new CharacterCreationData("OrcWarrior", EntityClass.UnCommonMelee, Race.Orc),
		equipmentSetup: EquipmentSetup.OrcWarrior.AndEquip(ItemRepository.HeavyArmor1),
		talentIds: new Talent[] {
			TalentRepository.EnrageI,
			TalentRepository.OrcWarCry
		}
	).SetChampionBaseConfiguration(NPCTemplate.FIGHTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.FIGHTER_CHAMPION_TALENT_OPTIONS).SetDamageModifierByIncomingDamageType(
		bladeResist: 1f,
		pierceResist: 1f,
		bludgeonResist: 1.1f,
		magicResist: 1.1f
	);

	/// <summary>
	/// Insectoid worker with the Insectoid and ObjectInsectoid faction pair, two talk keys and an
	/// empty talent list.
	/// </summary>
	public static readonly NPCTemplate InsectoidWorker = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.InsectoidWorker,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Uncommon,
		spriteSheetId:	"Insects",
		spriteId:	"InsectoidWorker",
		depthNPCAppearance:	DungeonDepthNPCAppearance.Range(6, 30),
		characterCreationData: new CharacterCreationData("InsectoidWorker", EntityClass.CommonMelee, Race.Insectoid),
		equipmentSetup: EquipmentSetup.InsectoidWorker.AndEquip(ItemRepository.NaturalArmor3),
		talentIds: new Talent[]{ }
	).WithSpecificFactionsInAdditionToObjects( new EntityFaction[]{EntityFaction.Insectoid, EntityFaction.ObjectInsectoid} ).WithTalkPhrases(new string[]{
		"npc.talk.InsectoidWorker.1",
		"npc.talk.InsectoidWorker.2"
	}).SetChampionBaseConfiguration(NPCTemplate.FIGHTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.FIGHTER_CHAMPION_TALENT_OPTIONS);

	/// <summary>
	/// Rare caster whose spells WaterShield and WaterSplash pair with 2 and 1 by position. Removing
	/// a spell without its int would shift every later pairing. Its factors are blade 1, pierce
	/// 1.3, bludgeon 0.7 and magic 0.7, shared by every Lesser and Greater elemental template here.
	/// </summary>
	public static readonly NPCTemplate LesserWaterElemental = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.LesserWaterElemental,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Rare,
		spriteSheetId: "Elementals",
		spriteId: "LesserWaterElemental",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(6, 29),
		characterCreationData: new CharacterCreationData("LesserWaterElemental", EntityClass.LesserWaterElemental, Race.Elemental),
		equipmentSetup: EquipmentSetup.LesserWaterElemental,
		talentIds: new Talent[]{
			TalentRepository.FireVulnerability
		}
	).WithSpells(new SpellTemplate[]{
		SpellRepository.WaterShield,
		SpellRepository.WaterSplash
	}, new int[]{
		2,
		1
	 }).SetSpecificSummonFX(BaseSpecialEffect.Id.SUMMON_WATER_ELEMENTAL).WithTalkPhrases(new string[]{
		"npc.talk.LesserWaterElemental.1",
		"npc.talk.LesserWaterElemental.2"
	}).SetChampionBaseConfiguration(NPCTemplate.CASTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.CASTER_CHAMPION_TALENT_OPTIONS).SetChampionPosibleSpellsConfiguration(NPCTemplate.WATER_ORIENTED_CHAMPION_SPELL_OPTIONS, NPCTemplate.WATER_ORIENTED_CHAMPION_SPELL_OPTIONS_LEVELS).SetDamageModifierByIncomingDamageType(
		bladeResist: 1f,
		pierceResist: 1.3f,
		bludgeonResist: 0.7f,
		magicResist: 0.7f
	);

	/// <summary>
	/// Rare ghoul with GhoulHungerI, CorrosiveSkinI and poison immunity. GreaterGhoul later uses
	/// the II versions of both plus GreatStrengthII.
	/// </summary>
	public static readonly NPCTemplate LesserGhoul = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.LesserGhoul,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Rare,
		spriteSheetId: "Undead",
		spriteId: "LesserGhoul",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(7, 999),
		characterCreationData: new CharacterCreationData("LesserGhoul", EntityClass.UnCommonMelee, Race.Undead),
		equipmentSetup: EquipmentSetup.LesserGhoul.AndEquip(ItemRepository.NaturalArmor2),
		talentIds: new Talent[]{
			TalentRepository.GhoulHungerI,
			TalentRepository.CorrosiveSkinI,
			TalentRepository.OtwokPoisonImmunity
		}
	).SetChampionBaseConfiguration(NPCTemplate.FIGHTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.FIGHTER_CHAMPION_TALENT_OPTIONS);

	/// <summary>
	/// Spider with MeanSpiderPoison. Its drop pair (0.05, 0.02) is the same pair JumpSpider uses.
	/// </summary>
	public static readonly NPCTemplate MeanSpider = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.MeanSpider,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Uncommon,
		spriteSheetId: "Spiders",
		spriteId: "MeanSpider",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(7, 45),
		characterCreationData: new CharacterCreationData("MeanSpider", EntityClass.CommonMelee, Race.Insect),
		equipmentSetup: EquipmentSetup.MeanSpider.AndEquip(ItemRepository.NaturalArmor4),
		talentIds: new Talent[]{
			TalentRepository.MeanSpiderPoison
		}
	).WithSpecificItemDropChance(0.05f,0.02f).SetChampionBaseConfiguration(NPCTemplate.FIGHTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.NONE_WEAPON_BASED_FIGHTER_CHAMPION_TALENT_OPTIONS).SetDamageModifierByIncomingDamageType(
		bladeResist: 1f,
		pierceResist: 1f,
		bludgeonResist: 0.9f,
		magicResist: 1f
	);

	/// <summary>
	/// Fire elemental casting FireFlare, paired with 1, with FireImmunity and the fire-oriented
	/// champion spell options and levels.
	/// </summary>
	public static readonly NPCTemplate LesserFireElemental = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.LesserFireElemental,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Rare,
		spriteSheetId: "Elementals",
		spriteId: "LesserFireElemental",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(7, 29),
		characterCreationData: new CharacterCreationData("LesserFireElemental", EntityClass.LesserFireElemental, Race.Elemental),
		equipmentSetup: EquipmentSetup.LesserFireElemental,
		talentIds: new Talent[]{
			TalentRepository.FireImmunity
		}
	).WithSpells(new SpellTemplate[]{
		SpellRepository.FireFlare
	}, new int[]{
		1
	 }).SetSpecificSummonFX(BaseSpecialEffect.Id.SUMMON_FIRE_ELEMENTAL).WithTalkPhrases(new string[]{
		"npc.talk.LesserFireElemental.1",
		"npc.talk.LesserFireElemental.2"
	}).SetChampionBaseConfiguration(NPCTemplate.CASTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.CASTER_CHAMPION_TALENT_OPTIONS).SetChampionPosibleSpellsConfiguration(NPCTemplate.FIRE_ORIENTED_CHAMPION_SPELL_OPTIONS, NPCTemplate.FIRE_ORIENTED_CHAMPION_SPELL_OPTIONS_LEVELS).SetDamageModifierByIncomingDamageType(
		bladeResist: 1f,
		pierceResist: 1.3f,
		bludgeonResist: 0.7f,
		magicResist: 0.7f
	);

	/// <summary>
	/// Rare fungal caster on the CommonCaster class. Its only spell is SummonFungalSpores, paired
	/// with 2, and its champion spells fall back to the DEFAULT options.
	/// </summary>
	public static readonly NPCTemplate FungalMagician = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.FungalMagician,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Rare,
		spriteSheetId: "Fungal",
		spriteId: "FungalMagician",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(7, 222),
        characterCreationData: new CharacterCreationData("FungalMagician", EntityClass.CommonCaster, Race.Mutation),
		equipmentSetup: EquipmentSetup.FungalMagician.AndEquip(ItemRepository.LightArmor1),
		talentIds: new Talent[] {}
	).WithSpells(new SpellTemplate[]{
		SpellRepository.SummonFungalSpores
	}, new int[]{
		2
	 }).SetChampionBaseConfiguration(NPCTemplate.CASTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.CASTER_CHAMPION_TALENT_OPTIONS).SetChampionPosibleSpellsConfiguration(NPCTemplate.DEFAULT_CHAMPION_SPELL_OPTIONS, NPCTemplate.DEFAULT_CHAMPION_SPELL_OPTIONS_LEVELS).SetDamageModifierByIncomingDamageType(
		bladeResist: 1f,
		pierceResist: 1f,
		bludgeonResist: 1.1f,
		magicResist: 1.1f
	);

	/// <summary>
	/// The field is named Cocodrile, while the id is Crocodile and ccd.name is "Crocodile", so name
	/// lookups must use "Crocodile". Its setup is EquipmentSetup.Cocodrile plus NaturalArmor5.
	/// </summary>
	public static readonly NPCTemplate Cocodrile = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.Crocodile,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Uncommon,
		spriteSheetId: "Animals",
		spriteId: "Crocodile",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(8, 24),
		characterCreationData: new CharacterCreationData("Crocodile", EntityClass.UnCommonMelee, Race.Animal),
		equipmentSetup: EquipmentSetup.Cocodrile.AndEquip(ItemRepository.NaturalArmor5),
		talentIds: new Talent[]{
			TalentRepository.GreatConstitutionI
		}
	).SetChampionBaseConfiguration(NPCTemplate.FIGHTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.NONE_WEAPON_BASED_FIGHTER_CHAMPION_TALENT_OPTIONS).SetDamageModifierByIncomingDamageType(
		bladeResist: 1f,
		pierceResist: 1f,
		bludgeonResist: 0.9f,
		magicResist: 1f
	);

	/// <summary>
	/// Spider with InsectoidLeapAttackI and JumpOver, and the same (0.05, 0.02) drop pair as
	/// MeanSpider. Its own damage factors are blade 1, pierce 1.2, bludgeon 0.8 and magic 1.2.
	/// </summary>
	public static readonly NPCTemplate JumpSpider = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.JumpSpider,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Uncommon,
		spriteSheetId: "Spiders",
		spriteId: "JumpSpider",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(8, 999),
		characterCreationData: new CharacterCreationData("JumpSpider", EntityClass.UnCommonMelee, Race.Insect),
		equipmentSetup: EquipmentSetup.JumpSpider.AndEquip(ItemRepository.NaturalArmor4),
		talentIds: new Talent[]{
			TalentRepository.InsectoidLeapAttackI,
			TalentRepository.JumpOver
		}
	).WithSpecificItemDropChance(0.05f,0.02f).SetChampionBaseConfiguration(NPCTemplate.FIGHTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.NONE_WEAPON_BASED_FIGHTER_CHAMPION_TALENT_OPTIONS).SetDamageModifierByIncomingDamageType(
		bladeResist: 1f,
		pierceResist: 1.2f,
		bludgeonResist: 0.8f,
		magicResist: 1.2f
	);

	/// <summary>
	/// Air elemental with EtherealI, ElectricalInmunity and LightningShock paired with 1, plus the
	/// air-oriented champion spell options.
	/// </summary>
	public static readonly NPCTemplate LesserAirElemental = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.LesserAirElemental,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Rare,
		spriteSheetId: "Elementals",
		spriteId: "LesserAirElemental",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(8, 29),
		characterCreationData: new CharacterCreationData("LesserAirElemental", EntityClass.LesserAirElemental, Race.Elemental),
		equipmentSetup: EquipmentSetup.LesserAirElemental,
		talentIds: new Talent[]{
			TalentRepository.EtherealI,
			TalentRepository.ElectricalInmunity
		}
	).WithSpells(new SpellTemplate[]{
		SpellRepository.LightningShock
	}, new int[] {
		1
	}).SetSpecificSummonFX(BaseSpecialEffect.Id.SUMMON_AIR_ELEMENTAL).WithTalkPhrases(new string[]{
		"npc.talk.LesserAirElemental.1",
		"npc.talk.LesserAirElemental.2"
	}).SetChampionBaseConfiguration(NPCTemplate.CASTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.CASTER_CHAMPION_TALENT_OPTIONS).SetChampionPosibleSpellsConfiguration(NPCTemplate.AIR_ORIENTED_CHAMPION_SPELL_OPTIONS, NPCTemplate.AIR_ORIENTED_CHAMPION_SPELL_OPTIONS_LEVELS).SetDamageModifierByIncomingDamageType(
		bladeResist: 1f,
		pierceResist: 1.3f,
		bludgeonResist: 0.7f,
		magicResist: 0.7f
	);

	/// <summary>
	/// Rare tiger with AssassinsSprintII and drop pair (0, -1), the same pair GiantWolfSpiderling
	/// uses.
	/// </summary>
	public static readonly NPCTemplate Tiger = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.Tiger,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Rare,
		spriteSheetId: "Animals",
		spriteId: "Tiger",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(9, 999),
		characterCreationData: new CharacterCreationData("Tiger", EntityClass.RareMelee, Race.Animal),
		equipmentSetup: EquipmentSetup.Tiger.AndEquip(ItemRepository.NaturalArmor4),
		talentIds: new Talent[]{
			TalentRepository.AssassinsSprintII
		}
	).WithSpecificItemDropChance(0f, -1f).SetChampionBaseConfiguration(NPCTemplate.FIGHTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.NONE_WEAPON_BASED_FIGHTER_CHAMPION_TALENT_OPTIONS);

	/// <summary>
	/// The one Lesser elemental with no WithSpells call. It uses fighter champion options and the
	/// weapon-less talents, while keeping the elemental damage factors and SUMMON_EARTH_ELEMENTAL.
	/// </summary>
	public static readonly NPCTemplate LesserEarthElemental = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.LesserEarthElemental,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Rare,
		spriteSheetId: "Elementals",
		spriteId: "LesserEarthElemental",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(9, 29),
		characterCreationData: new CharacterCreationData("LesserEarthElemental", EntityClass.LesserEarthElemental, Race.Elemental),
		equipmentSetup: EquipmentSetup.LesserEarthElemental.AndEquip(ItemRepository.NaturalArmor4),
		talentIds: new Talent[]{
			TalentRepository.FireImmunity,
			TalentRepository.LesserEarthElementalCrust,
			TalentRepository.OtwokPoisonImmunity
		}
	).SetSpecificSummonFX(BaseSpecialEffect.Id.SUMMON_EARTH_ELEMENTAL).WithTalkPhrases(new string[]{
		"npc.talk.LesserEarthElemental.1",
		"npc.talk.LesserEarthElemental.2"
	}).SetChampionBaseConfiguration(NPCTemplate.FIGHTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.NONE_WEAPON_BASED_FIGHTER_CHAMPION_TALENT_OPTIONS).SetDamageModifierByIncomingDamageType(
		bladeResist: 1f,
		pierceResist: 1.3f,
		bludgeonResist: 0.7f,
		magicResist: 0.7f
	);

	/// <summary>
	/// Insectoid warrior with InsectoidLeapAttackI, the insectoid faction pair, two talk keys and
	/// fighter champion options.
	/// </summary>
	public static readonly NPCTemplate InsectoidWarrior = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.InsectoidWarrior,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Uncommon,
		spriteSheetId: "Insects",
		spriteId: "InsectoidWarrior",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(10, 40),
		characterCreationData: new CharacterCreationData("InsectoidWarrior", EntityClass.UnCommonMelee, Race.Insectoid),
		equipmentSetup: EquipmentSetup.InsectoidWarrior.AndEquip(ItemRepository.NaturalArmor4),
		talentIds: new Talent[]{
			TalentRepository.InsectoidLeapAttackI
		}
	).WithSpecificFactionsInAdditionToObjects( new EntityFaction[]{EntityFaction.Insectoid, EntityFaction.ObjectInsectoid} ).WithTalkPhrases(new string[]{
		"npc.talk.InsectoidWarrior.1",
		"npc.talk.InsectoidWarrior.2"
	}).SetChampionBaseConfiguration(NPCTemplate.FIGHTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.FIGHTER_CHAMPION_TALENT_OPTIONS).SetDamageModifierByIncomingDamageType(
		bladeResist: 1f,
		pierceResist: 1f,
		bludgeonResist: 1.1f,
		magicResist: 1.1f
	);

	/// <summary>
	/// Druid on the CommonCaster class with SummonBeastNPC paired with 3 and NatureRegeneration
	/// paired with 1. Its magic factor is 1.2, where most similar templates use 1.1.
	/// </summary>
	public static readonly NPCTemplate CorruptedOtwokDruid = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.CorruptedOtwokDruid,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Uncommon,
		spriteSheetId: "Otwoks",
		spriteId: "CorruptedOtwokDruid",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(10, 999),
		characterCreationData: new CharacterCreationData("CorruptedOtwokDruid", EntityClass.CommonCaster, Race.OtwokNPC),
		equipmentSetup: EquipmentSetup.CorruptedOtwokDruid.AndEquip(ItemRepository.LightArmor1),
		talentIds: new Talent[]{
			TalentRepository.OtwokPoisonImmunity,
			TalentRepository.FireVulnerability
		}
	).WithSpells(new SpellTemplate[]{
		SpellRepository.SummonBeastNPC,
		SpellRepository.NatureRegeneration
	}, new int[]{
		3,
		1
	}).SetChampionBaseConfiguration(NPCTemplate.CASTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.CASTER_CHAMPION_TALENT_OPTIONS).SetChampionPosibleSpellsConfiguration(NPCTemplate.DEFAULT_CHAMPION_SPELL_OPTIONS, NPCTemplate.DEFAULT_CHAMPION_SPELL_OPTIONS_LEVELS).SetDamageModifierByIncomingDamageType(
		bladeResist: 1f,
		pierceResist: 1f,
		bludgeonResist: 1.1f,
		magicResist: 1.2f
	);

	/// <summary>
	/// Rare blob with MagmaBlobExplode and FireImmunity and the shared blob damage factors.
	/// </summary>
	public static readonly NPCTemplate MagmaBlob = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.MagmaBlob,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Rare,
		spriteSheetId: "Blobs",
		spriteId: "MagmaBlob",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(11, 999),
		characterCreationData: new CharacterCreationData("MagmaBlob", EntityClass.CommonMelee, Race.Mutation),
		equipmentSetup: EquipmentSetup.MagmaBlob,
		talentIds: new Talent[]{
			TalentRepository.MagmaBlobExplode,
			TalentRepository.FireImmunity
		}
	).SetChampionBaseConfiguration(NPCTemplate.FIGHTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.NONE_WEAPON_BASED_FIGHTER_CHAMPION_TALENT_OPTIONS).SetDamageModifierByIncomingDamageType(
		bladeResist: 1f,
		pierceResist: 0.7f,
		bludgeonResist: 1f,
		magicResist: 1.3f
	);

	/// <summary>
	/// Uncommon version of OutlawVinscianAssesin with the II versions of both talents and
	/// MediumArmor1 instead of LightArmor1.
	/// </summary>
	public static readonly NPCTemplate OutlawVinscianAssesinLeader = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.OutlawVinscianAssesinLeader,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Uncommon,
		spriteSheetId: "VinscianNPC",
		spriteId: "OutlawVinscianAssesinLeader",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(11, 999),
		characterCreationData: new CharacterCreationData("OutlawVinscianAssesinLeader", EntityClass.UnCommonAssasin, Race.VinscianNPC),
		equipmentSetup: EquipmentSetup.OutlawVinscianAssesinLeader.AndEquip(ItemRepository.MediumArmor1),
		talentIds: new Talent[]{
			TalentRepository.AssesinEnergyBoostII,
			TalentRepository.NPCDisarmII
		}
	).SetChampionBaseConfiguration(NPCTemplate.FIGHTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.FIGHTER_CHAMPION_TALENT_OPTIONS).SetDamageModifierByIncomingDamageType(
		bladeResist: 1f,
		pierceResist: 1f,
		bludgeonResist: 1.1f,
		magicResist: 1.1f
	);

	/// <summary>
	/// Rare blob that reuses InsectoidLeapAttackI and GreatAgilityI alongside ShadowBlobScream.
	/// </summary>
	public static readonly NPCTemplate ShadowBlob = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.ShadowBlob,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Rare,
		spriteSheetId: "Blobs",
		spriteId: "ShadowBlob",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(12, 999),
		characterCreationData: new CharacterCreationData("ShadowBlob", EntityClass.CommonMelee, Race.Mutation),
		equipmentSetup: EquipmentSetup.ShadowBlob,
		talentIds: new Talent[]{
			TalentRepository.InsectoidLeapAttackI,
			TalentRepository.ShadowBlobScream,
			TalentRepository.GreatAgilityI
		}
	).SetChampionBaseConfiguration(NPCTemplate.FIGHTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.NONE_WEAPON_BASED_FIGHTER_CHAMPION_TALENT_OPTIONS).SetDamageModifierByIncomingDamageType(
		bladeResist: 1f,
		pierceResist: 0.7f,
		bludgeonResist: 1f,
		magicResist: 1.3f
	);

	/// <summary>
	/// Lich built with NPCTemplateWithSpecificBody, casting SyphoningBolt paired with 2.
	/// GreaterLich later reuses EquipmentSetup.Lich with LightArmor2.
	/// </summary>
	public static readonly NPCTemplate Lich = new NPCTemplateWithSpecificBody(
		npcTemplateId: NPCTemplate.Id.Lich,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Rare,
		spriteSheetId: "Undead",
		spriteId: "Lich",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(13, 30),
		characterCreationData: new CharacterCreationData("Lich", EntityClass.CommonCaster, Race.Undead),
		equipmentSetup: EquipmentSetup.Lich.AndEquip(ItemRepository.LightArmor2),
		talentIds: new Talent[]{
			TalentRepository.OtwokPoisonImmunity
		}
	).SetSpecificSummonFX(BaseSpecialEffect.Id.SUMMON_UNDEAD).WithSpells(new SpellTemplate[]{
		SpellRepository.SyphoningBolt
	}, new int[]{
		2
	}).SetChampionBaseConfiguration(NPCTemplate.CASTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.CASTER_CHAMPION_TALENT_OPTIONS).SetChampionPosibleSpellsConfiguration(NPCTemplate.DEFAULT_CHAMPION_SPELL_OPTIONS, NPCTemplate.DEFAULT_CHAMPION_SPELL_OPTIONS_LEVELS).SetDamageModifierByIncomingDamageType(
		bladeResist: 1f,
		pierceResist: 1f,
		bludgeonResist: 0.8f,
		magicResist: 1f
	);

	/// <summary>
	/// Demon caster whose summon effect is SUMMON_FIRE_ELEMENTAL and whose spell FlamingBolt is
	/// paired with 1. It sets no damage factors.
	/// </summary>
	public static readonly NPCTemplate Kobolt = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.Kobolt,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Uncommon,
		spriteSheetId: "Demons",
		spriteId: "Kobolt",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(14, 999),
		characterCreationData: new CharacterCreationData("Kobolt", EntityClass.UnCommonCaster, Race.Demon),
		equipmentSetup: EquipmentSetup.Kobolt.AndEquip(ItemRepository.NaturalArmor3),
		talentIds: new Talent[]{
			TalentRepository.ManaCompressionI
		}
	).WithSpells(new SpellTemplate[]{
		SpellRepository.FlamingBolt
	}, new int[]{
		1
	}).SetSpecificSummonFX(BaseSpecialEffect.Id.SUMMON_FIRE_ELEMENTAL).SetChampionBaseConfiguration(NPCTemplate.CASTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.CASTER_CHAMPION_TALENT_OPTIONS).SetChampionPosibleSpellsConfiguration(NPCTemplate.FIRE_ORIENTED_CHAMPION_SPELL_OPTIONS, NPCTemplate.FIRE_ORIENTED_CHAMPION_SPELL_OPTIONS_LEVELS);

	/// <summary>
	/// Shadow ghoul with EtherealI, ShadowStrikeI and the undead summon effect.
	/// </summary>
	public static readonly NPCTemplate LesserShadowGhoul = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.LesserShadowGhoul,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Rare,
		spriteSheetId: "Shadows",
		spriteId: "LesserShadowGhoul",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(15, 999),
		characterCreationData: new CharacterCreationData("LesserShadowGhoul", EntityClass.UnCommonAssasin, Race.Shadow),
		equipmentSetup: EquipmentSetup.LesserShadowGhoul.AndEquip(ItemRepository.NaturalArmor4),
		talentIds: new Talent[]{
			TalentRepository.EtherealI,
			TalentRepository.ShadowStrikeI
		}
	).SetSpecificSummonFX(BaseSpecialEffect.Id.SUMMON_UNDEAD).SetChampionBaseConfiguration(NPCTemplate.FIGHTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.FIGHTER_CHAMPION_TALENT_OPTIONS);

	/// <summary>
	/// Troll with the same first two talents as MalRokDemon, NPCChargedHitII and WarriorsVengeance,
	/// but GreatConstitutionII instead of III.
	/// </summary>
	public static readonly NPCTemplate TrollBrute = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.TrollBrute,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Rare,
		spriteSheetId: "Trolls",
		spriteId: "TrollBrute",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(16, 999),
		characterCreationData: new CharacterCreationData("TrollBrute", EntityClass.RareMelee, Race.Troll),
		equipmentSetup: EquipmentSetup.TrollBrute.AndEquip(ItemRepository.HeavyArmor2),
		talentIds: new Talent[]{
			TalentRepository.NPCChargedHitII,
			TalentRepository.WarriorsVengeance,
			TalentRepository.GreatConstitutionII
		}
	).SetChampionBaseConfiguration(NPCTemplate.FIGHTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.FIGHTER_CHAMPION_TALENT_OPTIONS).SetDamageModifierByIncomingDamageType(
		bladeResist: 1f,
		pierceResist: 1f,
		bludgeonResist: 1.1f,
		magicResist: 1.1f
	);

	/// <summary>
	/// The field, id and ccd.name say RoyalGuard, while the setup is
	/// EquipmentSetup.InsectoidQueenGuard. Search for both names when changing this guard.
	/// </summary>
	public static readonly NPCTemplate InsectoidRoyalGuard = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.InsectoidRoyalGuard,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Rare,
		spriteSheetId: "Insects",
		spriteId: "InsectoidRoyalGuard",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(17, 999),
		characterCreationData: new CharacterCreationData("InsectoidRoyalGuard", EntityClass.RareMelee, Race.Insectoid),
		equipmentSetup: EquipmentSetup.InsectoidQueenGuard.AndEquip(ItemRepository.NaturalArmor4),
		talentIds: new Talent[]{
			TalentRepository.LeapAttackI,
			TalentRepository.InsectoidColossalStrikeII,
			TalentRepository.EnrageI
		}
	).WithSpecificFactionsInAdditionToObjects( new EntityFaction[]{EntityFaction.Insectoid, EntityFaction.ObjectInsectoid} ).WithTalkPhrases(new string[]{
		"npc.talk.InsectoidRoyalGuard.1",
		"npc.talk.InsectoidRoyalGuard.2"
	 }).SetChampionBaseConfiguration(NPCTemplate.FIGHTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.FIGHTER_CHAMPION_TALENT_OPTIONS).SetDamageModifierByIncomingDamageType(
		bladeResist: 1f,
		pierceResist: 1f,
		bludgeonResist: 1.1f,
		magicResist: 1.1f
	);

	/// <summary>
	/// Outlaw archer on EquipmentSetup.ImprovedBowAndArrow, with ArrowsMithril fixed as its
	/// ammunition.
	/// </summary>
	public static readonly NPCTemplate OutlawVinscianArcher= new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.OutlawVinscianArcher,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Uncommon,
		spriteSheetId: "VinscianNPC",
		spriteId: "OutlawVinscianArcher",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(18, 999),
		characterCreationData: new CharacterCreationData("OutlawVinscianArcher", EntityClass.UnCommonRanged, Race.VinscianNPC),
		equipmentSetup: EquipmentSetup.ImprovedBowAndArrow.AndEquip(ItemRepository.MediumArmor1),
		talentIds: new Talent[]{
			TalentRepository.AssesinEnergyBoostI,
			TalentRepository.GreatAgilityII
		}
	).SetSpecificAmmo(
		ItemRepository.ArrowsMithril
	).SetChampionBaseConfiguration(NPCTemplate.FIGHTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.ARCHER_CHAMPION_TALENT_OPTIONS).SetDamageModifierByIncomingDamageType(
		bladeResist: 1f,
		pierceResist: 1f,
		bludgeonResist: 1.1f,
		magicResist: 1.1f
	);
	
	/// <summary>
	/// Paladin that casts DivineAegis, paired with 1. Unlike the caster templates, it takes the
	/// fighter champion base and talent options and has no champion spell configuration.
	/// </summary>
	public static readonly NPCTemplate Paladin = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.Paladin,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Rare,
		spriteSheetId: "Human",
		spriteId: "Paladin",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(20, 999),
		characterCreationData: new CharacterCreationData("Paladin", EntityClass.UnCommonCasterMelee, Race.Human),
		equipmentSetup: EquipmentSetup.PaladinTier1Equipment.AndEquip(ItemRepository.HeavyArmor1),
		talentIds: new Talent[]{
			TalentRepository.NPCDisarmI
		}
	).WithSpells(new SpellTemplate[]{
		SpellRepository.DivineAegis
	}, new int[]{
		1
	}).SetChampionBaseConfiguration(NPCTemplate.FIGHTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.FIGHTER_CHAMPION_TALENT_OPTIONS).SetDamageModifierByIncomingDamageType(
		bladeResist: 1f,
		pierceResist: 0.7f,
		bludgeonResist: 1.1f,
		magicResist: 1.1f
	);

	/// <summary>
	/// Vampire whose setup chains three AndEquip calls: HeavyArmor2, CrystalCap and
	/// CrystalLegPlates.
	/// </summary>
	public static readonly NPCTemplate LesserVampire = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.LesserVampire,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Rare,
		spriteSheetId: "Undead",
		spriteId: "LesserVampire",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(20, 999),
		characterCreationData: new CharacterCreationData("LesserVampire", EntityClass.RareMelee, Race.Undead),
		equipmentSetup: EquipmentSetup.LesserVampire.AndEquip(ItemRepository.HeavyArmor2).AndEquip(ItemRepository.CrystalCap).AndEquip(ItemRepository.CrystalLegPlates),
		talentIds: new Talent[]{
			TalentRepository.WarriorsResistanceTrainingI,
			TalentRepository.VampireBiteI,
			TalentRepository.OtwokPoisonImmunity
		}
	).SetSpecificSummonFX(BaseSpecialEffect.Id.SUMMON_UNDEAD).SetChampionBaseConfiguration(NPCTemplate.FIGHTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.FIGHTER_CHAMPION_TALENT_OPTIONS).SetDamageModifierByIncomingDamageType(
		bladeResist: 1f,
		pierceResist: 1f,
		bludgeonResist: 0.8f,
		magicResist: 1f
	);

	/// <summary>
	/// Uncommon tier with the RareMelee class and four talents, including WhirlwindAttackI.
	/// </summary>
	public static readonly NPCTemplate DwarfBerserker = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.DwarfBerserker,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Uncommon,
		spriteSheetId: "Dwarfs",
		spriteId: "DwarfBerserker",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(21, 999),
		characterCreationData: new CharacterCreationData("DwarfBerserker", EntityClass.RareMelee, Race.Dwarf),
		equipmentSetup: EquipmentSetup.DwarfBerserker.AndEquip(ItemRepository.HeavyArmor2).AndEquip(ItemRepository.CrystalHelmet),
		talentIds: new Talent[]{
			TalentRepository.DwarfSturdiness,
			TalentRepository.NPCDisarmII,
			TalentRepository.GreatStrengthI,
			TalentRepository.WhirlwindAttackI
		}
	).SetChampionBaseConfiguration(NPCTemplate.FIGHTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.FIGHTER_CHAMPION_TALENT_OPTIONS).SetDamageModifierByIncomingDamageType(
		bladeResist: 1f,
		pierceResist: 0.7f,
		bludgeonResist: 1.1f,
		magicResist: 1.1f
	);

	/// <summary>
	/// Wraith casting MagicMissiles paired with 3, with EtherealI, ManaCompressionI and poison
	/// immunity.
	/// </summary>
	public static readonly NPCTemplate LesserWraith = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.LesserWraith,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Rare,
		spriteSheetId: "Undead",
		spriteId: "LesserWraith",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(22, 999),
		characterCreationData: new CharacterCreationData("LesserWraith", EntityClass.CommonCaster, Race.Undead),
		equipmentSetup: EquipmentSetup.LesserWraith.AndEquip(ItemRepository.LightArmor2),
		talentIds: new Talent[]{
			TalentRepository.EtherealI,
			TalentRepository.ManaCompressionI,
			TalentRepository.OtwokPoisonImmunity
		}
	).SetSpecificSummonFX(BaseSpecialEffect.Id.SUMMON_UNDEAD).WithSpells(new SpellTemplate[]{
		SpellRepository.MagicMissiles
	}, new int[]{
		3
	}).SetChampionBaseConfiguration(NPCTemplate.CASTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.CASTER_CHAMPION_TALENT_OPTIONS).SetChampionPosibleSpellsConfiguration(NPCTemplate.DEFAULT_CHAMPION_SPELL_OPTIONS, NPCTemplate.DEFAULT_CHAMPION_SPELL_OPTIONS_LEVELS).SetDamageModifierByIncomingDamageType(
		bladeResist: 1f,
		pierceResist: 1f,
		bludgeonResist: 0.8f,
		magicResist: 1f
	);

	/// <summary>
	/// Greater air elemental with three spells paired 3, 4 and 2. It uses the LesserAirElemental
	/// talk keys rather than keys of its own, so editing those translations affects both templates.
	/// </summary>
	public static readonly NPCTemplate GreaterAirElemental = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.GreaterAirElemental,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Rare,
		spriteSheetId: "Elementals",
		spriteId: "GreaterAirElemental",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(23, 999),
		characterCreationData: new CharacterCreationData("GreaterAirElemental", EntityClass.GreaterAirElemental, Race.Elemental),
		equipmentSetup: EquipmentSetup.GreaterAirElemental,
		talentIds: new Talent[]{
			TalentRepository.EtherealI,
			TalentRepository.ElectricalInmunity
		}
	).WithSpells(new SpellTemplate[]{
		SpellRepository.LightningBolt,
		SpellRepository.NaturesTwister,
		SpellRepository.WindShield
	}, new int[] {
		3,
		4,
		2
	}).SetSpecificSummonFX(BaseSpecialEffect.Id.SUMMON_AIR_ELEMENTAL).WithTalkPhrases(new string[]{
		"npc.talk.LesserAirElemental.1",
		"npc.talk.LesserAirElemental.2"
	}).SetChampionBaseConfiguration(NPCTemplate.CASTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.CASTER_CHAMPION_TALENT_OPTIONS).SetChampionPosibleSpellsConfiguration(NPCTemplate.AIR_ORIENTED_CHAMPION_SPELL_OPTIONS, NPCTemplate.AIR_ORIENTED_CHAMPION_SPELL_OPTIONS_LEVELS).SetDamageModifierByIncomingDamageType(
		bladeResist: 1f,
		pierceResist: 1.3f,
		bludgeonResist: 0.7f,
		magicResist: 0.7f
	);

	/// <summary>
	/// Wolf spider with VerySlow, GenerateWolfSpiderlings and GreatPerceptionI. GiantWolfSpiderling
	/// below shares its damage factors.
	/// </summary>
	public static readonly NPCTemplate GiantWolfSpider = new NPCTemplateWithSpecificBody(
		npcTemplateId: NPCTemplate.Id.GiantWolfSpider,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Uncommon,
		spriteSheetId: "Spiders",
		spriteId: "GiantWolfSpider",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(24, 999),
		characterCreationData: new CharacterCreationData("GiantWolfSpider", EntityClass.UnCommonMelee, Race.Insect),
		equipmentSetup: EquipmentSetup.GiantWolfSpider.AndEquip(ItemRepository.NaturalArmor4),
		talentIds: new Talent[]{
			TalentRepository.VerySlow,
			TalentRepository.GenerateWolfSpiderlings,
			TalentRepository.GreatPerceptionI
		}
	).WithSpecificItemDropChance(0.1f,0.3f).SetChampionBaseConfiguration(NPCTemplate.FIGHTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.NONE_WEAPON_BASED_FIGHTER_CHAMPION_TALENT_OPTIONS).SetDamageModifierByIncomingDamageType(
		bladeResist: 1f,
		pierceResist: 1f,
		bludgeonResist: 0.9f,
		magicResist: 1f
	);
	
	/// <summary>
	/// Spiderling with depth Range(-1, -1), SetSpecificXP(0), drop pair (0, -1) and no champion
	/// options.
	/// </summary>
	public static readonly NPCTemplate GiantWolfSpiderling = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.GiantWolfSpiderling,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Spawn,
		spriteSheetId: "Spiders",
		spriteId: "GiantWolfSpiderling",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(-1, -1),
		characterCreationData: new CharacterCreationData("GiantWolfSpiderling", EntityClass.CommonMelee, Race.Insect),
		equipmentSetup: EquipmentSetup.GiantWolfSpiderling,
		talentIds: new Talent[]{
			TalentRepository.IncredibleSpeed,
			TalentRepository.GiantWolfSpiderlingPoison
		}
	).WithSpecificItemDropChance(0f, -1f).SetSpecificXP(0).SetDamageModifierByIncomingDamageType(
		bladeResist: 1f,
		pierceResist: 1f,
		bludgeonResist: 0.9f,
		magicResist: 1f
	);

	/// <summary>
	/// Casts FireBall paired with 3 and FireFlare paired with 4, with FireImmunity and
	/// PermanentlyOnFire. It passes SUMMON_EARTH_ELEMENTAL and the LesserEarthElemental talk keys,
	/// so it shows the same summon effect and lines as the earth elementals.
	/// </summary>
	public static readonly NPCTemplate GreaterFireElemental = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.GreaterFireElemental,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Rare,
		spriteSheetId: "Elementals",
		spriteId: "GreaterFireElemental",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(25, 999),
		characterCreationData: new CharacterCreationData("GreaterFireElemental", EntityClass.GreaterFireElemental, Race.Elemental),
		equipmentSetup: EquipmentSetup.GreaterFireElemental,
		talentIds: new Talent[]{
			TalentRepository.FireImmunity,
			TalentRepository.PermanentlyOnFire
		}
	).WithSpells(new SpellTemplate[]{
		SpellRepository.FireBall,
		SpellRepository.FireFlare
	}, new int[]{
		3,
		4
	 }).SetSpecificSummonFX(BaseSpecialEffect.Id.SUMMON_EARTH_ELEMENTAL).WithTalkPhrases(new string[]{
		"npc.talk.LesserEarthElemental.1",
		"npc.talk.LesserEarthElemental.2"
	}).SetChampionBaseConfiguration(NPCTemplate.CASTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.CASTER_CHAMPION_TALENT_OPTIONS).SetChampionPosibleSpellsConfiguration(NPCTemplate.FIRE_ORIENTED_CHAMPION_SPELL_OPTIONS, NPCTemplate.FIRE_ORIENTED_CHAMPION_SPELL_OPTIONS_LEVELS).SetDamageModifierByIncomingDamageType(
		bladeResist: 1f,
		pierceResist: 1.3f,
		bludgeonResist: 0.7f,
		magicResist: 0.7f
	);

	/// <summary>
	/// Greater lich casting SyphoningBolt paired with 4 and BlackHole paired with 1. It sets no
	/// damage factors.
	/// </summary>
	public static readonly NPCTemplate GreaterLich = new NPCTemplateWithSpecificBody(
		npcTemplateId: NPCTemplate.Id.GreaterLich,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Rare,
		spriteSheetId: "Undead",
		spriteId: "GreaterLich",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(26, 999),
		characterCreationData: new CharacterCreationData("GreaterLich", EntityClass.UnCommonCaster, Race.Undead),
		equipmentSetup: EquipmentSetup.Lich.AndEquip(ItemRepository.LightArmor2),
		talentIds: new Talent[]{
			TalentRepository.EnhancedArcaneWeaveI,
			TalentRepository.ManaCompressionI,
			TalentRepository.OtwokPoisonImmunity
		}
	).SetSpecificSummonFX(BaseSpecialEffect.Id.SUMMON_UNDEAD).WithSpells(new SpellTemplate[]{
		SpellRepository.SyphoningBolt,
		SpellRepository.BlackHole
	}, new int[]{
		4,
		1
	}).SetChampionBaseConfiguration(NPCTemplate.CASTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.CASTER_CHAMPION_TALENT_OPTIONS).SetChampionPosibleSpellsConfiguration(NPCTemplate.DEFAULT_CHAMPION_SPELL_OPTIONS, NPCTemplate.DEFAULT_CHAMPION_SPELL_OPTIONS_LEVELS);

	/// <summary>
	/// Earth elemental casting FallingBoulder paired with 3, with DestroyObstacle and
	/// GreaterEarthElementalCrust. ElementalGuardian also lists that crust talent.
	/// </summary>
	public static readonly NPCTemplate GreaterEarthElemental = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.GreaterEarthElemental,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Rare,
		spriteSheetId: "Elementals",
		spriteId: "GreaterEarthElemental",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(27, 999),
		characterCreationData: new CharacterCreationData("GreaterEarthElemental", EntityClass.GreaterEarthElemental, Race.Elemental),
		equipmentSetup: EquipmentSetup.GreaterEarthElemental.AndEquip(ItemRepository.NaturalArmor5),
		talentIds: new Talent[]{
			TalentRepository.FireImmunity,
			TalentRepository.GreaterEarthElementalCrust,
			TalentRepository.DestroyObstacle,
			TalentRepository.OtwokPoisonImmunity
		}
	).WithSpells(new SpellTemplate[]{
		SpellRepository.FallingBoulder
	}, new int[]{
		3
	}).SetSpecificSummonFX(BaseSpecialEffect.Id.SUMMON_EARTH_ELEMENTAL).WithTalkPhrases(new string[]{
		"npc.talk.LesserEarthElemental.1",
		"npc.talk.LesserEarthElemental.2"
	}).SetChampionBaseConfiguration(NPCTemplate.FIGHTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.NONE_WEAPON_BASED_FIGHTER_CHAMPION_TALENT_OPTIONS).SetDamageModifierByIncomingDamageType(
		bladeResist: 1f,
		pierceResist: 1.3f,
		bludgeonResist: 0.7f,
		magicResist: 0.7f
	);

	/// <summary>
	/// Naga wizard with a custom body, casting LightningBolt and TeleportAway, both paired with 2.
	/// </summary>
	public static readonly NPCTemplate NagaWizard = new NPCTemplateWithSpecificBody(
		npcTemplateId: NPCTemplate.Id.NagaWizard,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Rare,
		spriteSheetId: "Nagas",
		spriteId: "NagaWizard",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(28, 999),
		characterCreationData: new CharacterCreationData("NagaWizard", EntityClass.RareCaster, Race.Naga),
		equipmentSetup: EquipmentSetup.NagaWizard.AndEquip(ItemRepository.LightArmor2),
		talentIds: new Talent[]{
			TalentRepository.ManaCompressionII,
			TalentRepository.GreatSpellPowerI,
			TalentRepository.EnhancedArcaneWeaveI
		}
	).WithSpells(new SpellTemplate[]{
		SpellRepository.LightningBolt,
		SpellRepository.TeleportAway
	}, new int[]{
		2,
		2
	}).SetChampionBaseConfiguration(NPCTemplate.CASTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.CASTER_CHAMPION_TALENT_OPTIONS).SetChampionPosibleSpellsConfiguration(NPCTemplate.DEFAULT_CHAMPION_SPELL_OPTIONS, NPCTemplate.DEFAULT_CHAMPION_SPELL_OPTIONS_LEVELS).SetDamageModifierByIncomingDamageType(
		bladeResist: 1f,
		pierceResist: 1f,
		bludgeonResist: 1.1f,
		magicResist: 1.1f
	);

	/// <summary>
	/// Water elemental with three spells paired 4, 2 and 4, using the LesserWaterElemental talk
	/// keys.
	/// </summary>
	public static readonly NPCTemplate GreaterWaterElemental = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.GreaterWaterElemental,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Rare,
		spriteSheetId: "Elementals",
		spriteId: "GreaterWaterElemental",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(29, 999),
		characterCreationData: new CharacterCreationData("GreaterWaterElemental", EntityClass.GreaterWaterElemental, Race.Elemental),
		equipmentSetup: EquipmentSetup.GreaterWaterElemental,
		talentIds: new Talent[]{
			TalentRepository.FireVulnerability,
			TalentRepository.ManaCompressionIII
		}
	).WithSpells(new SpellTemplate[]{
		SpellRepository.WaterShield,
		SpellRepository.WaterSplash,
		SpellRepository.FrostBolt
	}, new int[]{
		4,
		2,
		4
	 }).SetSpecificSummonFX(BaseSpecialEffect.Id.SUMMON_WATER_ELEMENTAL).WithTalkPhrases(new string[]{
		"npc.talk.LesserWaterElemental.1",
		"npc.talk.LesserWaterElemental.2"
	}).SetChampionBaseConfiguration(NPCTemplate.CASTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.CASTER_CHAMPION_TALENT_OPTIONS).SetChampionPosibleSpellsConfiguration(NPCTemplate.WATER_ORIENTED_CHAMPION_SPELL_OPTIONS, NPCTemplate.WATER_ORIENTED_CHAMPION_SPELL_OPTIONS_LEVELS).SetDamageModifierByIncomingDamageType(
		bladeResist: 1f,
		pierceResist: 1.3f,
		bludgeonResist: 0.7f,
		magicResist: 0.7f
	);

	/// <summary>
	/// Elven archer with ArrowsCrystal as fixed ammunition. ElvenSoldier reuses
	/// EquipmentSetup.ElvenArcher.
	/// </summary>
	public static readonly NPCTemplate ElvenArcher = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.ElvenArcher,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Rare,
		spriteSheetId: "Elven",
		spriteId: "ElvenArcher",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(30, 999),
		characterCreationData: new CharacterCreationData("ElvenArcher", EntityClass.RareRanged, Race.ElvenNPC),
		equipmentSetup: EquipmentSetup.ElvenArcher.AndEquip(ItemRepository.MediumArmor3),
		talentIds: new Talent[]{
			TalentRepository.ShockingShotNPC,
			TalentRepository.DirtyShotII,
			TalentRepository.GreatAgilityII
		}
	).SetSpecificAmmo(
		ItemRepository.ArrowsCrystal
	).SetChampionBaseConfiguration(NPCTemplate.FIGHTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.ARCHER_CHAMPION_TALENT_OPTIONS).SetDamageModifierByIncomingDamageType(
		bladeResist: 1f,
		pierceResist: 1f,
		bludgeonResist: 1.1f,
		magicResist: 1.1f
	);

	/// <summary>
	/// Shadow fiend whose setup chains four AndEquip calls: ShadowsteelCap, ShadowsteelLegGuards,
	/// ShadowsteelPlateMail and HeavyArmor3.
	/// </summary>
	public static readonly NPCTemplate GreaterShadowFiend = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.GreaterShadowFiend,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Uncommon,
		spriteSheetId: "Shadows",
		spriteId: "GreaterShadowFiend",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(31, 999),
		characterCreationData: new CharacterCreationData("GreaterShadowFiend", EntityClass.RareMelee, Race.Shadow),
		equipmentSetup: EquipmentSetup.GreaterShadowFiend.AndEquip(ItemRepository.ShadowsteelCap).AndEquip(ItemRepository.ShadowsteelLegGuards).AndEquip(ItemRepository.ShadowsteelPlateMail).AndEquip(ItemRepository.HeavyArmor3),
		talentIds: new Talent[]{
			TalentRepository.GreatStrengthI,
			TalentRepository.NPCDisarmII,
			TalentRepository.EnrageII
		}
	).SetSpecificSummonFX(BaseSpecialEffect.Id.SUMMON_UNDEAD).SetChampionBaseConfiguration(NPCTemplate.FIGHTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.FIGHTER_CHAMPION_TALENT_OPTIONS);

	/// <summary>
	/// Drake that passes a (0, 0.3) Vector2 to MoveBody; RedDrake passes the same vector.
	/// </summary>
	public static readonly NPCTemplate GreenDrake = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.GreenDrake,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Rare,
		spriteSheetId: "Dragons",
		spriteId: "GreenDrake",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(32, 999),
		characterCreationData: new CharacterCreationData("GreenDrake", EntityClass.RareMelee, Race.Dragon),
		equipmentSetup: EquipmentSetup.GreenDrake.AndEquip(ItemRepository.NaturalArmor5),
		talentIds: new Talent[]{
			TalentRepository.FireImmunity,
			TalentRepository.DragonSkinI,
			TalentRepository.DragonBreathI
		}
	).MoveBody(new Vector2(0,0.3f)).SetChampionBaseConfiguration(NPCTemplate.FIGHTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.NONE_WEAPON_BASED_FIGHTER_CHAMPION_TALENT_OPTIONS);

	/// <summary>
	/// Greater ghoul with GhoulHungerII, CorrosiveSkinII and GreatStrengthII.
	/// </summary>
	public static readonly NPCTemplate GreaterGhoul = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.GreaterGhoul,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Rare,
		spriteSheetId: "Undead",
		spriteId: "GreaterGhoul",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(33, 999),
		characterCreationData: new CharacterCreationData("GreaterGhoul", EntityClass.RareMelee, Race.Undead),
		equipmentSetup: EquipmentSetup.GreaterGhoul.AndEquip(ItemRepository.NaturalArmor5),
		talentIds: new Talent[]{
			TalentRepository.GhoulHungerII,
			TalentRepository.CorrosiveSkinII,
			TalentRepository.GreatStrengthII,
			TalentRepository.OtwokPoisonImmunity
		}
	).SetChampionBaseConfiguration(NPCTemplate.FIGHTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.FIGHTER_CHAMPION_TALENT_OPTIONS);

	/// <summary>
	/// Mummy with damage factors blade 1, pierce 1.1, bludgeon 0.9 and magic 1.
	/// </summary>
	public static readonly NPCTemplate Mummy = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.Mummy,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Uncommon,
		spriteSheetId: "Undead",
		spriteId: "Mummy",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(34, 999),
		characterCreationData: new CharacterCreationData("Mummy", EntityClass.UnCommonMelee, Race.Undead),
		equipmentSetup: EquipmentSetup.Mummy.AndEquip(ItemRepository.NaturalArmor4),
		talentIds: new Talent[]{
			TalentRepository.GreatConstitutionI,
			TalentRepository.OtwokPoisonImmunity
		}
	).SetChampionBaseConfiguration(NPCTemplate.FIGHTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.NONE_WEAPON_BASED_FIGHTER_CHAMPION_TALENT_OPTIONS).SetDamageModifierByIncomingDamageType(
		bladeResist: 1f,
		pierceResist: 1.1f,
		bludgeonResist: 0.9f,
		magicResist: 1f
	);

	/// <summary>
	/// Minotaur on EquipmentSetup.Minotaour plus HeavyArmor3, with four fighter talents.
	/// </summary>
	public static readonly NPCTemplate Minotaur = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.Minotaur,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Rare,
		spriteSheetId: "Minotaurs",
		spriteId: "Minotaur",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(35, 999),
		characterCreationData: new CharacterCreationData("Minotaur", EntityClass.RareMelee, Race.Minotaur),
		equipmentSetup: EquipmentSetup.Minotaour.AndEquip(ItemRepository.HeavyArmor3),
		talentIds: new Talent[]{
			TalentRepository.GreatStrengthIII,
			TalentRepository.LeapAttackII,
			TalentRepository.NPCDisarmII,
			TalentRepository.WhirlwindAttackII
		}
	).SetChampionBaseConfiguration(NPCTemplate.FIGHTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.FIGHTER_CHAMPION_TALENT_OPTIONS).SetDamageModifierByIncomingDamageType(
		bladeResist: 1f,
		pierceResist: 1f,
		bludgeonResist: 1.1f,
		magicResist: 1.1f
	);

	/// <summary>
	/// The only Epic-tier template here with a depth range other than (-1, -1). It has four spells
	/// paired 3, 6, 3 and 5 and six talents.
	/// </summary>
	public static readonly NPCTemplate Dryad = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.Dryad,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Epic,
		spriteSheetId: "Plants",
		spriteId: "Dryad",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(36, 999),
		characterCreationData: new CharacterCreationData("Dryad", EntityClass.RareCaster, Race.Plant),
		equipmentSetup: EquipmentSetup.Dryad.AndEquip(ItemRepository.NaturalArmor2),
		talentIds: new Talent[]{
			TalentRepository.OtwokPoisonImmunity,
			TalentRepository.FireVulnerability,
			TalentRepository.GreatIntelligenceIII,
			TalentRepository.GreatFateIII,
			TalentRepository.ManaCompressionIII,
			TalentRepository.GreatSpellPowerII
		}
	).WithSpells(new SpellTemplate[]{
		SpellRepository.RaiseVineWall,
		SpellRepository.NatureRegeneration,
		SpellRepository.BarkSkin,
		SpellRepository.TharandumSunBolt
	}, new int[]{
		3,
		6,
		3,
		5
	}).SetChampionBaseConfiguration(NPCTemplate.CASTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.CASTER_CHAMPION_TALENT_OPTIONS).SetChampionPosibleSpellsConfiguration(NPCTemplate.DEFAULT_CHAMPION_SPELL_OPTIONS, NPCTemplate.DEFAULT_CHAMPION_SPELL_OPTIONS_LEVELS).SetDamageModifierByIncomingDamageType(
		bladeResist: 1f,
		pierceResist: 1f,
		bludgeonResist: 1.1f,
		magicResist: 1.1f
	);

	/// <summary>
	/// Greater wraith casting MagicMissiles paired with 5, DimensionalShatter paired with 3 and
	/// FrostBolt paired with 4.
	/// </summary>
	public static readonly NPCTemplate GreaterWraith = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.GreaterWraith,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Rare,
		spriteSheetId: "Undead",
		spriteId: "GreaterWraith",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(37, 999),
		characterCreationData: new CharacterCreationData("GreaterWraith", EntityClass.RareCaster, Race.Undead),
		equipmentSetup: EquipmentSetup.GreaterWraith.AndEquip(ItemRepository.LightArmor3),
		talentIds: new Talent[]{
			TalentRepository.EtherealI,
			TalentRepository.ManaCompressionIII,
			TalentRepository.EnhancedArcaneWeaveII,
			TalentRepository.OtwokPoisonImmunity
		}
	).SetSpecificSummonFX(BaseSpecialEffect.Id.SUMMON_UNDEAD).WithSpells(new SpellTemplate[]{
		SpellRepository.MagicMissiles,
		SpellRepository.DimensionalShatter,
		SpellRepository.FrostBolt
	}, new int[]{
		5,
		3,
		4
	}).SetChampionBaseConfiguration(NPCTemplate.CASTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.CASTER_CHAMPION_TALENT_OPTIONS).SetChampionPosibleSpellsConfiguration(NPCTemplate.DEFAULT_CHAMPION_SPELL_OPTIONS, NPCTemplate.DEFAULT_CHAMPION_SPELL_OPTIONS_LEVELS).SetDamageModifierByIncomingDamageType(
		bladeResist: 1f,
		pierceResist: 1f,
		bludgeonResist: 0.9f,
		magicResist: 1.1f
	);

	/// <summary>
	/// Drake with seven talents and the same MoveBody vector as GreenDrake.
	/// </summary>
	public static readonly NPCTemplate RedDrake = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.RedDrake,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Rare,
		spriteSheetId: "Dragons",
		spriteId: "RedDrake",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(38, 999),
		characterCreationData: new CharacterCreationData("RedDrake", EntityClass.RareMelee, Race.Dragon),
		equipmentSetup: EquipmentSetup.RedDrake.AndEquip(ItemRepository.NaturalArmor6),
		talentIds: new Talent[]{
			TalentRepository.FireImmunity,
			TalentRepository.DragonSkinII,
			TalentRepository.DragonBreathII,
			TalentRepository.GreatConstitutionIII,
			TalentRepository.GreatStrengthIII,
			TalentRepository.GreatFateI,
			TalentRepository.WarriorsResistanceTrainingI
		}
	).MoveBody(new Vector2(0,0.3f)).SetChampionBaseConfiguration(NPCTemplate.FIGHTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.NONE_WEAPON_BASED_FIGHTER_CHAMPION_TALENT_OPTIONS);

	/// <summary>
	/// Centaur archer with ArrowsShadow ammunition, CentaurMultishot, FlareShot and FastMovingII.
	/// </summary>
	public static readonly NPCTemplate CentaurArcher = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.CentaurArcher,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Rare,
		spriteSheetId: "Centaurs",
		spriteId: "CentaurArcher",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(39, 999),
		characterCreationData: new CharacterCreationData("CentaurArcher", EntityClass.RareRanged, Race.Centaur),
		equipmentSetup: EquipmentSetup.CentaurArcher.AndEquip(ItemRepository.MediumArmor3),
		talentIds: new Talent[]{
			TalentRepository.CentaurMultishot,
			TalentRepository.FastMovingII,
			TalentRepository.FlareShot,
			TalentRepository.GreatAgilityII,
			TalentRepository.GreatStrengthII
		}
	).SetSpecificAmmo(
		ItemRepository.ArrowsShadow
	).SetChampionBaseConfiguration(NPCTemplate.FIGHTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.ARCHER_CHAMPION_TALENT_OPTIONS).SetDamageModifierByIncomingDamageType(
		bladeResist: 1f,
		pierceResist: 1f,
		bludgeonResist: 1.1f,
		magicResist: 1.1f
	);

	/// <summary>
	/// Demon with six talents, including HezrouStench. It sets no damage factors.
	/// </summary>
	public static readonly NPCTemplate Hezrou = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.Hezrou,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Rare,
		spriteSheetId: "Demons",
		spriteId: "Hezrou",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(40, 999),
		characterCreationData: new CharacterCreationData("Hezrou", EntityClass.RareMelee, Race.Demon),
		equipmentSetup: EquipmentSetup.Hezrou.AndEquip(ItemRepository.HeavyArmor3),
		talentIds: new Talent[]{
			TalentRepository.GreatStrengthIII,
			TalentRepository.GreatConstitutionIII,
			TalentRepository.NPCDisarmII,
			TalentRepository.OtwokPoisonImmunity,
			TalentRepository.WarriorsResistanceTrainingII,
			TalentRepository.HezrouStench
		}
	).SetChampionBaseConfiguration(NPCTemplate.FIGHTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.FIGHTER_CHAMPION_TALENT_OPTIONS);

	/// <summary>
	/// Boss with its own AI object, drop pair (3, 4), four spells paired 2, 3, 1 and 1, and a
	/// unique name. The appear action is null; only the destroy action does work.
	/// </summary>
	public static readonly NPCTemplate TheAncientEagleDruidTharandum = new NPCTemplateWithSpecificBody(
		npcTemplateId: NPCTemplate.Id.TheAncientEagleDruidTharandum,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Boss,
		spriteSheetId: "Bosses",
		spriteId: "TheAncientEagleDruidTharandum",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(-1, -1),
		characterCreationData: new CharacterCreationData("TheAncientEagleDruidTharandum", EntityClass.TheAncientEagleDruidTharandumBoss, Race.Animal),
		equipmentSetup: EquipmentSetup.TheAncientEagleDruidTharandum.AndEquip(ItemRepository.LightArmor2),
		talentIds: new Talent[]{
			TalentRepository.ShapeshiftToEagle,
			TalentRepository.ShapeshiftToHumanoid
		}
	).WithSpecificAIStrategy( new TheAncientEagleDruidTharandumAI() ).WithSpecificItemDropChance( 3,4 ).WithOnAppearAndOnDestroyActions(null, e => {
		// Fetches the meta info of the current level once. It is passed together with that level,
		// so the generator adds the change to the level where the boss died.
		LevelMetaInfo currentLevelMetaInfo = GameManager.instance.GetCurrentLevel().GetCorrespondingLevelMetaInfo();
		// Adds a level change at a location chosen by
		// Level.GetPosibleLocationLevelChangeCreatedByEntity from the boss's tile. It leads to the
		// id returned by GetHiddenGoesToLevelId. This uses AddLevelChange, not the one-way
		// world-map change that later bosses use.
		GameManager.instance.levelManager.levelGenerator.AddLevelChange(currentLevelMetaInfo, GameManager.instance.GetCurrentLevel(), Level.GetPosibleLocationLevelChangeCreatedByEntity(e.tile), currentLevelMetaInfo.GetHiddenGoesToLevelId());
	}).WithSpells( new SpellTemplate[]{
		SpellRepository.NatureRegeneration,
		SpellRepository.NaturesTwister,
		SpellRepository.SummonCraws,
		SpellRepository.TharandumSunBolt
	}, new int[]{
		2,
		3,
		1,
		1
	}).SetHasUniqueName();

	/// <summary>
	/// Registers under id CrawSpawn with ccd.name "BirdsSpawn". It shares the "BirdsSpawn" sprite
	/// with Craws and passes 9, 10 and 11 to DungeonDepthNPCAppearance.Range.
	/// </summary>
	public static readonly NPCTemplate BirdsSpawn = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.CrawSpawn,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Spawn,
		spriteSheetId: "Animals",
		spriteId: "BirdsSpawn",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(9, 10, 11),
		characterCreationData: new CharacterCreationData("BirdsSpawn", EntityClass.Spawn, Race.Animal),
		equipmentSetup: EquipmentSetup.BirdsSpawn
	).WithSpecificItemDropChance(0f,0f).SetChampionBaseConfiguration(NPCTemplate.FIGHTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.FLIGHT_CHAMPION_TALENT_OPTIONS);

	/// <summary>
	/// Epic merchant that adds the Enemy, Player and Insectoid factions and has both appear and
	/// destroy actions. Both actions start MagicianMerchantAppearDisappearFXCoroutine, so arrival
	/// and departure play the same effects.
	/// </summary>
	public static readonly NPCTemplate MagicianMerchant = new NPCTemplateWithSpecificBody(
		npcTemplateId: NPCTemplate.Id.MagicianMerchant,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Epic,
		spriteSheetId: "Human",
		spriteId: "MagicianMerchant",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(-1, -1),
		characterCreationData: new CharacterCreationData("MagicianMerchant", EntityClass.Merchant, Race.Human),
		equipmentSetup: EquipmentSetup.MagicianMerchantEquipment
	).WithSpecificFactionsInAdditionToObjects(new EntityFaction[]{EntityFaction.Enemy, EntityFaction.Player, EntityFaction.Insectoid}).WithOnAppearAndOnDestroyActions(caller => {
		// Notifies the current level first, then starts the effect coroutine through GameManager
		// with the merchant as its argument.
		GameManager.instance.GetCurrentLevel().NotifyOfMagicianMerchantAppearance(caller);
		GameManager.instance.DoEntityCoroutine(MagicianMerchantAppearDisappearFXCoroutine, caller);
		// In editor mode the level notice and the effect still run. Only the floating text and the
		// player status effect are skipped.
		if(!GameManager.instance.inEditorMode) {
			caller.uiDynamicWorldTextGroup.GenericInform("magician.merchant.appearance");
			// Outside editor mode this status effect is paired with the RemoveStatusEffect call in
			// the destroy action below.
			GameManager.instance.player.AddStatusEffect(StatusEffect.Id.MagicianMerchantPresent, true);
		}
	}, caller => {
		// Mirrors the appearance guard: the text and the status removal happen only outside editor
		// mode.
		if(!GameManager.instance.inEditorMode) {
			caller.uiDynamicWorldTextGroup.GenericInform("magician.merchant.disappearance");
			GameManager.instance.player.RemoveStatusEffect(StatusEffect.Id.MagicianMerchantPresent);
		}
		// The same coroutine plays on departure after the status effect is removed, and it lowers
		// the merchant's energy by 2000 again.
		GameManager.instance.DoEntityCoroutine(MagicianMerchantAppearDisappearFXCoroutine, caller);
	}).SetMerchant(33, 45, 1.5f, 0.3f, 553).WithSpells(new SpellTemplate[]{
		SpellRepository.TeleportRandomly,
		SpellRepository.LightningBolt
	}, new int[]{
		1,
		2
	});

	/// <summary>
	/// Boss with its own AI, drop pair (3, 4) and an empty destroy lambda. Unlike the other
	/// lieutenant bosses, killing it calls no IncShadowLieutenantsKilled here.
	/// MusicMood.PreludeSecondBossFight is set to play on engage.
	/// </summary>
	public static readonly NPCTemplate ShadowLieutenantKxarr = new NPCTemplateWithSpecificBody(
		npcTemplateId: NPCTemplate.Id.ShadowLieutenantKxarr,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Boss,
		spriteSheetId: "Bosses",
		spriteId: "ShadowLieutenantKxarr",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(-1, -1),
		characterCreationData: new CharacterCreationData("ShadowLieutenantKxarr", EntityClass.ShadowLieutenantKxarrBoss, Race.Shadow),
		equipmentSetup: EquipmentSetup.ShadowLieutenantKxarr.AndEquip(ItemRepository.HeavyArmor2),
		talentIds: new Talent[]{
			TalentRepository.ShadowLieutenantKxarrRegeneration,
			TalentRepository.NPCChargedHitII,
			TalentRepository.ShadowLieutenantKxarrScream,
			TalentRepository.ShadowStrikeII,
			TalentRepository.EnrageI
		}
	).WithSpecificAIStrategy( new ShadowLieutenantKxarrAI() ).WithSpecificItemDropChance( 2,3 ).WithOnAppearAndOnDestroyActions(null, e => {
	}).WithMusicOnEngage(MusicMood.PreludeSecondBossFight).SetHasUniqueName();

	/// <summary>
	/// Insectoid boss with SummonRoyalGuard and AcidBolt and the insectoid faction pair. It uses
	/// EntityClass.TheAncientEagleDruidTharandumBoss, the same class as Tharandum, so changes to
	/// that class affect both. Its destroy action only calls SetKilledInsectoidQueen on the player.
	/// </summary>
	public static readonly NPCTemplate InsectoidQueen = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.InsectoidQueen,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Boss,
		spriteSheetId: "Insects",
		spriteId: "InsectoidQueen",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(-1, -1),
		characterCreationData: new CharacterCreationData("InsectoidQueen", EntityClass.TheAncientEagleDruidTharandumBoss, Race.Insectoid),
		equipmentSetup: EquipmentSetup.InsectoidQueen.AndEquip(ItemRepository.NaturalArmor4),
		talentIds: new Talent[]{
			TalentRepository.InsectidQueenScale
		}
	).WithSpells( new SpellTemplate[]{
		SpellRepository.SummonRoyalGuard,
		SpellRepository.AcidBolt
	}, new int[]{
		2,
		2
	}).WithSpecificItemDropChance(3,4).WithSpecificFactionsInAdditionToObjects( new EntityFaction[]{EntityFaction.Insectoid, EntityFaction.ObjectInsectoid} ).WithOnAppearAndOnDestroyActions(null, e => GameManager.instance.player.SetKilledInsectoidQueen());

	/// <summary>
	/// Boss with its own AI and six talents. On destruction it counts a lieutenant kill, opens a
	/// one-way route to the world map at Coordinates(65, 20), then checks two quest requirements in
	/// turn. Each requirement may open the quest panel.
	/// </summary>
	public static readonly NPCTemplate ShadowArcherXindi = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.ShadowArcherXindi,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Boss,
		spriteSheetId: "Bosses",
		spriteId: "ShadowArcherXindi",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(-1, -1),
		characterCreationData: new CharacterCreationData("ShadowArcherXindi", EntityClass.ShadowArcherXindi, Race.Shadow),
		equipmentSetup: EquipmentSetup.ShadowArcherXindi.AndEquip(ItemRepository.MediumArmor2),
		talentIds: new Talent[]{
			TalentRepository.MultishotII,
			TalentRepository.FlareShot,
			TalentRepository.ShotAndJumpII,
			TalentRepository.ThrowShadowNetsII,
			TalentRepository.PoisonShotII,
			TalentRepository.JumpOver
		}
	).WithSpecificAIStrategy( new ShadowArcherXindiAI() ).WithSpecificItemDropChance( 3,4 ).WithOnAppearAndOnDestroyActions(null, e => {
		// Counted first, so the increment happens whether or not either requirement below is
		// already complete.
		GameManager.instance.currentGameInfo.IncShadowLieutenantsKilled();
		LevelMetaInfo currentLevelMetaInfo = GameManager.instance.GetCurrentLevel().GetCorrespondingLevelMetaInfo();
		// One-way change of type WorldMap to "world_map" at Coordinates(65, 20), placed from the
		// boss's tile. ArcaneMistressMexi, YagxsorTheDevourer, ShadowConstruct and both dark
		// sisters make the same call with their own coordinates.
		GameManager.instance.levelManager.levelGenerator.AddOneWayLevelChange(currentLevelMetaInfo, GameManager.instance.GetCurrentLevel(), Level.GetPosibleLocationLevelChangeCreatedByEntity(e.tile), "world_map", new Coordinates(65, 20), LevelChange.LvlChangeType.WorldMap);
		// The completed check stops a later run of this action from marking the requirement again
		// and reopening the panel. Both blocks below follow this pattern: guard, mark, then show
		// the quest.
		if(!DestroyTheBarriersExploreFendorQuestRequirement.CheckIfCompleted(GameManager.instance.player)) {
			DestroyTheBarriersExploreFendorQuestRequirement.CheckAsCompletedForEntity(GameManager.instance.player);

			BaseQuest quest = GameManager.instance.player.GetQuestByType(BaseQuest.QuestType.DestroyTheBarriers);
			// The panel opens only if the player holds a DestroyTheBarriers quest. The requirement
			// above is marked either way.
			if(quest != null) {
				GameManager.instance.uiHandler.uiExtendedGUI.ShowQuestsInfo();
				GameManager.instance.uiHandler.uiExtendedGUI.uiQuestsInfo.SelectQuest(quest.GetUniqueId());
			}
		}
		// Independent of the first block, so one kill can mark both requirements.
		if(!AttuningTheSealingGemQuestRequirement.CheckIfCompleted(GameManager.instance.player)) {
			AttuningTheSealingGemQuestRequirement.CheckAsCompletedForEntity(GameManager.instance.player);

			// The sealing-gem quest exists in a SageAlive and a SageDead variant. Alive is tried
			// first and Dead only when Alive is missing; every sealing-gem handler in this class
			// repeats this lookup.
			BaseQuest quest = GameManager.instance.player.GetQuestByType(BaseQuest.QuestType.AttuningTheSealingGemSageAlive);
			if(quest == null) {
				quest = GameManager.instance.player.GetQuestByType(BaseQuest.QuestType.AttuningTheSealingGemSageDead);
			}
			if(quest != null) {
				GameManager.instance.uiHandler.uiExtendedGUI.ShowQuestsInfo();
				GameManager.instance.uiHandler.uiExtendedGUI.uiQuestsInfo.SelectQuest(quest.GetUniqueId());
			}
		}
	}).SetHasUniqueName();

	/// <summary>
	/// Boss with ten spells and ten ints paired by position, for example FireBall with 6 and
	/// SummonShadowArmy with 1, plus six talents. Its destroy action does the same kind of work as
	/// Xindi's, but inside an editor-mode check.
	/// </summary>
	public static readonly NPCTemplate ArcaneMistressMexi = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.ArcaneMistressMexi,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Boss,
		spriteSheetId: "Bosses",
		spriteId: "ArcaneMistressMexi",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(-1, -1),
		characterCreationData: new CharacterCreationData("ArcaneMistressMexi", EntityClass.ArcaneMistressMexi, Race.Shadow),
		equipmentSetup: EquipmentSetup.ArcaneMistressMexi.AndEquip(ItemRepository.LightArmor3),
		talentIds: new Talent[]{
			TalentRepository.EnhancedArcaneWeaveII,
			TalentRepository.ManaCompressionIII,
			TalentRepository.GreatFateII,
			TalentRepository.GreatIntelligenceIII,
			TalentRepository.StaffDamageEnchantments,
			TalentRepository.StaffRangeEnchantment
		}
	).WithSpells(new SpellTemplate[]{
		SpellRepository.FrostNova,
		SpellRepository.FrostBolt,
		SpellRepository.FireBall,
		SpellRepository.LightningBolt,
		SpellRepository.ChainLightning,
		SpellRepository.BlackHole,
		SpellRepository.BarkSkin,
		SpellRepository.SummonShadowArmy,
		SpellRepository.TeleportAway,
		SpellRepository.WindShield
	}, new int[]{
		4,
		4,
		6,
		5,
		5,
		5,
		6,
		1,
		3,
		2
	 }).WithSpecificItemDropChance(3,4).WithOnAppearAndOnDestroyActions(null, e => {
		// In editor mode nothing below runs: no kill count, no world-map route and no quest
		// update. Xindi's handler has no such guard.
		if(!GameManager.instance.inEditorMode) {
			GameManager.instance.currentGameInfo.IncShadowLieutenantsKilled();
			LevelMetaInfo currentLevelMetaInfo = GameManager.instance.GetCurrentLevel().GetCorrespondingLevelMetaInfo();
			// World-map route at Coordinates(76, 55). It is created before the requirement check,
			// so it exists even when the requirement was already complete.
			GameManager.instance.levelManager.levelGenerator.AddOneWayLevelChange(currentLevelMetaInfo, GameManager.instance.GetCurrentLevel(), Level.GetPosibleLocationLevelChangeCreatedByEntity(e.tile), "world_map", new Coordinates(76, 55), LevelChange.LvlChangeType.WorldMap);
			// Marks the elven-cities requirement and then shows whichever sealing-gem quest
			// variant the player holds.
			if(!AttuningTheSealingGemElvenCitiesRequirement.CheckIfCompleted(GameManager.instance.player)) {
				AttuningTheSealingGemElvenCitiesRequirement.CheckAsCompletedForEntity(GameManager.instance.player);

				BaseQuest quest = GameManager.instance.player.GetQuestByType(BaseQuest.QuestType.AttuningTheSealingGemSageAlive);
				if(quest == null) {
					quest = GameManager.instance.player.GetQuestByType(BaseQuest.QuestType.AttuningTheSealingGemSageDead);
				}
				if(quest != null) {
					GameManager.instance.uiHandler.uiExtendedGUI.ShowQuestsInfo();
					GameManager.instance.uiHandler.uiExtendedGUI.uiQuestsInfo.SelectQuest(quest.GetUniqueId());
				}
			}
		}
	}).SetHasUniqueName();

	/// <summary>
	/// Boss on the Player faction with three spells each paired with 2, seven talk keys and an
	/// empty destroy lambda. VoidWarlockLuxkes's destroy action searches the level for its ccd.name
	/// "OtwokSageMasterThunderLeaf", so renaming it changes that outcome.
	/// </summary>
	public static readonly NPCTemplate OtwokSageMasterThunderLeaf = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.OtwokSageMasterThunderLeaf,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Boss,
		spriteSheetId: "Bosses",
		spriteId: "OtwokSageMasterThunderLeaf",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(-1, -1),
		characterCreationData: new CharacterCreationData("OtwokSageMasterThunderLeaf", EntityClass.OtwokSageMasterThunderLeaf, Race.Otwok),
		equipmentSetup: EquipmentSetup.OtwokSageMasterThunderLeaf.AndEquip(ItemRepository.LightArmor2), 
		talentIds: new Talent[]{
			TalentRepository.OtwokFireVulnerability,
			TalentRepository.OtwokPoisonImmunity
		}
	).WithSpells(new SpellTemplate[]{
		SpellRepository.DivineAegis,
		SpellRepository.NatureRegeneration,
		SpellRepository.FrostBolt
	}, new int[]{
		2,
		2,
		2
	}).WithSpecificAIStrategy( new OtwokSageMasterThunderLeafAI() ).WithSpecificItemDropChance( 3,4 ).WithOnAppearAndOnDestroyActions(null, e => {
	}).WithSpecificFactionsInAdditionToObjects( new EntityFaction[]{EntityFaction.Player} ).WithTalkPhrases(new string[]{
		"npc.talk.OtwokSageMasterThunderLeaf.1",
		"npc.talk.OtwokSageMasterThunderLeaf.2",
		"npc.talk.OtwokSageMasterThunderLeaf.3",
		"npc.talk.OtwokSageMasterThunderLeaf.4",
		"npc.talk.OtwokSageMasterThunderLeaf.5",
		"npc.talk.OtwokSageMasterThunderLeaf.6",
		"npc.talk.OtwokSageMasterThunderLeaf.7"
	 }).SetHasUniqueName();

	/// <summary>
	/// Boss with five spells paired 1, 3, 3, 3 and 2. First sight shows the MAIN_BATTLE_OF_THE_SAGE
	/// card. Its destroy action builds the sealing-gem quest, whose variant depends on whether the
	/// sage is still in the level.
	/// </summary>
	public static readonly NPCTemplate VoidWarlockLuxkes = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.VoidWarlockLuxkes,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Boss,
		spriteSheetId: "Bosses",
		spriteId: "VoidWarlockLuxkes",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(-1, -1),
		characterCreationData: new CharacterCreationData("VoidWarlockLuxkes", EntityClass.VoidWarlockLuxkes, Race.Shadow),
		equipmentSetup: EquipmentSetup.VoidWarlockLuxkes.AndEquip(ItemRepository.MediumArmor2),
		talentIds: new Talent[]{
			TalentRepository.EnrageII,
			TalentRepository.NPCDisarmI
		}).WithSpells(new SpellTemplate[]{
		SpellRepository.SummonSmallShadowFiends,
		SpellRepository.MagicDeflectionShield,
		SpellRepository.PhysicalDeflectionShield,
		SpellRepository.BlackHole,
		SpellRepository.ShadowRay
	}, new int[]{
		1,
		3,
		3,
		3,
		2
	 }).WithSpecificAIStrategy( new VoidWarlockLuxkesAI() ).WithSpecificItemDropChance( 3,4 ).WithOnPlayerFirstViewAction( npc => {
		// Only the card id is passed; whether the card shows again is left to ShowStoryIfNeeded.
		GameManager.instance.storyManager.ShowStoryIfNeeded(StoryManager.StoryCardId.MAIN_BATTLE_OF_THE_SAGE);
	}).WithOnAppearAndOnDestroyActions(null, e => {
		GameManager.instance.currentGameInfo.IncShadowLieutenantsKilled();
		// Searches by the sage template's ccd.name. A null result selects the SageDead branch
		// below, and otwokSage.tile is only read in the other branch.
		Entity otwokSage = GameManager.instance.GetCurrentLevel().FindEntityByName(OtwokSageMasterThunderLeaf.ccd.name);
		// The requirement list is built fresh for every kill and given to the new quest below, in
		// the order the objects are added here.
		List<BaseQuestRequirement> requirements = new List<BaseQuestRequirement>();
		BaseQuest quest = null;
		requirements.Add(new AttuningTheSealingGemQuestRequirement());
		requirements.Add(new AttuningTheSealingGemSagesRequirement());
		requirements.Add(new AttuningTheSealingGemTandorRequirement());
		requirements.Add(new AttuningTheSealingGemPrunsenRequirement());
		requirements.Add(new AttuningTheSealingGemKruztumRequirement());
		requirements.Add(new AttuningTheSealingGemElvenCitiesRequirement());
		requirements.Add(new AttuningTheSealingGemSagesRequirement());
		// Same guard-mark-show pattern as the other bosses. The quest shown here is one the player
		// already holds, found before the local variable is replaced with the new quest.
		if(!AttuningTheSealingGemSagesRequirement.CheckIfCompleted(GameManager.instance.player)) {
			AttuningTheSealingGemSagesRequirement.CheckAsCompletedForEntity(GameManager.instance.player);

			quest = GameManager.instance.player.GetQuestByType(BaseQuest.QuestType.AttuningTheSealingGemSageAlive);
			if(quest == null) {
				quest = GameManager.instance.player.GetQuestByType(BaseQuest.QuestType.AttuningTheSealingGemSageDead);
			}
			if(quest != null) {
				GameManager.instance.uiHandler.uiExtendedGUI.ShowQuestsInfo();
				GameManager.instance.uiHandler.uiExtendedGUI.uiQuestsInfo.SelectQuest(quest.GetUniqueId());
			}
		}
		// Both reward entries are shared static objects from QuestRewardsRepository, placed in a
		// new list for each kill.
		List<BaseQuestReward> rewards = new List<BaseQuestReward>();
		rewards.Add(QuestRewardsRepository.AttuningTheSealingGemReward1);
		rewards.Add(QuestRewardsRepository.AttuningTheSealingGemReward2);
		// With the sage absent, the SageDead variant is built with false as its last argument;
		// with the sage present, SageAlive is built with true. Either way, quest now refers to
		// this new object, which is what AddQuest receives at the end.
		if(otwokSage == null) {
			quest = new AttuningTheSealQuest(BaseQuest.QuestType.AttuningTheSealingGemSageDead, requirements, rewards, false);
		} else {
			quest = new AttuningTheSealQuest(BaseQuest.QuestType.AttuningTheSealingGemSageAlive, requirements, rewards, true);

			LevelMetaInfo currentLevelMetaInfo = GameManager.instance.GetCurrentLevel().GetCorrespondingLevelMetaInfo();
			// Only in the SageAlive branch, where otwokSage is non-null, is its tile used to place
			// a level change to "TOWER_OF_THE_SAGES_VAULT".
			GameManager.instance.levelManager.levelGenerator.AddLevelChange(currentLevelMetaInfo, GameManager.instance.GetCurrentLevel(), Level.GetPosibleLocationLevelChangeCreatedByEntity(otwokSage.tile), "TOWER_OF_THE_SAGES_VAULT");
			// On any difficulty except Easy, keeping the sage alive also shows the DONT_DIE
			// achievement.
			if((GameManager.instance.player.GetDifficulty() != Difficulty.Easy)) {
				AchievementManager.Instance().ShowAchievementIfNeeded(AchievementManager.AchievementId.DONT_DIE);
			}
		}
		// The tower-of-sages requirement is marked after the quest is built and before AddQuest,
		// without opening the quest panel.
		if(!DestroyTheBarriersExploreTheTowerOfSagesRequirement.CheckIfCompleted(GameManager.instance.player)) {
			DestroyTheBarriersExploreTheTowerOfSagesRequirement.CheckAsCompletedForEntity(GameManager.instance.player);
		}
		// Adds the newly built quest with two true flags, after all requirement marking above has
		// finished.
		GameManager.instance.player.AddQuest(quest,true,true);
	}).SetHasUniqueName();

	/// <summary>
	/// Boss with a custom body, four talents including TossEntitity, drop pair (3, 4) and a unique
	/// name. It has no appear or destroy actions.
	/// </summary>
	public static readonly NPCTemplate ShadowGateKeeperGrom = new NPCTemplateWithSpecificBody(
		npcTemplateId: NPCTemplate.Id.ShadowGateKeeperGrom,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Boss,
		spriteSheetId: "Bosses",
		spriteId: "ShadowGateKeeperGrom",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(-1, -1),
		characterCreationData: new CharacterCreationData("ShadowGateKeeperGrom", EntityClass.ShadowGateKeeperGrom, Race.Shadow),
		equipmentSetup: EquipmentSetup.ShadowGateKeeperGrom.AndEquip(ItemRepository.HeavyArmor3),
		talentIds: new Talent[]{
			TalentRepository.ShadowGateKeeperCharge,
			TalentRepository.NPCChargedHitII,
			TalentRepository.EnrageII,
			TalentRepository.TossEntitity
		}
	).WithSpecificItemDropChance(3,4).SetHasUniqueName();
	
	/// <summary>
	/// Size-3 boss with nine talents and eleven spells paired 4, 4, 6, 5, 5, 5, 6, 4, 7, 6 and 5 by
	/// position. It passes ItemRepository.WindfuryTrident to WithSpecificItemDropIfAvailable. Its
	/// destroy action only shows an achievement.
	/// </summary>
	public static readonly NPCTemplate ElementalGuardian = new NPCTemplateWithSpecificBody(
		npcTemplateId: NPCTemplate.Id.ElementalGuardian,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Boss,
		spriteSheetId: "Bosses",
		spriteId: "ElementalGuardian",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(-1, -1),
		characterCreationData: new CharacterCreationData("ElementalGuardian", EntityClass.ElementalGuardian, Race.Elemental),
		equipmentSetup: EquipmentSetup.ElementalGuardian.AndEquip(ItemRepository.HeavyArmor2),
		talentIds: new Talent[]{
			TalentRepository.EnhancedArcaneWeaveII,
			TalentRepository.ManaCompressionIII,
			TalentRepository.GreatFateII,
			TalentRepository.GreatIntelligenceIII,
			TalentRepository.FireImmunity,
			TalentRepository.ColdInmunity,
			TalentRepository.ElectricalInmunity,
			TalentRepository.EtherealI,
			TalentRepository.GreaterEarthElementalCrust
		}
	).WithSpells(new SpellTemplate[]{
		SpellRepository.FrostNova,
		SpellRepository.FrostBolt,
		SpellRepository.FireBall,
		SpellRepository.LightningBolt,
		SpellRepository.ChainLightning,
		SpellRepository.WindShield,
		SpellRepository.SummonLesserElementals,
		SpellRepository.SummonGreaterElementals,
		SpellRepository.WaterShield,
		SpellRepository.NaturesTwister,
		SpellRepository.FallingBoulder
	}, new int[]{
		4,
		4,
		6,
		5,
		5,
		5,
		6,
		4,
		7,
		6,
		5
	 }).WithSpecificSize(3).SetHasUniqueName().WithSpecificItemDropChance(3,4).WithSpecificItemDropIfAvailable( ItemRepository.WindfuryTrident ).WithOnAppearAndOnDestroyActions(null, e => {
		// Shown on every difficulty, unlike DONT_DIE, INTERRUPT_THE_SHADOW and HALT_THE_SHADOW,
		// which are skipped on Easy.
		AchievementManager.Instance().ShowAchievementIfNeeded(AchievementManager.AchievementId.THE_ELEMENTAL_AMBASSADOR);
	});

	/// <summary>
	/// Registers under ccd.name "ArensalArensalMerchant", not "ArensalMerchant", so name lookups
	/// need the longer string. It is static until engaged, casts SummonTownGuard paired with 3, and
	/// passes six values to SetMerchant.
	/// </summary>
	public static readonly NPCTemplate ArensalMerchant = new NPCTemplateWithSpecificBody(
		npcTemplateId: NPCTemplate.Id.ArensalMerchant,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Epic,
		spriteSheetId: "Human",
		spriteId: "ArensalMerchant",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(-1, -1),
		characterCreationData: new CharacterCreationData("ArensalArensalMerchant", EntityClass.Merchant, Race.Human),
		equipmentSetup: EquipmentSetup.ArensalMerchantEquipment
	).WithSpecificFactionsInAdditionToObjects(new EntityFaction[]{EntityFaction.Enemy, EntityFaction.Player})
		.WithSpells(new SpellTemplate[]{
			SpellRepository.SummonTownGuard
		}, new int[]{
			3
		 }).SetStaticTillEngaged().SetMerchant(20, 42, 1.6f, 0.3f, 2703, 3);
	
	/// <summary>
	/// First of four villagers that differ only in id, sprite, ccd.name and their four talk keys.
	/// All four share EquipmentSetup.Villager, the Enemy and Player factions and the CommonMelee
	/// class.
	/// </summary>
	public static readonly NPCTemplate ArensalVillagerMale1 = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.ArensalVillagerMale1,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Common,
		spriteSheetId: "Human",
		spriteId: "VillagerMale1",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(-1, -1),
		characterCreationData: new CharacterCreationData("ArensalVillagerMale1", EntityClass.CommonMelee, Race.Human),
		equipmentSetup: EquipmentSetup.Villager
	).WithSpecificFactionsInAdditionToObjects(new EntityFaction[]{EntityFaction.Enemy, EntityFaction.Player}).WithTalkPhrases(new string[]{
		"npc.talk.ArensalVillagerMale1.1",
		"npc.talk.ArensalVillagerMale1.2",
		"npc.talk.ArensalVillagerMale1.3",
		"npc.talk.ArensalVillagerMale1.4"
	});

	/// <summary>
	/// Second villager; see ArensalVillagerMale1 for the shared settings.
	/// </summary>
	public static readonly NPCTemplate ArensalVillagerMale2 = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.ArensalVillagerMale2,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Common,
		spriteSheetId: "Human",
		spriteId: "VillagerMale2",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(-1, -1),
		characterCreationData: new CharacterCreationData("ArensalVillagerMale2", EntityClass.CommonMelee, Race.Human),
		equipmentSetup: EquipmentSetup.Villager
	).WithSpecificFactionsInAdditionToObjects(new EntityFaction[]{EntityFaction.Enemy, EntityFaction.Player}).WithTalkPhrases(new string[]{
		"npc.talk.ArensalVillagerMale2.1",
		"npc.talk.ArensalVillagerMale2.2",
		"npc.talk.ArensalVillagerMale2.3",
		"npc.talk.ArensalVillagerMale2.4"
	});

	/// <summary>
	/// Third villager, same layout as the two male villagers.
	/// </summary>
	public static readonly NPCTemplate ArensalVillagerFemale1 = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.ArensalVillagerFemale1,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Common,
		spriteSheetId: "Human",
		spriteId: "VillagerFemale1",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(-1, -1),
		characterCreationData: new CharacterCreationData("ArensalVillagerFemale1", EntityClass.CommonMelee, Race.Human),
		equipmentSetup: EquipmentSetup.Villager
	).WithSpecificFactionsInAdditionToObjects(new EntityFaction[]{EntityFaction.Enemy, EntityFaction.Player}).WithTalkPhrases(new string[]{
		"npc.talk.ArensalVillagerFemale1.1",
		"npc.talk.ArensalVillagerFemale1.2",
		"npc.talk.ArensalVillagerFemale1.3",
		"npc.talk.ArensalVillagerFemale1.4"
	});

	/// <summary>
	/// Fourth villager, same layout again with its own sprite and talk keys.
	/// </summary>
	public static readonly NPCTemplate ArensalVillagerFemale2 = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.ArensalVillagerFemale2,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Common,
		spriteSheetId: "Human",
		spriteId: "VillagerFemale2",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(-1, -1),
		characterCreationData: new CharacterCreationData("ArensalVillagerFemale2", EntityClass.CommonMelee, Race.Human),
		equipmentSetup: EquipmentSetup.Villager
	).WithSpecificFactionsInAdditionToObjects(new EntityFaction[]{EntityFaction.Enemy, EntityFaction.Player}).WithTalkPhrases(new string[]{
		"npc.talk.ArensalVillagerFemale2.1",
		"npc.talk.ArensalVillagerFemale2.2",
		"npc.talk.ArensalVillagerFemale2.3",
		"npc.talk.ArensalVillagerFemale2.4"
	});

	/// <summary>
	/// Mayor that is static until engaged, with four talk keys and a special interaction that
	/// advances the DestroyTheBarriers quest for whoever interacts.
	/// </summary>
	public static readonly NPCTemplate ArensalVillageMayor = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.ArensalVillageMayor,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Common,
		spriteSheetId: "Human",
		spriteId: "VillageMayor",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(-1, -1),
		characterCreationData: new CharacterCreationData("ArensalVillageMayor", EntityClass.RareMelee, Race.Human),
		equipmentSetup: EquipmentSetup.VillageMayor
	).WithSpecificFactionsInAdditionToObjects(new EntityFaction[]{EntityFaction.Enemy, EntityFaction.Player}).SetStaticTillEngaged().WithTalkPhrases(new string[]{
		"npc.talk.ArensalVillageMayor.1",
		"npc.talk.ArensalVillageMayor.2",
		"npc.talk.ArensalVillageMayor.3",
		"npc.talk.ArensalVillageMayor.4"
	}).WithSpecialInteraction((NPC, interactor) => {
		// Only the first qualifying interaction marks the requirement; later interactions find it
		// completed and skip the block.
		if(!DestroyTheBarriersRequirement.CheckIfCompleted(interactor)) {
			DestroyTheBarriersRequirement.CheckAsCompletedForEntity(interactor);
			// The requirement is marked for any interactor, but the quest panel opens only when
			// that interactor is a Player that holds the quest.
			if(interactor is Player) {
				BaseQuest quest = ((Player) interactor).GetQuestByType(BaseQuest.QuestType.DestroyTheBarriers);
				if(quest != null) {
					GameManager.instance.uiHandler.uiExtendedGUI.ShowQuestsInfo();
					GameManager.instance.uiHandler.uiExtendedGUI.uiQuestsInfo.SelectQuest(quest.GetUniqueId());
				}
			}
		}
	});

	/// <summary>
	/// Guard on the Player faction, static until engaged, with ColossalStrikeI and two talk keys.
	/// </summary>
	public static readonly NPCTemplate TownsGuard = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.TownsGuard,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Uncommon,
		spriteSheetId: "Human",
		spriteId: "TownsGuard",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(-1, -1),
		characterCreationData: new CharacterCreationData("TownsGuard", EntityClass.UnCommonMelee, Race.Human),
		equipmentSetup: EquipmentSetup.TownsGuard.AndEquip(ItemRepository.HeavyArmor1),
		talentIds: new Talent[]{
			TalentRepository.ColossalStrikeI
		}
	).WithSpecificFactionsInAdditionToObjects(new EntityFaction[]{EntityFaction.Player}).SetStaticTillEngaged().WithTalkPhrases(new string[]{
		"npc.talk.TownsGuard.1",
		"npc.talk.TownsGuard.2"
	});

	/// <summary>
	/// Dwarf soldier whose setup appends seven shadow gear pieces. GeneralGrok and DwarvenMarksMan
	/// append the same seven in the same order.
	/// </summary>
	public static readonly NPCTemplate DwarfArmySoldier = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.DwarfArmySoldier,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Uncommon,
		spriteSheetId: "Dwarfs",
		spriteId: "DwarfArmySoldier",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(-1, -1),
		characterCreationData: new CharacterCreationData("DwarfArmySoldier", EntityClass.UnCommonMelee, Race.Dwarf),
		equipmentSetup: EquipmentSetup.DwarfArmySoldier.AndEquip(ItemRepository.ShadowWaistguard).AndEquip(ItemRepository.ShadowArmplate).AndEquip(ItemRepository.ShadowsteelFullPlate).AndEquip(ItemRepository.ShadowsteelHelmet).AndEquip(ItemRepository.ShadowsteelShoulderplates).AndEquip(ItemRepository.ShadowsteelBoots).AndEquip(ItemRepository.ShadowsteelLegPlates),
		talentIds: new Talent[]{
			TalentRepository.ColossalStrikeII,
			TalentRepository.LeapAttackII,
			TalentRepository.DwarfSturdiness
		}
	).WithSpecificFactionsInAdditionToObjects(new EntityFaction[]{EntityFaction.Player}).WithTalkPhrases(new string[]{
		"npc.talk.DwarfArmySoldier.1",
		"npc.talk.DwarfArmySoldier.2",
		"npc.talk.DwarfArmySoldier.3"
	});

	/// <summary>
	/// Epic dwarf general with DivineAegis paired with 3, ShieldBashII, the shared seven-piece
	/// shadow gear and a unique name.
	/// </summary>
	public static readonly NPCTemplate GeneralGrok = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.GeneralGrok,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Epic,
		spriteSheetId: "Dwarfs",
		spriteId: "GeneralGrok",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(-1, -1),
		characterCreationData: new CharacterCreationData("GeneralGrok", EntityClass.RareMelee, Race.Dwarf),
		equipmentSetup: EquipmentSetup.GeneralGrok.AndEquip(ItemRepository.ShadowWaistguard).AndEquip(ItemRepository.ShadowArmplate).AndEquip(ItemRepository.ShadowsteelFullPlate).AndEquip(ItemRepository.ShadowsteelHelmet).AndEquip(ItemRepository.ShadowsteelShoulderplates).AndEquip(ItemRepository.ShadowsteelBoots).AndEquip(ItemRepository.ShadowsteelLegPlates),
		talentIds: new Talent[]{
			TalentRepository.ColossalStrikeIII,
			TalentRepository.LeapAttackIII,
			TalentRepository.ShieldBashII,
			TalentRepository.DwarfSturdiness
		}
	).WithSpells(new SpellTemplate[]{
		SpellRepository.DivineAegis
	}, new int[]{
		3
	}).WithSpecificFactionsInAdditionToObjects(new EntityFaction[]{EntityFaction.Player}).WithTalkPhrases(new string[]{
		"npc.talk.GeneralGrok.1",
		"npc.talk.GeneralGrok.2",
		"npc.talk.GeneralGrok.3",
		"npc.talk.GeneralGrok.4"
	}).SetHasUniqueName();

	/// <summary>
	/// Marksman with six talents, including DwarfMarksmanUnsaddleOnDeath and DragonBreathII, and
	/// the shared shadow gear chain.
	/// </summary>
	public static readonly NPCTemplate DwarvenMarksMan = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.DwarvenMarksMan,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Rare,
		spriteSheetId: "Dwarfs",
		spriteId: "DwarvenMarksMan",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(-1, -1),
		characterCreationData: new CharacterCreationData("DwarvenMarksMan", EntityClass.RareRanged, Race.Dwarf),
		equipmentSetup: EquipmentSetup.DwarvenMarksMan.AndEquip(ItemRepository.ShadowWaistguard).AndEquip(ItemRepository.ShadowArmplate).AndEquip(ItemRepository.ShadowsteelFullPlate).AndEquip(ItemRepository.ShadowsteelHelmet).AndEquip(ItemRepository.ShadowsteelShoulderplates).AndEquip(ItemRepository.ShadowsteelBoots).AndEquip(ItemRepository.ShadowsteelLegPlates),
		talentIds: new Talent[]{
			TalentRepository.GreatAgilityII,
			TalentRepository.GreatFateII,
			TalentRepository.DwarfSturdiness,
			TalentRepository.DwarfMarksmanUnsaddleOnDeath,
			TalentRepository.GreatConstitutionIII,
			TalentRepository.DragonBreathII
		}
	).WithSpecificFactionsInAdditionToObjects(new EntityFaction[]{EntityFaction.Player}).WithTalkPhrases(new string[]{
		"npc.talk.DwarvenMarksMan.1",
		"npc.talk.DwarvenMarksMan.2",
		"npc.talk.DwarvenMarksMan.3"
	});

	/// <summary>
	/// Built on ElvenArcher's setup plus HeavyArmor3 and ArrowsShadow, adding ElvesSight and the
	/// Player faction.
	/// </summary>
	public static readonly NPCTemplate ElvenSoldier = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.ElvenSoldier,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Uncommon,
		spriteSheetId: "Elven",
		spriteId: "ElvenSoldier",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(-1, -1),
		characterCreationData: new CharacterCreationData("ElvenSoldier", EntityClass.RareRanged, Race.ElvenNPC),
		equipmentSetup: EquipmentSetup.ElvenArcher.AndEquip(ItemRepository.HeavyArmor3),
		talentIds: new Talent[]{
			TalentRepository.ShockingShotNPC,
			TalentRepository.DirtyShotII,
			TalentRepository.ElvesSight,
			TalentRepository.GreatAgilityII
		}
	).SetSpecificAmmo(
		ItemRepository.ArrowsShadow
	).SetChampionBaseConfiguration(NPCTemplate.FIGHTER_BASE_CHAMPION_OPTIONS).SetChampionPosibleTalentsConfiguration(NPCTemplate.ARCHER_CHAMPION_TALENT_OPTIONS).WithSpecificFactionsInAdditionToObjects(new EntityFaction[]{EntityFaction.Player}).WithTalkPhrases(new string[]{
		"npc.talk.ElvenSoldier.1",
		"npc.talk.ElvenSoldier.2",
		"npc.talk.ElvenSoldier.3"
	});

	/// <summary>
	/// Weapon merchant whose seventh SetMerchant argument is an ItemType array of Ammo,
	/// RangedWeapon, TwoHandedWeapon, OneHandedWeapon and Staff. The potion merchant passes Potion,
	/// Scroll and Wand; the general merchant passes no array.
	/// </summary>
	public static readonly NPCTemplate VinscianCaravanWeaponMerchant = new NPCTemplateWithSpecificBody(
		npcTemplateId: NPCTemplate.Id.VinscianCaravanWeaponMerchant,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Epic,
		spriteSheetId: "VinscianNPC",
		spriteId: "VinscianCaravanWeaponMerchant",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(-1, -1), 
		characterCreationData: new CharacterCreationData("VinscianCaravanWeaponMerchant", EntityClass.Merchant, Race.VinscianNPC),
		equipmentSetup: EquipmentSetup.VinscianCaravanWeaponMerchant,
		talentIds: new Talent[]{
			TalentRepository.LeapAttackIII,
			TalentRepository.AssassinsSprintIII,
			TalentRepository.ColossalStrikeIII
		}
	).SetStaticTillEngaged().WithSpecificFactionsInAdditionToObjects(new EntityFaction[]{EntityFaction.Enemy, EntityFaction.Player}).SetMerchant(20, 42, 1.6f, 0.3f, 508, 22, new ItemType[] {
		ItemType.Ammo,
		ItemType.RangedWeapon,
		ItemType.TwoHandedWeapon,
		ItemType.OneHandedWeapon,
		ItemType.Staff
	}).SetHasUniqueName();

	/// <summary>
	/// Potion merchant with the same first four SetMerchant values as the weapon merchant and its
	/// own three talents.
	/// </summary>
	public static readonly NPCTemplate VinscianCaravanPotionMerchant = new NPCTemplateWithSpecificBody(
		npcTemplateId: NPCTemplate.Id.VinscianCaravanPotionMerchant,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Epic,
		spriteSheetId: "VinscianNPC",
		spriteId: "VinscianCaravanPotionMerchant",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(-1, -1),
		characterCreationData: new CharacterCreationData("VinscianCaravanPotionMerchant", EntityClass.Merchant, Race.VinscianNPC),
		equipmentSetup: EquipmentSetup.VinscianCaravanPotionMerchant,
		talentIds: new Talent[]{
			TalentRepository.AssesinEnergyBoostII,
			TalentRepository.ChampionPoisonWeapon,
			TalentRepository.ConfuseEnemyNPC
		}
	).SetStaticTillEngaged().WithSpecificFactionsInAdditionToObjects(new EntityFaction[]{EntityFaction.Enemy, EntityFaction.Player}).SetMerchant(20, 42, 1.6f, 0.3f, 505, 22, new ItemType[] {
		ItemType.Potion,
		ItemType.Scroll,
		ItemType.Wand
	}).SetHasUniqueName();

	/// <summary>
	/// General merchant casting NaturesTwister and LightningBolt, both paired with 5, with no
	/// ItemType array.
	/// </summary>
	public static readonly NPCTemplate VinscianCaravanGeneralMerchant = new NPCTemplateWithSpecificBody(
		npcTemplateId: NPCTemplate.Id.VinscianCaravanGeneralMerchant,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Epic,
		spriteSheetId: "VinscianNPC",
		spriteId: "VinscianCaravanGeneralMerchant",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(-1, -1),
		characterCreationData: new CharacterCreationData("VinscianCaravanGeneralMerchant", EntityClass.Merchant, Race.VinscianNPC),
		equipmentSetup: EquipmentSetup.VinscianCaravanGeneralMerchant
	).SetStaticTillEngaged().WithSpells(new SpellTemplate[]{
		SpellRepository.NaturesTwister,
		SpellRepository.LightningBolt
	}, new int[]{
		5,
		5
	}).WithSpecificFactionsInAdditionToObjects(new EntityFaction[]{EntityFaction.Enemy, EntityFaction.Player}).SetMerchant(20, 42, 1.6f, 0.3f, 507, 22).SetHasUniqueName();

	/// <summary>
	/// Camp merchant on the VinscianNPC sprite sheet with the ElvenNPC race, the Player faction
	/// only, and SetMerchant values 30, 45, 1.6, 0.3, 607 and 35.
	/// </summary>
	public static readonly NPCTemplate ElvenArmyCampMerchant = new NPCTemplateWithSpecificBody(
		npcTemplateId: NPCTemplate.Id.ElvenArmyCampMerchant,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Epic,
		spriteSheetId: "VinscianNPC",
		spriteId: "ElvenArmyCampMerchant",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(-1, -1),
		characterCreationData: new CharacterCreationData("ElvenArmyCampMerchant", EntityClass.Merchant, Race.ElvenNPC),
		equipmentSetup: EquipmentSetup.ElvenArmyCampMerchant
	).SetStaticTillEngaged().WithSpells(new SpellTemplate[]{
		SpellRepository.TeleportAway,
		SpellRepository.FrostBolt
	}, new int[]{
		3,
		5
	}).WithSpecificFactionsInAdditionToObjects(new EntityFaction[]{EntityFaction.Player}).SetMerchant(30, 45, 1.6f, 0.3f, 607, 35).SetHasUniqueName();

	/// <summary>
	/// Caravan leader with three spells all paired with 6 and four talk keys. The talent array ends
	/// with a trailing comma, which C# accepts.
	/// </summary>
	public static readonly NPCTemplate VinscianCaravanLeader = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.VinscianCaravanLeader,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Rare,
		spriteSheetId: "VinscianNPC",
		spriteId: "VinscianCaravanLeader",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(-1, -1),
		characterCreationData: new CharacterCreationData("VinscianCaravanLeader", EntityClass.RareCaster, Race.VinscianNPC),
		equipmentSetup: EquipmentSetup.VinscianCaravanLeader,
		talentIds: new Talent[]{
			TalentRepository.ManaCompressionIII,
		}
	).WithSpells(new SpellTemplate[]{
		SpellRepository.SummonLesserElementals,
		SpellRepository.LightningBolt,
		SpellRepository.FrostBolt
	}, new int[]{
		6,
		6,
		6
	}).WithSpecificFactionsInAdditionToObjects(new EntityFaction[]{EntityFaction.Enemy, EntityFaction.Player}).SetStaticTillEngaged().WithTalkPhrases(new string[]{
		"npc.talk.VinscianCaravanLeader.1",
		"npc.talk.VinscianCaravanLeader.2",
		"npc.talk.VinscianCaravanLeader.3",
		"npc.talk.VinscianCaravanLeader.4"
	}).SetHasUniqueName();

	/// <summary>
	/// First of seven caravan folk that differ only in id, sprite, ccd.name and three talk keys
	/// each.
	/// </summary>
	public static readonly NPCTemplate VinscianCaravanFolk1 = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.VinscianCaravanFolk1,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Uncommon,
		spriteSheetId: "VinscianNPC",
		spriteId: "VinscianCaravanFolk1",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(-1, -1),
		characterCreationData: new CharacterCreationData("VinscianCaravanFolk1", EntityClass.UnCommonMelee, Race.VinscianNPC),
		equipmentSetup: EquipmentSetup.VinscianCaravanFolkMelee
	).WithSpecificFactionsInAdditionToObjects(new EntityFaction[]{EntityFaction.Enemy, EntityFaction.Player}).WithTalkPhrases(new string[]{
		"npc.talk.VinscianCaravanFolk1.1",
		"npc.talk.VinscianCaravanFolk1.2",
		"npc.talk.VinscianCaravanFolk1.3"
	}).SetHasUniqueName();

	public static readonly NPCTemplate VinscianCaravanFolk2 = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.VinscianCaravanFolk2,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Uncommon,
		spriteSheetId: "VinscianNPC",
		spriteId: "VinscianCaravanFolk2",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(-1, -1),
		characterCreationData: new CharacterCreationData("VinscianCaravanFolk2", EntityClass.UnCommonMelee, Race.VinscianNPC),
		equipmentSetup: EquipmentSetup.VinscianCaravanFolkMelee
	).WithSpecificFactionsInAdditionToObjects(new EntityFaction[]{EntityFaction.Enemy, EntityFaction.Player}).WithTalkPhrases(new string[]{
		"npc.talk.VinscianCaravanFolk2.1",
		"npc.talk.VinscianCaravanFolk2.2",
		"npc.talk.VinscianCaravanFolk2.3"
	}).SetHasUniqueName();

	/// <summary>
	/// Folk3 is the only caravan folk on EquipmentSetup.VinscianCaravanFolkStaff; the other six use
	/// the melee setup.
	/// </summary>
	public static readonly NPCTemplate VinscianCaravanFolk3 = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.VinscianCaravanFolk3,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Uncommon,
		spriteSheetId: "VinscianNPC",
		spriteId: "VinscianCaravanFolk3",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(-1, -1),
		characterCreationData: new CharacterCreationData("VinscianCaravanFolk3", EntityClass.UnCommonMelee, Race.VinscianNPC),
		equipmentSetup: EquipmentSetup.VinscianCaravanFolkStaff
	).WithSpecificFactionsInAdditionToObjects(new EntityFaction[]{EntityFaction.Enemy, EntityFaction.Player}).WithTalkPhrases(new string[]{
		"npc.talk.VinscianCaravanFolk3.1",
		"npc.talk.VinscianCaravanFolk3.2",
		"npc.talk.VinscianCaravanFolk3.3"
	}).SetHasUniqueName();

	public static readonly NPCTemplate VinscianCaravanFolk4 = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.VinscianCaravanFolk4,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Uncommon,
		spriteSheetId: "VinscianNPC",
		spriteId: "VinscianCaravanFolk4",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(-1, -1),
		characterCreationData: new CharacterCreationData("VinscianCaravanFolk4", EntityClass.UnCommonMelee, Race.VinscianNPC),
		equipmentSetup: EquipmentSetup.VinscianCaravanFolkMelee
	).WithSpecificFactionsInAdditionToObjects(new EntityFaction[]{EntityFaction.Enemy, EntityFaction.Player}).WithTalkPhrases(new string[]{
		"npc.talk.VinscianCaravanFolk4.1",
		"npc.talk.VinscianCaravanFolk4.2",
		"npc.talk.VinscianCaravanFolk4.3"
	}).SetHasUniqueName();

	public static readonly NPCTemplate VinscianCaravanFolk5 = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.VinscianCaravanFolk5,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Uncommon,
		spriteSheetId: "VinscianNPC",
		spriteId: "VinscianCaravanFolk5",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(-1, -1),
		characterCreationData: new CharacterCreationData("VinscianCaravanFolk5", EntityClass.UnCommonMelee, Race.VinscianNPC),
		equipmentSetup: EquipmentSetup.VinscianCaravanFolkMelee
	).WithSpecificFactionsInAdditionToObjects(new EntityFaction[]{EntityFaction.Enemy, EntityFaction.Player}).WithTalkPhrases(new string[]{
		"npc.talk.VinscianCaravanFolk5.1",
		"npc.talk.VinscianCaravanFolk5.2",
		"npc.talk.VinscianCaravanFolk5.3"
	}).SetHasUniqueName();

	public static readonly NPCTemplate VinscianCaravanFolk6 = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.VinscianCaravanFolk6,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Uncommon,
		spriteSheetId: "VinscianNPC",
		spriteId: "VinscianCaravanFolk6",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(-1, -1),
		characterCreationData: new CharacterCreationData("VinscianCaravanFolk6", EntityClass.UnCommonMelee, Race.VinscianNPC),
		equipmentSetup: EquipmentSetup.VinscianCaravanFolkMelee
	).WithSpecificFactionsInAdditionToObjects(new EntityFaction[]{EntityFaction.Enemy, EntityFaction.Player}).WithTalkPhrases(new string[]{
		"npc.talk.VinscianCaravanFolk6.1",
		"npc.talk.VinscianCaravanFolk6.2",
		"npc.talk.VinscianCaravanFolk6.3"
	}).SetHasUniqueName();

	public static readonly NPCTemplate VinscianCaravanFolk7 = new NPCTemplate(
		npcTemplateId: NPCTemplate.Id.VinscianCaravanFolk7,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Uncommon,
		spriteSheetId: "VinscianNPC",
		spriteId: "VinscianCaravanFolk7",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(-1, -1),
		characterCreationData: new CharacterCreationData("VinscianCaravanFolk7", EntityClass.UnCommonMelee, Race.VinscianNPC),
		equipmentSetup: EquipmentSetup.VinscianCaravanFolkMelee
	).WithSpecificFactionsInAdditionToObjects(new EntityFaction[]{EntityFaction.Enemy, EntityFaction.Player}).WithTalkPhrases(new string[]{
		"npc.talk.VinscianCaravanFolk7.1",
		"npc.talk.VinscianCaravanFolk7.2",
		"npc.talk.VinscianCaravanFolk7.3"
	}).SetHasUniqueName();

	/// <summary>
	/// Size-3 boss with four talents. Its appear action can cost it a quarter of its maximum hit
	/// points. Its destroy action advances the Tandor requirement, opens the world-map route and
	/// sets the level's virtual alive-enemy count to 200.
	/// </summary>
	public static readonly NPCTemplate YagxsorTheDevourer = new NPCTemplateWithSpecificBody(
		npcTemplateId: NPCTemplate.Id.YagxsorTheDevourer,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Boss,
		spriteSheetId: "Bosses",
		spriteId: "YagxsorTheDevourer",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(-1, -1),
		characterCreationData: new CharacterCreationData("YagxsorTheDevourer", EntityClass.YagxsorTheDevourer, Race.Shadow),
		equipmentSetup: EquipmentSetup.YagxsorTheDevourer.AndEquip(ItemRepository.NaturalArmor5),
		talentIds: new Talent[]{
			TalentRepository.YagxsorTheDevourerRegeneration,
			TalentRepository.YagxsorTheDevourerScream,
			TalentRepository.YagxorTheDevourerShadowPull,
			TalentRepository.YagxorTheDevourerGluttony
		}
	).WithSpecificItemDropChance(3,4).WithOnAppearAndOnDestroyActions(e => {
		// Both conditions must hold. Because && short-circuits, ContainsTriggerAndReset for
		// FROM_YAGXOR_THE_DEVOURER_INSIDE is evaluated only when
		// ChangeLevelIfNear.AbilityWasUsed(e) returns true.
		if(ChangeLevelIfNear.AbilityWasUsed(e) && GameManager.instance.levelManager.ContainsTriggerAndReset(LevelManager.FROM_YAGXOR_THE_DEVOURER_INSIDE)) {
			// Takes 25% of max HP and rounds it with Mathf.RoundToInt. For example, 400 gives 100,
			// and 130 gives 32.5, which rounds to the even value 32.
			int dmg = Mathf.RoundToInt(e.maxHitPoints * 0.25f);
			// Passes the player as the damage source, with DamageType.NoneResistable and
			// WeaponType.DamageType.NOT_PHYSICAL, and 0 and false for the remaining arguments.
			e.ReduceHitPoints( GameManager.instance.player, DamageType.NoneResistable, dmg, 0, false, WeaponType.DamageType.NOT_PHYSICAL );
		}
	}, e => {
		// Destroy action: counts the kill first, then handles the Tandor requirement with the
		// usual guard-mark-show pattern.
		GameManager.instance.currentGameInfo.IncShadowLieutenantsKilled();
		if(!AttuningTheSealingGemTandorRequirement.CheckIfCompleted(GameManager.instance.player)) {
			AttuningTheSealingGemTandorRequirement.CheckAsCompletedForEntity(GameManager.instance.player);

			BaseQuest quest = GameManager.instance.player.GetQuestByType(BaseQuest.QuestType.AttuningTheSealingGemSageAlive);
			if(quest == null) {
				quest = GameManager.instance.player.GetQuestByType(BaseQuest.QuestType.AttuningTheSealingGemSageDead);
			}
			if(quest != null) {
				GameManager.instance.uiHandler.uiExtendedGUI.ShowQuestsInfo();
				GameManager.instance.uiHandler.uiExtendedGUI.uiQuestsInfo.SelectQuest(quest.GetUniqueId());
			}
		}
		LevelMetaInfo currentLevelMetaInfo = GameManager.instance.GetCurrentLevel().GetCorrespondingLevelMetaInfo();
		// World-map route at Coordinates(45, 8), placed from the boss's tile.
		GameManager.instance.levelManager.levelGenerator.AddOneWayLevelChange(currentLevelMetaInfo, GameManager.instance.GetCurrentLevel(), Level.GetPosibleLocationLevelChangeCreatedByEntity(e.tile), "world_map", new Coordinates(45, 8), LevelChange.LvlChangeType.WorldMap);
		// Runs last, after the quest update and the route.
		GameManager.instance.GetCurrentLevel().SetVirtualAliveEnemyCount(200);
	}).WithSpecificSize(3).SetHasUniqueName();

	/// <summary>
	/// Size-3 boss that is static until engaged. Its destroy action advances the Kruztum
	/// requirement, sets the locked-dwarf choice and ticks two player modifiers before opening the
	/// world-map route.
	/// </summary>
	public static readonly NPCTemplate ShadowConstruct = new NPCTemplateWithSpecificBody(
		npcTemplateId: NPCTemplate.Id.ShadowConstruct,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Boss,
		spriteSheetId: "Bosses",
		spriteId: "ShadowConstruct",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(-1, -1),
		characterCreationData: new CharacterCreationData("ShadowConstruct", EntityClass.ShadowConstruct, Race.Shadow),
		equipmentSetup: EquipmentSetup.ShadowConstruct.AndEquip(ItemRepository.HeavyArmor3),
		talentIds: new Talent[]{
			TalentRepository.ShadowConstructFloorPounding,
			TalentRepository.ShadowConstructNailAttack,
			TalentRepository.ShadowConstructHitAround
		}
	).WithSpecificItemDropChance(3,4).WithOnAppearAndOnDestroyActions(null, e => {
		GameManager.instance.currentGameInfo.IncShadowLieutenantsKilled();
		if(!AttuningTheSealingGemKruztumRequirement.CheckIfCompleted(GameManager.instance.player)) {
			AttuningTheSealingGemKruztumRequirement.CheckAsCompletedForEntity(GameManager.instance.player);

			BaseQuest quest = GameManager.instance.player.GetQuestByType(BaseQuest.QuestType.AttuningTheSealingGemSageAlive);
			if(quest == null) {
				quest = GameManager.instance.player.GetQuestByType(BaseQuest.QuestType.AttuningTheSealingGemSageDead);
			}
			if(quest != null) {
				GameManager.instance.uiHandler.uiExtendedGUI.ShowQuestsInfo();
				GameManager.instance.uiHandler.uiExtendedGUI.uiQuestsInfo.SelectQuest(quest.GetUniqueId());
			}
		}
		// Overwrites lockedDwarfChoice with RemovePowerField whatever it held before. From then
		// on, LockedUpDwarfSage's first-view popup no longer opens.
		GameManager.instance.currentGameInfo.lockedDwarfChoice = StoryManager.LOCKED_DWARF_CHOICE.RemovePowerField;
		// Each modifier is fetched by type and id and ticked only if present, so the handler also
		// runs for a player without either modifier.
		ITemporalModifier modif = GameManager.instance.player.GetTemporalModifier(TemporalModifierType.ChangeDamageRecieved, ModifierId.KruztumShadowFieldEnemiesEnhancement);
		if(modif != null) {
			modif.TickStacks(GameManager.instance.player);
		}
		// Reuses modif for the second lookup: the damage-dealt modifier with the player-side id.
		modif = GameManager.instance.player.GetTemporalModifier(TemporalModifierType.ChangeDamageDealt, ModifierId.KruztumShadowFieldPlayerEnhancement);
		if(modif != null) {
			modif.TickStacks(GameManager.instance.player);
		}
		LevelMetaInfo currentLevelMetaInfo = GameManager.instance.GetCurrentLevel().GetCorrespondingLevelMetaInfo();
		// World-map route at Coordinates(39, 42), added after the modifiers are ticked.
		GameManager.instance.levelManager.levelGenerator.AddOneWayLevelChange(currentLevelMetaInfo, GameManager.instance.GetCurrentLevel(), Level.GetPosibleLocationLevelChangeCreatedByEntity(e.tile), "world_map", new Coordinates(39, 42), LevelChange.LvlChangeType.WorldMap);
	}).WithSpecificSize(3).SetStaticTillEngaged();

	/// <summary>
	/// Dark sister with four talents and an empty appear lambda. Its destroy action uses the same
	/// Prunsen requirement and the same Coordinates(35, 29) route as DarkSisterXisni.
	/// </summary>
	public static readonly NPCTemplate DarkSisterInsix = new NPCTemplateWithSpecificBody(
		npcTemplateId: NPCTemplate.Id.DarkSisterInsix,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Boss,
		spriteSheetId: "Bosses",
		spriteId: "DarkSisterInsix",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(-1, -1),
		characterCreationData: new CharacterCreationData("DarkSisterInsix", EntityClass.DarkSister, Race.Shadow),
		equipmentSetup: EquipmentSetup.DarkSisterEquipment.AndEquip(ItemRepository.MediumArmor3),
		talentIds: new Talent[]{
			TalentRepository.StealthIII,
			TalentRepository.AssassinsSprintIII,
			TalentRepository.BackstabII,
			TalentRepository.TargetWeakSpot
		}
	).WithSpecificItemDropChance(3,4).WithOnAppearAndOnDestroyActions(e => {
	}, e => {
		// The kill is counted before the requirement check, so each sister adds one.
		GameManager.instance.currentGameInfo.IncShadowLieutenantsKilled();
		if(!AttuningTheSealingGemPrunsenRequirement.CheckIfCompleted(GameManager.instance.player)) {
			AttuningTheSealingGemPrunsenRequirement.CheckAsCompletedForEntity(GameManager.instance.player);

			// Re-checks after marking and opens the quest panel only if the requirement now
			// reports completed. The Kruztum and Tandor handlers open it right after marking
			// instead.
			if(AttuningTheSealingGemPrunsenRequirement.CheckIfCompleted(GameManager.instance.player)) {
				BaseQuest quest = GameManager.instance.player.GetQuestByType(BaseQuest.QuestType.AttuningTheSealingGemSageAlive);
				if(quest == null) {
					quest = GameManager.instance.player.GetQuestByType(BaseQuest.QuestType.AttuningTheSealingGemSageDead);
				}
				if(quest != null) {
					GameManager.instance.uiHandler.uiExtendedGUI.ShowQuestsInfo();
					GameManager.instance.uiHandler.uiExtendedGUI.uiQuestsInfo.SelectQuest(quest.GetUniqueId());
				}
			}
		}
		LevelMetaInfo currentLevelMetaInfo = GameManager.instance.GetCurrentLevel().GetCorrespondingLevelMetaInfo();
		// Route from this sister's tile to Coordinates(35, 29), the same destination as in Xisni's
		// handler.
		GameManager.instance.levelManager.levelGenerator.AddOneWayLevelChange(currentLevelMetaInfo, GameManager.instance.GetCurrentLevel(), Level.GetPosibleLocationLevelChangeCreatedByEntity(e.tile), "world_map", new Coordinates(35, 29), LevelChange.LvlChangeType.WorldMap);
	}).SetHasUniqueName();

	/// <summary>
	/// Second dark sister with the same class and base setup as Insix but five talents, including
	/// VolleyOfKnifesIII and NPCDisarmIII. Its destroy action repeats Insix's steps.
	/// </summary>
	public static readonly NPCTemplate DarkSisterXisni = new NPCTemplateWithSpecificBody(
		npcTemplateId: NPCTemplate.Id.DarkSisterXisni,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Boss,
		spriteSheetId: "Bosses",
		spriteId: "DarkSisterXisni",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(-1, -1),
		characterCreationData: new CharacterCreationData("DarkSisterXisni", EntityClass.DarkSister, Race.Shadow),
		equipmentSetup: EquipmentSetup.DarkSisterEquipment.AndEquip(ItemRepository.MediumArmor3),
		talentIds: new Talent[]{
			TalentRepository.StealthIII,
			TalentRepository.ShadowStrikeII,
			TalentRepository.BackstabII,
			TalentRepository.VolleyOfKnifesIII,
			TalentRepository.NPCDisarmIII
		}
	).WithSpecificItemDropChance(3,4).WithOnAppearAndOnDestroyActions(e => {

	}, e => {
		// Same steps as Insix's handler: count the kill, mark the Prunsen requirement and re-check
		// it, then add the route to Coordinates(35, 29).
		GameManager.instance.currentGameInfo.IncShadowLieutenantsKilled();
		if(!AttuningTheSealingGemPrunsenRequirement.CheckIfCompleted(GameManager.instance.player)) {
			AttuningTheSealingGemPrunsenRequirement.CheckAsCompletedForEntity(GameManager.instance.player);

			if(AttuningTheSealingGemPrunsenRequirement.CheckIfCompleted(GameManager.instance.player)) {
				BaseQuest quest = GameManager.instance.player.GetQuestByType(BaseQuest.QuestType.AttuningTheSealingGemSageAlive);
				if(quest == null) {
					quest = GameManager.instance.player.GetQuestByType(BaseQuest.QuestType.AttuningTheSealingGemSageDead);
				}
				if(quest != null) {
					GameManager.instance.uiHandler.uiExtendedGUI.ShowQuestsInfo();
					GameManager.instance.uiHandler.uiExtendedGUI.uiQuestsInfo.SelectQuest(quest.GetUniqueId());
				}
			}
		}
		LevelMetaInfo currentLevelMetaInfo = GameManager.instance.GetCurrentLevel().GetCorrespondingLevelMetaInfo();
		GameManager.instance.levelManager.levelGenerator.AddOneWayLevelChange(currentLevelMetaInfo, GameManager.instance.GetCurrentLevel(), Level.GetPosibleLocationLevelChangeCreatedByEntity(e.tile), "world_map", new Coordinates(35, 29), LevelChange.LvlChangeType.WorldMap);

	}).SetHasUniqueName();

	/// <summary>
	/// Size-3 boss with drop pair (-1, -1) and six talents. First sight starts FinalBossFirstPhase
	/// music and a story card. Destruction branches on the share of the world in shadow.
	/// </summary>
	public static readonly NPCTemplate ShadowAbomination = new NPCTemplateWithSpecificBody(
		npcTemplateId: NPCTemplate.Id.ShadowAbomination,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Boss,
		spriteSheetId: "Bosses",
		spriteId: "ShadowAbomination",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(-1, -1),
		characterCreationData: new CharacterCreationData("ShadowAbomination", EntityClass.ShadowAbomination, Race.Shadow),
		equipmentSetup: EquipmentSetup.ShadowAbominationTentacles.AndEquip(ItemRepository.NaturalArmor7),
		talentIds: new Talent[]{
			TalentRepository.ShadowAbominationScream,
			TalentRepository.CreateShadowPillars,
			TalentRepository.ShadowAbominationEyeRays,
			TalentRepository.CallShadowMass,
			TalentRepository.PreparedBlowII,
			TalentRepository.ShadowAbominationTrueForm
		}
	).WithSpecificItemDropChance(-1,-1).WithSpecificSize(3).WithOnPlayerFirstViewAction( npc => {
		// Music is started before the story card is requested.
		GameManager.instance.audioManager.PlayMusic(MusicMood.FinalBossFirstPhase);
		GameManager.instance.storyManager.ShowStoryIfNeeded(StoryManager.StoryCardId.SHADOW_ABOMINATION);
	}).WithOnAppearAndOnDestroyActions(null, e => {
		// Strictly greater than 0.4: a value of 0.41 takes the high-shadow card, while exactly 0.4
		// or 0.25 take the low-shadow card and its callback.
		if(GameManager.instance.shadowFormingManager.GetWorldInShadowsPercentage() > 0.4f) {
			GameManager.instance.storyManager.ShowStoryIfNeeded(StoryManager.StoryCardId.SHADOW_LORD_SOHGE_HEIGH_SHADOW);
		} else {
			// Only the low-shadow branch passes a callback to ShowStoryIfNeeded; that callback
			// applies the game-end choice explorable.
			GameManager.instance.storyManager.ShowStoryIfNeeded(StoryManager.StoryCardId.SHADOW_LORD_SOHGE_LOW_SHADOW, () => {
				Player player = GameManager.instance.player;
				// Looks up the explorable by ExplorationRepository.GAME_END_CHOICE_DIALOG_ID and
				// applies it at the player's tile, with the player read when the callback runs
				// rather than when the boss died.
				BaseExplorable explorable = ExplorationRepository.GetById(ExplorationRepository.GAME_END_CHOICE_DIALOG_ID);
				explorable.ApplyAndInformUI(player.tile, player);
			});
		}
	});


	/// <summary>
	/// Final boss with seven shadow gear pieces, six talents and five spells paired 3, 3, 6, 5 and
	/// 5. Its destroy action picks one of two endings by the same 0.4 shadow threshold that
	/// ShadowAbomination uses.
	/// </summary>
	public static readonly NPCTemplate ShadowLordSohge = new NPCTemplateWithSpecificBody(
		npcTemplateId: NPCTemplate.Id.ShadowLordSohge,
		entityType: EntityType.NPC,
		entityTier: EntityTier.Boss,
		spriteSheetId: "Bosses",
		spriteId: "ShadowLordSohge",
		depthNPCAppearance: DungeonDepthNPCAppearance.Range(-1, -1),
		characterCreationData: new CharacterCreationData("ShadowLordSohge", EntityClass.ShadowLordSohge, Race.Shadow),
		equipmentSetup: EquipmentSetup.ShadowLordSohgeEquipment.AndEquip(ItemRepository.ShadowsteelHelmet).AndEquip(ItemRepository.ShadowsteelShoulderplates).AndEquip(ItemRepository.ShadowsteelFullPlate).AndEquip( ItemRepository.ShadowWaistguard).AndEquip( ItemRepository.ShadowArmplate).AndEquip( ItemRepository.ShadowsteelBoots).AndEquip( ItemRepository.ShadowsteelLegPlates),
		talentIds: new Talent[]{
			TalentRepository.ShadowAbominationScream,
			TalentRepository.CreateShadowPillars,
			TalentRepository.ShieldBashI,
			TalentRepository.ShadowStrikeII,
			TalentRepository.ShadowLordHitAround,
			TalentRepository.ManaCompressionIII
		}
	).WithSpells(new SpellTemplate[]{
		SpellRepository.FrostNova,
		SpellRepository.ChainLightning,
		SpellRepository.SyphoningBolt,
		SpellRepository.MagicMissiles,
		SpellRepository.NaturesTwister
	}, new int[]{
		3,
		3,
		6,
		5,
		5
	}).WithOnAppearAndOnDestroyActions(null, e => {
		// Above 0.4 gives the INTERRUPTED ending, and 0.4 or less the DISRUPTED one. For example,
		// 0.5 leads to MAIN_END_SHADOW_INTERRUPTED and DAWN_HALT, and 0.3 to
		// MAIN_END_SHADOW_DISRUPTED and DAWN_STOP.
		if(GameManager.instance.shadowFormingManager.GetWorldInShadowsPercentage() > 0.4f) {
			GameManager.instance.storyManager.ShowStoryIfNeeded(StoryManager.StoryCardId.MAIN_END_SHADOW_INTERRUPTED, () => {

				// The high-score dialog and the achievement sit inside the story callback, so
				// neither runs unless ShowStoryIfNeeded invokes that callback.
				HighScoreManager.OpenHighScoreDialog(HighScoreManager.SpeedRunRecord.DAWN_HALT);
			
				// Skipped on Easy, the same difficulty gate used for DONT_DIE in
				// VoidWarlockLuxkes's handler.
				if((GameManager.instance.player.GetDifficulty() != Difficulty.Easy)) {
					AchievementManager.Instance().ShowAchievementIfNeeded(AchievementManager.AchievementId.INTERRUPT_THE_SHADOW);
				}
			});
		} else {
			// Low-shadow ending with the same structure, using DAWN_STOP and HALT_THE_SHADOW.
			GameManager.instance.storyManager.ShowStoryIfNeeded(StoryManager.StoryCardId.MAIN_END_SHADOW_DISRUPTED, () => {

				HighScoreManager.OpenHighScoreDialog(HighScoreManager.SpeedRunRecord.DAWN_STOP);
			
				if((GameManager.instance.player.GetDifficulty() != Difficulty.Easy)) {
					AchievementManager.Instance().ShowAchievementIfNeeded(AchievementManager.AchievementId.HALT_THE_SHADOW);
				}
			});
		}
	}).SetHasUniqueName();
}
