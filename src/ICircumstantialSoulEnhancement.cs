/// <summary>
/// Marks a soul enhancement whose effect applies only in certain circumstances.
/// </summary>
public interface ICircumstantialSoulEnhancement
{
}
