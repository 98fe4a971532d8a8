/*
 * Passive talent reporting a fixed melee block amount under MeleeBlockAmountModifier;
 * GetModifierValue ignores the entity and returns MELEE_BLOCK_AMOUNT_MODIFIER_INC.
 */
using Newtonsoft.Json;
public class AbstractHardenedShield : PassiveTalent, IValueModifier<float>
{

    private static readonly ModifierType[] modTypes = new ModifierType[] { FixedModifierType.MeleeBlockAmountModifier };

    /// <summary>
    /// Zero until a tier subclass assigns it in its constructor.
    /// </summary>
    protected float MELEE_BLOCK_AMOUNT_MODIFIER_INC;

    protected AbstractHardenedShield(string i18nKey, string iconResource, int talentLvl) : base(TalentRepository.TalentId.HARDENED_SHIELD, i18nKey, iconResource, talentLvl)
    {
    }

    public float GetModifierValue(Entity e)
    {
        return MELEE_BLOCK_AMOUNT_MODIFIER_INC;
    }

    public override ModifierType[] GetModifierTypes()
    {
        return modTypes;
    }

    public override ModifierId GetModifierId()
    {
        return ModifierId.HardenedShield;
    }
}
