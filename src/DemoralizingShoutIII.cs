/// <summary>
/// Level-3 shout: drain of -800 for a duration of 5 within radius 4, cooldown 6. Like the other
/// levels it bypasses WithSpecifics and sets energyUsed to 0.
/// </summary>
public class DemoralizingShoutIII : AbstractDemoralizingShout
{
    private static readonly int TALENT_LVL = 3;
    private static readonly int COOLDOWN = 6;

    public DemoralizingShoutIII(ActionType actionType) : base(TalentRepository.TalentId.DEMORALIZING_SHOUT_ID, "DemoralizingShoutIII", "UI/Talents/DemoralizingShoutIII",
        actionType, TALENT_LVL, COOLDOWN)
    {
        ENERGY_REMOVE = -800;
        DURATION = 5;
        RADIUS = 4;
        specialEffectId = BaseSpecialEffect.Id.DEMORALIZING_SHOUT_FX_III;
        energyUsed = 0;
    }
}
