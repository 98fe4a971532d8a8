/*
 * When its holder dies, a poison burst covers every tile within a radius. Each entity found there
 * gets a poison damage-over-time effect whose damage grows with the dead actor's level.
 * WithSpecifics must be called before Activate, because the constructor sets none of the dice,
 * radius or effect fields. Activate returns null, so no follow-up runs at the death tile.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PoisonExplodeOnDeath : PassiveTalent, IActivateOnDeath {
  static readonly int TALENT_LVL = 1;
  protected int basePoisonDamage;
  protected Dice[] poisonTTL;
  protected Dice[] damageUpgrade;
  protected float actorLvlsPerUpgrade;
  protected int radius;
  protected BaseSpecialEffect.Id poisonExplodeFX;

  public PoisonExplodeOnDeath(TalentRepository.TalentId talentId, string i18nKey) : base(talentId, i18nKey, null, TALENT_LVL) {
  }

  public PoisonExplodeOnDeath WithSpecifics(int basePoisonDamage, Dice[] damageUpgrade, int actorLvlsPerUpgrade, int radius, BaseSpecialEffect.Id poisonExplodeFX, Dice[] poisonTTL) {
    this.basePoisonDamage = basePoisonDamage;
    this.damageUpgrade = damageUpgrade;
    this.actorLvlsPerUpgrade = actorLvlsPerUpgrade;
    this.poisonExplodeFX = poisonExplodeFX;
    this.radius = radius;
    this.poisonTTL = poisonTTL;
    return this;
  }

  public override ModifierType[] GetModifierTypes() {
    return modTypes;
  }

  public override ModifierId GetModifierId() {
    return ModifierId.PoisonExplodeOnDeath;
  }

  public Action<Tile, int> Activate(Entity actor) {
    Tile actorTile = actor.tile;
    // The burst effect is attached to the dead actor's tile object, not to the actor itself.
    GameManager.instance.fxManager.CreateFXAndAttach(poisonExplodeFX, actorTile.gameObject);
    HashSet<Tile> tiles = Tile.GetAround(actorTile, radius, true);
    foreach (var t in tiles) {
      if (t.HasEntity()) {
        // Duration and damage are rolled again for each affected entity, so entities in the same
        // burst can get different values.
        int timeToLiveInTurns = Dice.RollSeveral(poisonTTL);
        // The damage is negated so the health change hurts. For example, base 5, an upgrade roll
        // of 6, and level 12 with 4 levels per upgrade give -(5 + RoundToInt(6 * 3)) = -23.
        int healtht = -(basePoisonDamage + Mathf.RoundToInt(Dice.RollSeveral(damageUpgrade) * (actor.level / actorLvlsPerUpgrade)));
        ChangeHealthOverTimeEffect effect = new ChangeHealthOverTimeEffect(StatusEffect.Id.Poisoned, DamageType.Poison, healtht, timeToLiveInTurns, 1, GetModifierId());
        bool wasAdded = t.entity.AddTemporalModifier(effect);
        // The poison effect and the flash play even when the modifier was not added.
        GameManager.instance.fxManager.CreateFXAndAttach(BaseSpecialEffect.Id.POISON_FX, t.entity.gameObject);
        DoAfflictedEffect(t.entity);
        // The stack count is read back only after a successful add. If the modifier cannot be
        // found, 0 is reported.
        if (wasAdded) {
          ITemporalModifier tempMod = t.entity.GetTemporalModifier(GetModifierId());
          int stacks = 0;
          if (tempMod != null) {
            stacks = tempMod.GetAmountOfStacks();
          }
          t.entity.uiDynamicWorldTextGroup.InformPoisoned(actor, stacks);
        }
      }
    }
    return null;
  }

  private void DoAfflictedEffect(Entity entity) {
    // The entity flashes poison brown for 0.1 and is informed of a Poisoned tick for its own
    // visual effects.
    GameManager.instance.fxManager.FlashEntity(entity, .1f, ColorUtils.PoisonBrown);
    entity.InformEffectTickedForFX(StatusEffect.Id.Poisoned);
  }

  static readonly ModifierType[] modTypes = new ModifierType[] { FixedModifierType.PoisonExplodeOnDeath };
}
