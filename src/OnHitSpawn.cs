/*
 * When its holder takes physical slashing damage, the holder can split its hit points and spawn
 * copies of an NPC template on nearby free tiles. The numbers of spawns, the spawn effect and the
 * HP split are set in the constructor, and the talent level is fixed at 1. Activate finds and
 * orders the tiles, and Spawn creates each NPC on one tile.
 */
using System.Collections.Generic;
using UnityEngine;

public class OnHitSpawn : PassiveTalent, IActivateOnHit {
  static readonly int TALENT_LVL = 1;
  protected NPCTemplate.Id npcTemplateId;
  protected int numSpawns;
  protected BaseSpecialEffect.Id specialFXId;
  protected bool splitsHP;

  public OnHitSpawn(TalentRepository.TalentId talentId, string i18nKey, NPCTemplate.Id npcTemplateId, int numSpawns, BaseSpecialEffect.Id specialFXId, bool splitsHP) : base(talentId, i18nKey, null, TALENT_LVL) {
    this.npcTemplateId = npcTemplateId;
    this.numSpawns = numSpawns;
    this.specialFXId = specialFXId;
    this.splitsHP = splitsHP;
  }

  public override ModifierType[] GetModifierTypes() {
    return modTypes;
  }

  public override ModifierId GetModifierId() {
    return ModifierId.HitAndSpawn;
  }

  public void Activate(Entity whoWasHit, int damageDone, DamageType mainDamageType, WeaponType.DamageType physicalDamageType) {
    // Any other damage type, a null main damage type, or a non-slashing physical hit does nothing.
    if (mainDamageType != null && mainDamageType.GetId() == DamageType.Id.Physical && physicalDamageType == WeaponType.DamageType.SLASHING) {
      Tile actorLocation = whoWasHit.tile;
      var around = Tile.GetAround(actorLocation, 2, true);
      List<Tile> tiles = new List<Tile>(around);
      // Tiles within radius 2 are sorted by ascending eight-side distance, so the nearest free
      // tiles are filled first.
      tiles.Sort((t1, t2) => Tile.EightSideDistance(actorLocation, t1) - Tile.EightSideDistance(actorLocation, t2));
      int currNumOfSpawned = 0;
      // The split happens before spawning, because each spawn copies the holder's current hit
      // points. For example, 100 HP with numSpawns 2 becomes RoundToInt(100/3) = 33, and each
      // spawn also gets 33. Mathf.Max keeps the holder at 1 HP or more.
      if (splitsHP) {
        whoWasHit._hitPoints = Mathf.Max(1, Mathf.RoundToInt((float)whoWasHit._hitPoints / (numSpawns + 1)));
        whoWasHit.UpdateEntityHitPointsBar();
      }
      // Tiles that cannot be walked to are skipped. The loop stops once numSpawns have been
      // placed, so fewer spawns appear if too few tiles qualify.
      foreach (Tile tileForSpawn in tiles) {
        if (tileForSpawn.EntityCanWalkTo()) {
          Spawn(tileForSpawn, whoWasHit);
          currNumOfSpawned++;
          if (currNumOfSpawned >= numSpawns) {
            break;
          }
        }
      }
      // Line of sight is refreshed only after all spawns are placed, so the player sees the new
      // entities.
      if (GameManager.instance.player != null) {
        GameManager.instance.player.UpdateLoS();
      }
    }
  }

  void Spawn(Tile location, Entity whoWasHit) {
    GameManager.instance.fxManager.CreateFXAt(specialFXId, location.transform.position);
    // Each spawn is created at the hit entity's level. The empty while loop keeps calling
    // CheckForLevelUps until it returns false.
    Entity e = GameManager.instance.eg.CreateEntity(NPCTemplate.GetNPCTemplateById(npcTemplateId), whoWasHit.level);
    location.AddEntity(e);
    while (e.CheckForLevelUps()) ;
    // The max and current HP are copied after the level-up loop, so they override whatever the
    // template produced.
    e._maxHitPoints = whoWasHit._maxHitPoints;
    e._hitPoints = whoWasHit._hitPoints;
    e.UpdateEntityHitPointsBar();
    e.PlayGotHitSound();
  }

  static readonly ModifierType[] modTypes = new ModifierType[] { FixedModifierType.HitAndSpawn };
}
