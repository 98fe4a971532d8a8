/*
 * Pylon ray variant that heals the highest-power eligible entity over time. The amount combines a
 * per-level base from the pylon with a share of the target's max hit points. WithSpecifics sets
 * the shared pylon fields first, then both healing rates.
 */
using System.Collections.Generic;
using UnityEngine;

public class PylonOfHealthRegeneration : PylonRay {
  protected float percentageOfMaxHealthRecovered;
  protected float baseHealthPerLevelRecovered;

  public PylonOfHealthRegeneration(TalentRepository.TalentId id, ModifierId modId, string i18nKey, string iconResource, int talentLvl) : base(id, modId, i18nKey, iconResource, talentLvl) {
  }
  public PylonRay WithSpecifics(EntityFaction energizerFaction, int radius, float baseHealthPerLevelRecovered, float percentageOfMaxHealthRecovered, BaseSpecialEffect.Id rayFXId) {
    WithSpecifics(energizerFaction, rayFXId, radius);
    this.percentageOfMaxHealthRecovered = percentageOfMaxHealthRecovered;
    this.baseHealthPerLevelRecovered = baseHealthPerLevelRecovered;
    return this;
  }

  protected override GameObject GetRayEffect(Entity actor, Entity target) {
    return GameManager.instance.fxManager.CreateProjectilFXAt(rayFXId, actor.tile, target.gameObject);
  }

  protected override List<Entity> SortTargetPriorities(List<Entity> posibleTargets) {
    posibleTargets.Sort((e1, e2) => e2.entityTier.powerLevel - e1.entityTier.powerLevel);
    return posibleTargets;
  }

  protected override void AddTemporalEffect(Entity actor, Entity target) {
    // For example, a level 10 pylon with 2 per level and 0.05 of a 200 max HP target gives
    // CeilToInt(20 + 10) = 30. The value is positive here, unlike the negated poison amount, so it
    // restores health.
    int healthToRecover = Mathf.CeilToInt(baseHealthPerLevelRecovered * actor.level + percentageOfMaxHealthRecovered * target.maxHitPoints);
    // The 2 sits in the argument position that PoisonExplodeOnDeath fills with its turn count.
    ChangeHealthOverTimeEffect pylonOfHealthRegeneration = new ChangeHealthOverTimeEffect(StatusEffect.Id.PylonHealthRegeneration, DamageType.Nature, healthToRecover, 2, 1, modId);
    target.AddTemporalModifier(pylonOfHealthRegeneration);
  }
}
