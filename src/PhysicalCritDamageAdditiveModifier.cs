/// <summary>
/// Passive talent that reports a fixed, caller-supplied change to physical critical damage.
/// GetModifierValue ignores the entity it is given. The talent sits under a caller-chosen modifier
/// id and the physical crit damage additive modifier type.
/// </summary>
public class PhysicalCritDamageAdditiveModifier : PassiveTalent, IValueModifier<float> {
  protected float critDamageChange;
  protected ModifierId modifierId;

  public PhysicalCritDamageAdditiveModifier(float critDamageChange, TalentRepository.TalentId talentId, ModifierId modId, string i18nKey, string iconResource, int talentLvl = 1) : base(talentId, i18nKey, iconResource, talentLvl) {
    this.critDamageChange = critDamageChange;
    this.modifierId = modId;
  }

  public float GetModifierValue(Entity e) {
    return critDamageChange;
  }
 
  public override ModifierType[] GetModifierTypes() {
    return modTypes;
  }

  public override ModifierId GetModifierId() {
    return modifierId;
  }

  static readonly ModifierType[] modTypes = new ModifierType[] { FixedModifierType.PhysicalCritDamageAdditiveModifier };
}
