/*
 * Pylon ray variant that lowers the damage received by the highest-power eligible entity, for
 * every damage type. WithSpecifics sets the shared pylon fields, then the reduction amount.
 */
using System.Collections.Generic;
using UnityEngine;

public class PylonOfResistanceEnergizer : PylonRay {
  protected float damageReduction;

  public PylonOfResistanceEnergizer(TalentRepository.TalentId id, ModifierId modId, string i18nKey, string iconResource, int talentLvl) : base(id, modId, i18nKey, iconResource, talentLvl) {
  }
  public PylonRay WithSpecifics(EntityFaction energizerFaction, int radius, float damageReduction, BaseSpecialEffect.Id rayFXId) {
    WithSpecifics(energizerFaction, rayFXId, radius);
    this.damageReduction = damageReduction;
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
    // The reduction is negated when passed in, so 0.2 becomes a -0.2 change to damage received,
    // and DamageType.Id.Any applies it to all damage types.
    var pylonOfManaRegeneration = new ChangeDamageRecievedEffect(2, modId, -damageReduction).SetDamageTypes(new DamageType.Id[] { DamageType.Id.Any });
    target.AddTemporalModifier(pylonOfManaRegeneration);
  }
}
