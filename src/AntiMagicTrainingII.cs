/// <summary>
/// Level 2 anti-magic tier: sets the magic resistance rating modifier to 1.8 and forwards
/// usesConstitution to the base constructor.
/// </summary>
public class AntiMagicTrainingII : AbstractAntiMagicTraining
{
    private static readonly int TALENT_LVL = 2;
    public AntiMagicTrainingII(bool usesConstitution) : base("AntiMagicTrainingII", "UI/Talents/AntiMagicTrainingII", TALENT_LVL, usesConstitution)
    {
        this.magicResistanceRatingModifier = 1.8f;
    }
}
