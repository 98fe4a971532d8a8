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
                bool foesNear = game.Seen("enemy").Length > 0;
                game.Send(move.Key);
                var after = game.Tile;
                // A blocked move stays; a foe in view may push or pull the player in its turn.
                if (after == before || foesNear || game.Seen("enemy").Length > 0) continue;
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
}
