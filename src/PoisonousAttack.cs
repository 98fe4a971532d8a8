/// <summary>
/// Poison-on-attack talent fixed at level 1. Unlike the trap variants, the caller also supplies the
/// icon, the stack limit and the poison chance, along with the damage and turn range.
/// </summary>
public class PoisonousAttack : AbstractPoisonusAttack {
  static readonly int TALENT_LVL = 1;

  public PoisonousAttack(TalentRepository.TalentId talentId, string i18n, string iconResource, int healthChange, int maxNumStacks, float poisonChance, int minTTL, int maxTTL, ModifierId modifierId) : base(modifierId, talentId, i18n, iconResource, TALENT_LVL) {
    HEALTH_CHANGE = healthChange;
    MAX_NUM_STACKS = maxNumStacks;
    POISON_CHANCE = poisonChance;
    MIN_TIME_TO_LIVE = minTTL;
    MAX_TIME_TO_LIVE = maxTTL;
  }
}
