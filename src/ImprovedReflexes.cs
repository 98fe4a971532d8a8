/// <summary>
/// Passive talent holding two tuning numbers, a dodge modifier (default 1) and a trap dodge chance
/// modifier (default 0), and exposing them through its two interfaces. WithSpecifics overwrites
/// both on the same instance and returns it for chaining. It always reports the ImprovedReflexes
/// modifier id and a single fixed modifier type.
/// </summary>
public class ImprovedReflexes : PassiveTalent, IChangeFlatDodge, IChanceFlatTrapDodgeChance {
  float dodgeModifier;
  float trapDodgeModifier;

  public ImprovedReflexes(TalentRepository.TalentId id, string i18nKey, string iconResource, int talentLvl) : base(id, i18nKey, iconResource, talentLvl) {
    dodgeModifier = 1;
    trapDodgeModifier = 0;
  }

  public ImprovedReflexes WithSpecifics(float dodgeRatingModifier, float trapDodgeChanceModifier) {
    this.dodgeModifier = dodgeRatingModifier;
    this.trapDodgeModifier = trapDodgeChanceModifier;
    return this;
  }

  public float GetDodgeModifier() {
    return dodgeModifier;
  }

  public float GetTrapDodgeChanceModifier() {
    return trapDodgeModifier;
  }

  public override ModifierType[] GetModifierTypes() {
    return modTypes;
  }

  public override ModifierId GetModifierId() {
    return ModifierId.ImprovedReflexes;
  }

  static readonly ModifierType[] modTypes = new ModifierType[] { FixedModifierType.ImprovedReflexes };
}
