/*
 * Applies a leg hold trap effect to a target. Its damage dice scale with the level of the entity
 * that set off the effect, and the effect carries a chance to break free. The defaults are one
 * dice per 10 levels, d1, and 0.90; WithSpecifics replaces all three.
 */
using UnityEngine;

public class LegHoldTrap : PassiveTalent, IPutEffectOnTargetModifier {
  float levelsPerDice;
  Dice damageDice;
  float breakFreeChance;

  public LegHoldTrap(TalentRepository.TalentId talentId, string i18nKey, int talentLvl) : base(talentId, i18nKey, null, talentLvl) {
    levelsPerDice = 10;
    damageDice = Dice.d1;
    breakFreeChance = .90f;
  }

  public LegHoldTrap WithSpecifics(float levelsPerDice, Dice damageDice, float breakFreeChance) {
    this.levelsPerDice = levelsPerDice;
    this.damageDice = damageDice;
    this.breakFreeChance = breakFreeChance;
    return this;
  }

  public void PutEffect(Entity fromEntity, Entity target, float effectModifier, WeaponType weaponType, bool hitWasCrit) {
    // With no source entity the single base dice is used. Otherwise the dice count is the source
    // level divided by levelsPerDice, rounded up and passed to X. For example, level 25 with 10
    // levels per dice gives CeilToInt(2.5) = 3.
    Dice[] dices = null;
    if (fromEntity == null) {
      dices = new Dice[] { damageDice };
    } else {
      dices = damageDice.X(Mathf.CeilToInt(fromEntity.level / levelsPerDice));
    }
    // A missing source is recorded as -1 in place of its unique id.
    LegHoldTrapEffect lhte = new LegHoldTrapEffect(StatusEffect.Id.LegHoldTrap, dices, breakFreeChance, ModifierId.LegHoldTrap, fromEntity == null ? -1 : fromEntity.GetUniqueId());
    // The effect is built even when there is no target, but it is only attached and ticked once
    // there is one. TickStacks runs right after AddTemporalModifier so the new effect acts on the
    // target at once.
    if (target != null) {
      target.AddTemporalModifier(lhte);
      lhte.TickStacks(target);
    }
  }

  public override ModifierType[] GetModifierTypes() {
    return modTypes;
  }

  public override ModifierId GetModifierId() {
    return ModifierId.DoDamageAsWeapon;
  }

  static readonly ModifierType[] modTypes = new ModifierType[] { FixedModifierType.Trap};
}
