/*
 * Pylon ray variant that targets the eligible entity with the highest power level. It puts a
 * fire-damaging, projectile-firing effect on that entity, with damage and dice count scaled by the
 * pylon's level. WithSpecifics sets the shared pylon fields through the base overload, then the
 * damage fields.
 */
using System.Collections.Generic;
using UnityEngine;

public class PylonOfBeaming : PylonRay {
  protected float baseDamagePerLevel;
  protected Dice damageDice;
  protected float dicesPerLevel;

  public PylonOfBeaming(TalentRepository.TalentId id, ModifierId modId, string i18nKey, string iconResource, int talentLvl) : base(id, modId, i18nKey, iconResource, talentLvl) {
  }
  public virtual PylonRay WithSpecifics(EntityFaction energizerFaction, int radius, float baseDamagePerLevel, Dice damageDice, float dicesPerLevel, BaseSpecialEffect.Id rayFXId) {
    WithSpecifics(energizerFaction, rayFXId, radius);
    this.baseDamagePerLevel = baseDamagePerLevel;
    this.damageDice = damageDice;
    this.dicesPerLevel = dicesPerLevel;
    return this;
  }

  protected override GameObject GetRayEffect(Entity actor, Entity target) {
    return GameManager.instance.fxManager.CreateProjectilFXAt(rayFXId, actor.tile, target.gameObject);
  }

  protected override List<Entity> SortTargetPriorities(List<Entity> posibleTargets) {
    // Sorts by descending power level, so index 0, which PylonRay picks, is the strongest
    // candidate.
    posibleTargets.Sort((e1, e2) => e2.entityTier.powerLevel - e1.entityTier.powerLevel);
    return posibleTargets;
  }

  protected override void AddTemporalEffect(Entity actor, Entity target) {
    // Both values are rounded up from level times rate. For example, level 7 with 1.5 base damage
    // and 0.3 dice per level gives 11 damage and 3 dice.
    int damageToTarget = Mathf.CeilToInt(actor.level * baseDamagePerLevel);
    int numOfDice = Mathf.CeilToInt(actor.level * dicesPerLevel);
    Dice[] damageDices = damageDice.X(numOfDice);
    DoAOEDamageOnTickWithProjectilesEffect pylonOfBeaming = new DoAOEDamageOnTickWithProjectilesEffect(modId, StatusEffect.Id.PylonOfBeaming, target, BaseSpecialEffect.Id.PYLON_OF_BEAMING_BALL, true, 2, 4).WithSpecifics(20, damageToTarget, damageDices, DamageType.Fire, BaseSpecialEffect.Id.PYLON_OF_BEAMING_DAMAGING_BEAM, .25f);
    target.AddTemporalModifier(pylonOfBeaming);
  }
}
