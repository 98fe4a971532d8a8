using System.Linq;
using Xunit;

public class StartTests
{
    [Fact]
    public void NewChallengeGameOpensOnItsFirstLevelAndMovesTakeTurns()
    {
        using var game = new HostSession();
        Assert.Contains("[MainMenu]", game.Send("wait"));
        game.NewGame();
        Assert.Contains("scene main, state InGame, at CHALLENGE_DUNGEON_START", game.Status);
        var tiles = new[] { game.Tile }.ToList();
        foreach (string move in new[] { "MoveUp", "MoveRight", "MoveDown", "MoveLeft" })
        {
            game.Send(move);
            tiles.Add(game.Tile);
        }
        Assert.True(tiles.Distinct().Count() > 1, game.All.ToString());
    }
}
