/// <summary>
/// Tracks mana: current and maximum values, spending, and recovery that returns an int.
/// </summary>
public interface IManaContainer
{
    int GetCurrentMana();
    int GetCurrentMaxMana();
    void UseMana(int amount);
    int RecoverMana(int amount);
}
