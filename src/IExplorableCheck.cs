/// <summary>
/// Explorable with two buttons. Each button has a check that takes the player and its own
/// translated text, and the second button can be enabled per player.
/// </summary>
public interface IExplorableCheck : IExplorable
{
    void SecondBtnCheck(Player player);
    void FirstBtnCheck(Player player);
    string GetTranslatedGoAheadBtnText();
    string GetTranslatedSecondBtnText();
    bool SecondButtonEnabled(Player player);
}
