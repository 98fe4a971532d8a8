/// <summary>
/// Level-2 shout: drain of -650 for a duration of 4 within radius 3, cooldown 6. The fields are
/// assigned directly, and energyUsed is set to 0 in place of the base 800.
/// </summary>
public class DemoralizingShoutII : AbstractDemoralizingShout
{
    private static readonly int TALENT_LVL = 2;
    private static readonly int COOLDOWN = 6;

    public DemoralizingShoutII(ActionType actionType) : base(TalentRepository.TalentId.DEMORALIZING_SHOUT_ID, "DemoralizingShoutII", "UI/Talents/DemoralizingShoutII",
        actionType, TALENT_LVL, COOLDOWN)
    {
        ENERGY_REMOVE = -650;
        DURATION = 4;
        RADIUS = 3;
        specialEffectId = BaseSpecialEffect.Id.DEMORALIZING_SHOUT_FX_II;
        energyUsed = 0;
    }
}
