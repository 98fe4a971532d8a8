/*
 * At each turn end, the owner spawns one NPC from a template on the nearest walkable tile within
 * two tiles, then loses hit points for it. An NPC owner acts only while it has a current target
 * and its HP ratio is at least the minimum; any other entity always acts. Spawn plays the effect,
 * creates the entity at a level scaled from the spawner, copies the factions, links it to a
 * summoner and applies pending level-ups. WithSpecificts sets the effect, level ratio and HP
 * thresholds; until it is called, both HP values are zero.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class CreateSpawnPerTurn : PassiveTalent, IActivateOnTurnEnd {
	private static readonly int TALENT_LVL = 1;
	private static readonly ModifierType[] modTypes = { FixedModifierType.HitAndSpawn };

	protected NPCTemplate.Id npcTemplateId;
	protected int numSpawns;
	protected BaseSpecialEffect.Id specialFXId;
	protected float spawnsLevelRatio;
	protected float hpPerSpawnReduced;
	protected float minHPRatioToSpawn;

	public CreateSpawnPerTurn(TalentRepository.TalentId talentId, string i18nKey, NPCTemplate.Id npcTemplateId) : 
		base(talentId, i18nKey, null, TALENT_LVL) {
		this.npcTemplateId = npcTemplateId;
		// With the defaults there is no effect and spawns match the spawner's level.
		this.numSpawns = 1;
		this.specialFXId = BaseSpecialEffect.Id.NONE;
		this.spawnsLevelRatio = 1f;
	}

	public CreateSpawnPerTurn WithSpecificts(BaseSpecialEffect.Id specialFXId, float spawnsLevelRatio, float minHPRatioToSpawn, float hpPerSpawnReduced) {
		this.specialFXId = specialFXId;
		this.spawnsLevelRatio = spawnsLevelRatio;
		this.hpPerSpawnReduced = hpPerSpawnReduced;
		this.minHPRatioToSpawn = minHPRatioToSpawn;
		return this;
	}

    public override ModifierType[] GetModifierTypes() {
		return modTypes;
	}

	public override ModifierId GetModifierId() {
		return ModifierId.HitAndSpawn;
	}

	public void Activate(Entity spawner) {
		// Non-NPC spawners skip both the target check and the HP check.
		if (!(spawner is NPC) || ((spawner as NPC).currentTarget != null && spawner.GetHPtoMaxHPRatio() >= minHPRatioToSpawn)) {
			Tile actorLocation = spawner.tile;
			HashSet <Tile> around = Tile.GetAround(actorLocation, 2, true);
			List <Tile> orderedAround = new List<Tile> (around);
			// Sorting by eight-direction distance puts the closest tiles first; the order among
			// tiles at equal distance comes from the set.
			orderedAround.Sort(delegate(Tile t1, Tile t2) {
				return Tile.EightSideDistance(actorLocation, t1) - Tile.EightSideDistance(actorLocation, t2);
			});

			bool spawned = false;
			// The loop stops at the first walkable tile, so each activation spawns at most one
			// entity; with no free tile, no HP is lost.
			foreach (Tile around_tile in orderedAround) {
				if (around_tile.EntityCanWalkTo ()) {
					Spawn (around_tile, spawner);
					spawned = true;
					break;
				}
			}

			if (spawned) {
				// The HP cost is at least 1 even when hpPerSpawnReduced is zero. For example, 0.1
				// of 60 max HP costs 6 HP.
				spawner.ReduceHitPoints (null, DamageType.NoneResistable, Mathf.Max(1, Mathf.RoundToInt(hpPerSpawnReduced * spawner.maxHitPoints)), 0, false, true, false, WeaponType.DamageType.NOT_PHYSICAL);
			}

			if (GameManager.instance.player != null) { //In loading player n  screen might be null
				GameManager.instance.player.UpdateLoS();
			}
		}
	}

	private void Spawn(Tile location, Entity spawner) {
		GameManager.instance.fxManager.CreateFXAt(specialFXId, location.transform.position);
		Entity spawnedEntity = GameManager.instance.eg.CreateEntity(NPCTemplate.GetNPCTemplateById(npcTemplateId), 
			Mathf.RoundToInt(spawner.level * spawnsLevelRatio));
		spawnedEntity.SetFactions(spawner.factions);
		// A non-negative summoner id means the spawner was itself summoned, so its spawns are tied
		// to that same summoner rather than to the spawner.
		if (spawner.GetSummonerId() >= 0) {
			spawnedEntity.SetSummoned(spawner.GetSummonerId(), false);
		} else {
			spawnedEntity.SetSummoned(spawner.GetUniqueId(), false);
		}
		location.AddEntity(spawnedEntity);

		// The empty body repeats CheckForLevelUps until it returns false, so every pending
		// level-up is applied before the HP bar is drawn.
		while (spawnedEntity.CheckForLevelUps()) {
			
		}

		spawnedEntity.UpdateEntityHitPointsBar();
		spawnedEntity.PlayGotHitSound();
	}
}
