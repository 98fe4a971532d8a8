/*
 * Checks how play begins: a new Challenge Dungeon game opens on its start level with its enemies
 * and responds to moves, and the main scene opened directly with no data folder starts the
 * Prelude's first level with a player.
 */
using System.Linq;
using System.Text.RegularExpressions;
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
        // The level asks for 16 ± 2 enemies.
        int npcs = int.Parse(Regex.Match(game.Status, @"(\d+) NPCs").Groups[1].Value);
        Assert.InRange(npcs, 14, 18);
        var tiles = new[] { game.Tile }.ToList();
        foreach (string move in new[] { "MoveUp", "MoveRight", "MoveDown", "MoveLeft" })
        {
            game.Send(move);
            tiles.Add(game.Tile);
        }
        // Any single move may leave the tile unchanged; the test asks only that the five readings
        // are not all the same.
        Assert.True(tiles.Distinct().Count() > 1, game.All.ToString());
    }

    [Fact]
    public void MainSceneWithoutACreatorOrASaveStartsThePreludeWithAPlayer()
    {
        // A null data folder and "--scene main" open the main scene straight away, with no
        // character creator or save.
        using var game = new HostSession(null, "--scene", "main");
        game.Send("wait");
        Assert.Matches(@"at lvl_0 .*, tile \d+,\d+, HP \d+/\d+", game.Status);
    }
}
