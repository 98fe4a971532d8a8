/// <summary>
/// Applies a game-start soul enhancement to a player.
/// </summary>
public interface IGameStartSoulEnhancement
{
    void Apply(Player p);
}
