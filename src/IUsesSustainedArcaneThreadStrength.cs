/// <summary>
/// Reports how much sustained arcane thread strength is used, as an integer.
/// </summary>
public interface IUsesSustainedArcaneThreadStrength
{
    int GetSustainedArcaneThreadStrengthUsed();
}
