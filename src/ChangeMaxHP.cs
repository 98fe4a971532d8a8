/// <summary>
/// Passive talent whose GetModifierValue always returns the constructor's percentage, whatever the
/// owner, reported under the ChangeMaxHPMultiplicative type with the fixed ChangeMaxHP id.
/// </summary>
public class ChangeMaxHP: PassiveTalent, IValueModifier<float> {

	private static readonly ModifierType[] modTypes = { FixedModifierType.ChangeMaxHPMultiplicative };

	private float percentageChanged;

	public ChangeMaxHP(TalentRepository.TalentId id, string i18n, string iconResource, int talentLvl, float percentageChanged) : 
		base(id, i18n, iconResource, talentLvl) {
		this.percentageChanged = percentageChanged;
	}

	public float GetModifierValue(Entity mOwner) {
		return percentageChanged;
	}

    public override ModifierType[] GetModifierTypes() {
		return modTypes;
	}

	public override ModifierId GetModifierId() {
		return ModifierId.ChangeMaxHP;
	}
}
