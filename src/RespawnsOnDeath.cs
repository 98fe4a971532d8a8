/*
 * On death, the holder may come back as a random template from a list, or else may drop random
 * items. Activate rolls the respawn first. On success it returns DoAfterDeath for the caller to
 * run with the death tile and the dead entity's level. Only if that roll fails is the item-drop
 * chance rolled. Item drops are off by default until DropItemsOnRealDeath sets a chance above
 * zero.
 */
using System;
using UnityEngine;

public class RespawnsOnDeath : PassiveTalent, IActivateOnDeath {
  static readonly int TALENT_LVL = 1;
  protected NPCTemplate.Id[] posibleRespawnTemplates;
  protected float respawnChance;
  protected float respawnHPRatio;
  protected float chanceToDropItem;
  protected int minNumItemsToDropOnDeath;
  protected int maxNumItemsToDropOnDeath;

  public RespawnsOnDeath(TalentRepository.TalentId talentId, string i18nKey, NPCTemplate.Id[] posibleRespawnTemplates) : base(talentId, i18nKey, null, TALENT_LVL) {
    this.posibleRespawnTemplates = posibleRespawnTemplates;
    // The defaults are a 50% respawn chance at half health, with no items.
    respawnChance = .5f;
    respawnHPRatio = .5f;
    minNumItemsToDropOnDeath = 0;
    maxNumItemsToDropOnDeath = 0;
    chanceToDropItem = 0;
  }

  public RespawnsOnDeath WithSpecifics(float respawnChance, float respawnHPRatio) {
    this.respawnChance = respawnChance;
    this.respawnHPRatio = respawnHPRatio;
    return this;
  }

  public RespawnsOnDeath DropItemsOnRealDeath(float chanceToDrop, int minNumItemsToDropOnDeath, int maxNumItemsToDropOnDeath) {
    chanceToDropItem = chanceToDrop;
    this.minNumItemsToDropOnDeath = minNumItemsToDropOnDeath;
    this.maxNumItemsToDropOnDeath = maxNumItemsToDropOnDeath;
    return this;
  }

  public override ModifierType[] GetModifierTypes() {
    return modTypes;
  }

  public override ModifierId GetModifierId() {
    return ModifierId.BaseDieAndSpawn;
  }

  public Action<Tile, int> Activate(Entity actor) {
    // The item-drop roll is only reached when the respawn roll fails, and it uses a fresh random
    // value.
    if (UnityEngine.Random.value < respawnChance) {
      return DoAfterDeath;
    } else if (UnityEngine.Random.value < chanceToDropItem) {
      // Unity's integer Random.Range excludes the maximum, so adding 1 makes both bounds possible.
      // For example, min 1 and max 3 drops 1 to 3 items.
      int numItemsToSpawn = UnityEngine.Random.Range(minNumItemsToDropOnDeath, maxNumItemsToDropOnDeath + 1);
      LevelMetaInfo info = LevelMetaInfo.GetById(GameManager.instance.GetCurrentLevel().levelId);
      while (numItemsToSpawn > 0) {
        numItemsToSpawn--;
        // Items use the current dungeon level's item level and danger level.
        Item item = GameManager.instance.ig.CreateNewItem(info.dungeonItemLvl, info.dungeonDangerLevel, 1, 1);
        actor.tile.AddItem(item);
      }
    }
    return null;
  }

  void DoAfterDeath(Tile deathlocation, int levelOfEntityThatDied) {
    // Nothing respawns if the death tile cannot be walked to.
    if (deathlocation.EntityCanWalkTo()) {
      // Each template in the list is equally likely, because the exclusive upper bound equals the
      // array length.
      NPCTemplate.Id id = posibleRespawnTemplates[UnityEngine.Random.Range(0, posibleRespawnTemplates.Length)];
      Entity whoRespawned = GameManager.instance.eg.CreateEntity(NPCTemplate.GetNPCTemplateById(id), levelOfEntityThatDied);
      // Health is set before the entity is placed. For example, 80 max HP with a ratio of 0.5
      // gives 40.
      whoRespawned.hitPoints = Mathf.RoundToInt(whoRespawned.maxHitPoints * respawnHPRatio);
      deathlocation.AddEntity(whoRespawned);
    }
  }

  static readonly ModifierType[] modTypes = new ModifierType[] { FixedModifierType.DieAndRespawn };
}
