/// <summary>
/// Passive loot talent whose GetModifierValue always returns the constructor's percentage, whatever
/// the owner, under the ChangeLootMultiplicative type; the modifier id comes from the caller, so
/// one class can back several distinct talents.
/// </summary>
public class ChangeLootAmount : PassiveTalent, IValueModifier<float> {
	private static readonly ModifierType[] modTypes = { FixedModifierType.ChangeLootMultiplicative };

	private float percentageChanged;
	private ModifierId modId;

	public ChangeLootAmount(TalentRepository.TalentId id, string i18n, string iconResource, int talentLvl, float percentageChanged, ModifierId modId) : 
		base(id, i18n, iconResource, talentLvl) {
		this.percentageChanged = percentageChanged;
		this.modId = modId;
	}

	public float GetModifierValue(Entity mOwner) {
		return percentageChanged;
	}

    public override ModifierType[] GetModifierTypes() {
		return modTypes;
	}

	public override ModifierId GetModifierId() {
		return modId;
	}
}
