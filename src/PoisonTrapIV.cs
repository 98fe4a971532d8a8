/// <summary>
/// Level 4 poison trap on the shared traps.poison key. The caller sets the damage and turn range,
/// with one stack and a poison chance of 1.
/// </summary>
public class PoisonTrapIV : AbstractPoisonusAttack {
  static readonly int TALENT_LVL = 4;
  static readonly string I18N = "traps.poison";

  public PoisonTrapIV(int healthChange, int minTTL, int maxTTL, ModifierId modifierId) : base(modifierId, TalentRepository.TalentId.POISON_TRAP, I18N, null, TALENT_LVL) {
    HEALTH_CHANGE = healthChange;
    MAX_NUM_STACKS = 1;
    POISON_CHANCE = 1;
    MIN_TIME_TO_LIVE = minTTL;
    MAX_TIME_TO_LIVE = maxTTL;
  }
}
