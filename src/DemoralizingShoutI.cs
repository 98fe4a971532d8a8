/// <summary>
/// Level-1 shout: drain of -500 for a duration of 3 within radius 2, cooldown 6. It skips
/// WithSpecifics and sets energyUsed to 0 in place of the base 800.
/// </summary>
public class DemoralizingShoutI : AbstractDemoralizingShout
{
    private static readonly int TALENT_LVL = 1;
    private static readonly int COOLDOWN = 6;

    public DemoralizingShoutI(ActionType actionType) : base(TalentRepository.TalentId.DEMORALIZING_SHOUT_ID, "DemoralizingShoutI", "UI/Talents/DemoralizingShoutI", 
        actionType, TALENT_LVL, COOLDOWN)
    {
        ENERGY_REMOVE = -500;
        DURATION = 3;
        RADIUS = 2;
        specialEffectId = BaseSpecialEffect.Id.DEMORALIZING_SHOUT_FX_I;
        energyUsed = 0;
    }
}
