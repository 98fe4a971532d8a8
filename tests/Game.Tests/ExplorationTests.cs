using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Exploration in a new Challenge Dungeon game: moving, the view and the fog, the exits and the keys.</summary>
public class ExplorationTests
{
    static readonly Dictionary<string, (int dx, int dy)> moves = new Dictionary<string, (int, int)>
    {
        ["MoveUp"] = (0, 1), ["MoveUpRight"] = (1, 1), ["MoveRight"] = (1, 0), ["MoveDownRight"] = (1, -1),
        ["MoveDown"] = (0, -1), ["MoveDownLeft"] = (-1, -1), ["MoveLeft"] = (-1, 0), ["MoveUpLeft"] = (-1, 1),
    };

    static (int lit, int explored) View(HostSession game)
    {
        Match m = Regex.Match(game.Sight, @"in view \((\d+) tiles lit, (\d+) explored\)");
        return (int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value));
    }

    static string NewGame(HostSession game)
    {
        game.Send("wait");
        game.Send("click Challenge Dungeon");
        game.Send("click Easy\nclick Confirm\nclick Human\nclick Confirm\nclick Warrior\ntype Name Tester\nclick Confirm");
        return game.Send("click Close");
    }

    [Fact]
    public void EachMoveGoesOneTileItsWayAndTheViewAndFogFollow()
    {
        using var game = new HostSession();
        NewGame(game);
        Assert.Contains("state InGame", game.Status);
        string look = game.Send("LookForExit");
        Assert.True(look.Contains("No exit found yet") || look.Contains("camera on "), game.All.ToString());

        int moved = 0, viewChanged = 0;
        for (int round = 0; round < 3 && (moved < 4 || viewChanged == 0); round++)
            foreach (var move in moves)
            {
                var before = game.Tile;
                var viewBefore = View(game);
                game.Send(move.Key);
                var after = game.Tile;
                if (after == before) continue;
                moved++;
                Assert.Equal((before.x + move.Value.dx, before.y + move.Value.dy), after);
                var view = View(game);
                Assert.True(view.lit > 0 && view.explored >= viewBefore.explored && view.explored >= view.lit, game.All.ToString());
                if (view != viewBefore) viewChanged++;
            }
        Assert.True(moved >= 4 && viewChanged > 0, game.All.ToString());

        string time = Regex.Match(game.Status, @"time (\S+ day \d+)").Groups[1].Value;
        var tile = game.Tile;
        game.Send("Wait\nWait");
        Assert.Equal(tile, game.Tile);
        Assert.NotEqual(time, Regex.Match(game.Status, @"time (\S+ day \d+)").Groups[1].Value);
    }

    [Fact]
    public void EveryRandomDoorHasAKeyThatFitsIt()
    {
        Assert.NotNull(ItemRepository.GoldCoins);
        List<Key.KeyType> doorKeys = Key.GetRandomDoorKeyTypes();
        Assert.NotEmpty(doorKeys);
        foreach (Key.KeyType type in doorKeys)
            Assert.Equal(type, Key.GetTemplateFor(type).GetKeyType());
        Assert.DoesNotContain(Key.KeyType.InsectoidsHatcheryKey, doorKeys);
    }

    [Fact]
    public void AutoExploreFindsTheStairsAMousePathWalksThereAndTheyLeadDownAndBackUp()
    {
        using var game = new HostSession();
        game.Send("wait");
        game.Send("click Dawn of Shadows\nclick Female\nclick Easy\nclick Confirm\nclick Troll\nclick Confirm\nclick Warrior\ntype Name Tester\nclick Confirm");
        game.Send("Confirm\nclick Close");
        Assert.Contains("at home", game.Status);
        Assert.Contains("No exit found yet", game.Send("LookForExit"));
        // Off the stairs, taking them does nothing.
        var start = game.Tile;
        game.Send("ChangeLevel");
        Assert.Contains("at home", game.Status);

        for (int i = 0; i < 40 && game.Seen("exit to HOME_WOODS_1").Length == 0; i++) game.Send("AutoExplore");
        Assert.NotEqual(start, game.Tile);
        var stairs = Assert.Single(game.Seen("exit to HOME_WOODS_1"));
        Assert.Contains($"camera on {stairs.x},{stairs.y}", game.Send("LookForExit"));

        // The mouse path back to the first tile, and then to the stairs.
        game.Send($"clicktile {start.x} {start.y}");
        Assert.Equal(start, game.Tile);
        game.Send($"clicktile {stairs.x} {stairs.y}");
        Assert.Equal(stairs, game.Tile);

        game.Send("ChangeLevel");
        Assert.Contains("at HOME_WOODS_1", game.Status);
        Assert.Equal(game.Tile, Assert.Single(game.Seen("exit to home")));
        game.Send("ChangeLevel");
        Assert.Contains("at home", game.Status);
        Assert.Equal(stairs, game.Tile);
    }
}
