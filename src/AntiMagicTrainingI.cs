/// <summary>
/// Level 1 anti-magic tier: sets the magic resistance rating modifier to 1.25 and forwards
/// usesConstitution.
/// </summary>
public class AntiMagicTrainingI : AbstractAntiMagicTraining
{
    private static readonly int TALENT_LVL = 1;
    public AntiMagicTrainingI(bool usesConstitution) : base("AntiMagicTrainingI", "UI/Talents/AntiMagicTrainingI", TALENT_LVL, usesConstitution)
    {
        this.magicResistanceRatingModifier = 1.25f;
    }
}
