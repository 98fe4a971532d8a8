/*
 * Base class for pylons that, on each condition check, pick one allied entity in range and apply a
 * subclass-defined temporary effect to it. A visual ray is drawn from the pylon to that target.
 * Subclasses decide target order, the ray object and the effect. One talent instance can serve
 * several actors, because the current target and the ray object are both kept in dictionaries
 * keyed by actor. OnActorDestroy removes an actor's entries and destroys its ray.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class PylonRay : PassiveTalent, IWhenConditiondAreMet {
  protected EntityFaction energizerFaction;
  protected int radius;
  protected BaseSpecialEffect.Id rayFXId;
  /// <summary>
  /// Maps each pylon actor to the target its ray currently points at.
  /// </summary>
  Dictionary<Entity, Entity> rayFromToEntityFXs;
  /// <summary>
  /// Maps each pylon actor to its live ray object so it can be destroyed when the target changes or
  /// disappears.
  /// </summary>
  Dictionary<Entity, GameObject> rayEffectByEntity;
  GameObject rayEffect;
  List<Action<bool>> destroyFunctions;
  protected ModifierId modId;
  static readonly ModifierType[] modTypes = new ModifierType[] { FixedModifierType.WhenConditionOnTickMets };

  protected abstract List<Entity> SortTargetPriorities(List<Entity> posibleTargets);
  protected abstract GameObject GetRayEffect(Entity actor, Entity target);
  protected abstract void AddTemporalEffect(Entity actor, Entity target);

  public PylonRay(TalentRepository.TalentId id, ModifierId modId, string i18nKey, string iconResource, int talentLvl) : base(id, i18nKey, iconResource, talentLvl) {
    this.modId = modId;
    if (rayFromToEntityFXs == null) {
      rayFromToEntityFXs = new Dictionary<Entity, Entity>();
      rayEffectByEntity = new Dictionary<Entity, GameObject>();
    }
  }

  /// <summary>
  /// Subclass WithSpecifics methods call this first to set the faction to serve, the ray effect and
  /// the search radius.
  /// </summary>
  protected PylonRay WithSpecifics(EntityFaction energizerFaction, BaseSpecialEffect.Id rayFXId, int radius) {
    this.energizerFaction = energizerFaction;
    this.radius = radius;
    this.rayFXId = rayFXId;
    return this;
  }

  public void ConditionCheckAndExecution(Entity actor) {
    List<Entity> posibleTargets = GetPosibleEntities(actor);
    if (posibleTargets != null && posibleTargets.Count > 0) {
      // Candidates must share energizerFaction and must not be Object tier or merchant NPCs.
      List<Entity> entities = posibleTargets.FindAll(e => e.factions.Contains(energizerFaction) && e.entityTier.id != EntityTier.Id.Object && !(e is NPC && (e as NPC).GetTemplate().IsMerchant()));
      if (entities.Count > 0) {
        // The effect is reapplied on every check, while the ray is rebuilt only when the target
        // differs from the stored one.
        entities = SortTargetPriorities(entities);
        Entity target = entities[0];
        AddTemporalEffect(actor, target);
        // For a known actor with a new target, the old ray is destroyed before the new one is
        // created and stored.
        if (rayFromToEntityFXs.ContainsKey(actor)) {
          Entity value;
          rayFromToEntityFXs.TryGetValue(actor, out value);
          if (!target.Equals(value)) {
            if (rayEffectByEntity.ContainsKey(actor)) {
              GameObject.Destroy(rayEffectByEntity[actor]);
            }
            rayFromToEntityFXs[actor] = target;
            rayEffect = GetRayEffect(actor, target);
            if (rayEffectByEntity.ContainsKey(actor)) {
              rayEffectByEntity[actor] = rayEffect;
            } else {
              rayEffectByEntity.Add(actor, rayEffect);
            }
            // The ray is parented to the actor so it follows the actor and is not left behind in
            // the scene.
            rayEffect.transform.SetParent(actor.transform);
          }
        } else {
          rayFromToEntityFXs.Add(actor, target);
          rayEffect = GetRayEffect(actor, target);
          rayEffectByEntity.Add(actor, rayEffect);
          rayEffect.transform.SetParent(actor.transform);
        }
      } else if (rayEffectByEntity.ContainsKey(actor)) {
        GameObject.Destroy(rayEffectByEntity[actor]);
        rayEffectByEntity.Remove(actor);
      }
    }
  }

  struct TileDistance {
    public TileDistance(Tile tile, int distance) {
      this.tile = tile;
      this.distance = distance;
    }
    public Tile tile;
    public int distance;
  }

  /// <summary>
  /// Collects the entities on tiles within radius that have a clear path from the actor's tile.
  /// Subclasses may override it to widen or narrow the candidates.
  /// </summary>
  protected virtual List<Entity> GetPosibleEntities(Entity actor) {
    List<Tile> tilesAround = new List<Tile>(Tile.GetAround(actor.tile, radius, true));
    Tile actorTile = actor.tile;
    tilesAround = tilesAround.FindAll(t => {
      return t.HasEntity() && Tile.IsPathClear(Tile.GetFromToPath(actorTile, t), null, true);
    });
    List<Entity> entities = new List<Entity>();
    for (int i = 0; i < tilesAround.Count; i++) {
      entities.Add(tilesAround[i].entity);
    }
    return entities;
  }

  /// <summary>
  /// Removes the actor's stored target and destroys its ray object.
  /// </summary>
  public override void OnActorDestroy(Entity actor) {
    if (rayFromToEntityFXs.ContainsKey(actor)) {
      rayFromToEntityFXs.Remove(actor);
    }
    if (rayEffectByEntity.ContainsKey(actor)) {
      GameObject.Destroy(rayEffectByEntity[actor]);
      rayEffectByEntity.Remove(actor);
    }
  }

  public override ModifierType[] GetModifierTypes() {
    return modTypes;
  }

  public override ModifierId GetModifierId() {
    return modId;
  }
}
