/// <summary>
/// Passive talent that, when asked to put an effect on a target, attaches a Debilitated
/// attribute-changing temporal modifier built from the stat changes, lifetime and stack limit set
/// by a subclass.
/// </summary>
public abstract class AbstractStudyTargetDefence : PassiveTalent, IPutEffectOnTargetModifier
{
    private static readonly ModifierType[] modTypes = new ModifierType[] { FixedModifierType.PutTemporalEffectOnTargetModifier };

    protected int STRENGTH_STAT_CHANGE;
    protected int AGILITY_STAT_CHANGE;
    protected int TIME_TO_LIVE;
    protected int MAX_NUM_STACK;

    protected AbstractStudyTargetDefence(string i18nKey, string iconResource, int talentLvl) : base(TalentRepository.TalentId.TARGET_DEFENCE_STUDY_ID, i18nKey, iconResource, talentLvl)
    {
    }

    public void PutEffect(Entity from, Entity target, float effectModifier, WeaponType weaponType, bool wasCrit)
    {
        // A new modifier is built on every call from the current field values; effectModifier,
        // weaponType and wasCrit do not affect it. The strength change fills the first pool slot
        // and the agility change the third, with zeros elsewhere.
        ChangeAttributesTemporalModifier effectFrom = new ChangeAttributesTemporalModifier(StatusEffect.Id.Debilitated, Attributes.PoolAttributes(STRENGTH_STAT_CHANGE, 0, AGILITY_STAT_CHANGE, 0, 0, 0, 0), TIME_TO_LIVE, MAX_NUM_STACK, ModifierId.StudyTargetDefence);

        target.AddTemporalModifier(effectFrom);
    }

    public override ModifierType[] GetModifierTypes()
    {
        return modTypes;
    }

    public override ModifierId GetModifierId()
    {
        return ModifierId.StudyTargetDefence;
    }
}
