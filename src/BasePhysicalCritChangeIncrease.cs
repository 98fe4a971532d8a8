/// <summary>
/// Passive talent raising physical crit rating, with a separate value while its owner is invisible;
/// GetModifierValue picks between the two with IsInvisible. Both values start equal to the
/// constructor's increase, so stealth makes no difference until SetDifferentialWhenStealthed sets
/// its own value. The modifier id comes from the constructor rather than being fixed.
/// </summary>
public class BasePhysicalCritChangeIncrease : PassiveTalent, IValueModifier<float>
{
    private static readonly ModifierType[] modTypes = new ModifierType[] { FixedModifierType.PhysicalCritRatingModifier };

    protected float critRatingIncrease;
    protected float modifierWhenStealthed;
    protected ModifierId modifierId;

    public BasePhysicalCritChangeIncrease(float critRatingIncrease, TalentRepository.TalentId talentId, ModifierId modId, string i18nKey, string iconResource, int talentLvl) : base(talentId, i18nKey, iconResource, talentLvl)
    {
        this.modifierWhenStealthed = critRatingIncrease;
        this.critRatingIncrease = critRatingIncrease;
        this.modifierId = modId;
    }
    public static BasePhysicalCritChangeIncrease GetWarriorOrganTargeting()
    {
        // Both the normal and the stealthed value are 1.5 here.
        return new BasePhysicalCritChangeIncrease(1.5f, TalentRepository.TalentId.ORGAN_TARGETING_ID, ModifierId.OrganTargeting, "OrganTargeting", "UI/Talents/OrganTargeting", 1);
    }

    public BasePhysicalCritChangeIncrease SetDifferentialWhenStealthed(float modifierWhenStealthed)
    {
        this.modifierWhenStealthed = modifierWhenStealthed;
        return this;
    }

    public float GetModifierValue(Entity e)
    {
        if (e.IsInvisible())
        {
            return modifierWhenStealthed;
        }
        return critRatingIncrease;
    }

    public override ModifierType[] GetModifierTypes()
    {
        return modTypes;
    }

    public override ModifierId GetModifierId()
    {
        return modifierId;
    }
}
