using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pylon ray variant that restores mana over time to the highest-power eligible entity. The amount
/// combines a per-level base from the pylon with a share of the target's max mana. WithSpecifics
/// sets the shared pylon fields first, then both mana rates.
/// </summary>
public class PylonOfManaRegeneration : PylonRay {
  protected float percentageOfMaxManaRecovered;
  protected float baseManaRecoveredPerLevel;

  public PylonOfManaRegeneration(TalentRepository.TalentId id, ModifierId modId, string i18nKey, string iconResource, int talentLvl) : base(id, modId, i18nKey, iconResource, talentLvl) {
  }
  public virtual PylonRay WithSpecifics(EntityFaction energizerFaction, int radius, float baseManaRecoveredPerLevel, float percentageOfMaxManaRecovered, BaseSpecialEffect.Id rayFXId) {
    WithSpecifics(energizerFaction, rayFXId, radius);
    this.percentageOfMaxManaRecovered = percentageOfMaxManaRecovered;
    this.baseManaRecoveredPerLevel = baseManaRecoveredPerLevel;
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
    // For example, a level 10 pylon with 1 per level and 0.1 of a 50 max mana target gives
    // CeilToInt(10 + 5) = 15.
    int manaToRecover = Mathf.CeilToInt(baseManaRecoveredPerLevel * actor.level + percentageOfMaxManaRecovered * target.maxMana);
    ChangeManaOverTimeEffect pylonOfManaRegeneration = new ChangeManaOverTimeEffect(StatusEffect.Id.PylonManaRegeneration, manaToRecover, 2, 1, modId);
    target.AddTemporalModifier(pylonOfManaRegeneration);
  }
}
