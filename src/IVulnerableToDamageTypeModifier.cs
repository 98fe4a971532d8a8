/// <summary>
/// Gives a vulnerability's damage type id and its percentage.
/// </summary>
public interface IVulnerableToDamageTypeModifier
{
    DamageType.Id GetVulnerabilityType();
    float GetVulnerabilityPercentage();
}
