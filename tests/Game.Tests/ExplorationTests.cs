using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Exploration: moving, running, waiting, auto-explore, the mouse path, the view and the fog, stairs both ways, doors and keys, chests, the input state.</summary>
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

    /// <summary>A new Main campaign game, at home, where no creature is about.</summary>
    static void HomeGame(HostSession game)
    {
        game.Send("wait");
        game.Send("click Dawn of Shadows\nclick Female\nclick Easy\nclick Confirm\nclick Troll\nclick Confirm\nclick Warrior\ntype Name Tester\nclick Confirm");
        game.Send("Confirm\nclick Close");
        Assert.Contains("at home", game.Status);
    }

    [Fact]
    public void EachMoveGoesOneTileItsWayAndTheViewAndFogFollow()
    {
        using var game = new HostSession();
        HomeGame(game);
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
        // The clock shows whole steps of minutes, which a turn's wait may not fill.
        for (int i = 0; i < 6 && time == Regex.Match(game.Status, @"time (\S+ day \d+)").Groups[1].Value; i++)
        {
            game.Send("Wait");
            Assert.Equal(tile, game.Tile);
        }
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
    public void RunAutoExploreFindsTheStairsAMousePathWalksThereAndTheyLeadDownAndBackUp()
    {
        using var game = new HostSession();
        HomeGame(game);
        Assert.Contains("No exit found yet", game.Send("LookForExit"));
        // Off the stairs, taking them does nothing.
        var start = game.Tile;
        game.Send("ChangeLevel");
        Assert.Contains("at home", game.Status);
        // Running goes on along the row until something stops it.
        game.Send("ContinousMove\nMoveLeft");
        Assert.True(game.Tile.x < start.x - 1 && game.Tile.y == start.y, game.All.ToString());
        start = game.Tile;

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

    [Fact]
    public void DoorsOpenCloseAndAreKickedInALockedOneTakesItsOwnKeyAndAChestGivesItsLoot()
    {
        // The Main campaign's first level made in the level editor: a door, one with a barrel in it and a locked one
        // between walls, two keys, a chest.
        string assets = ToolsTests.EditedHome("GRASSLANDS",
            "click Wall\nclicktile 2 2\nclicktile 4 2\nclicktile 8 2\nclicktile 10 2\nclicktile 12 2",
            "click Door\nclicktile 3 2\ntoggle Specific key: on\ndropdown Key type: GoldenSquareKey\nclicktile 11 2\ntoggle Is locked: on\ndropdown Key type: SilverSquareKey\nclicktile 9 2",
            "click Monster\ndropdown Entity tier: Object\ndropdown Entity: Barrel\nclicktile 11 2",
            "click Item\ndropdown Item Type Key\ntype Item Level 1\ndropdown Item golden square key\nclicktile 5 4\ndropdown Item silver square key\nclicktile 6 4",
            "click Interactable\ndropdown Interactable type: WoodenChest\nclicktile 8 5");
        using var game = new HostSession(null, "--assets", assets);
        game.NewGame("Dawn of Shadows");
        game.Send("Confirm");
        Assert.Contains("at home (14x10", game.Status);

        // Walking into the door opens it; the door action closes it and opens it again; then it lets the player through.
        game.Send("MoveLeft\nMoveLeft\nMoveLeft");
        Assert.Equal((3, 3), game.Tile);
        Assert.Matches("[:;] door 3,2", game.Sight);
        game.Send("MoveDown");
        Assert.Equal((3, 3), game.Tile);
        Assert.Contains("open door 3,2", game.Sight);
        game.Send("ChangeDoorState\nMoveDown");
        Assert.Matches("[:;] door 3,2", game.Sight);
        game.Send("ChangeDoorState\nMoveDown\nMoveDown\nMoveDown");
        Assert.Equal((3, 1), game.Tile);

        // The locked door stays shut with no key and with the wrong one, and opens with its own.
        game.Send("clicktile 9 3");
        Assert.Equal((9, 3), game.Tile);
        Assert.Contains("Locked. It needs a silver square key.", game.Send("MoveDown"));
        Assert.Contains("golden square key", game.Send("clicktile 5 4\nPickItem"));
        game.Send("clicktile 9 3");
        Assert.Contains("Locked. It needs a silver square key.", game.Send("MoveDown"));
        // The wrong key used on it names itself; the map swallows the first click after the inventory's Use.
        Assert.Contains("The golden square key doesn't fit the door", game.Send("ViewInventory\nclick golden square key\nclick Use\nclicktile 9 2\nclicktile 9 2"));
        Assert.Contains("locked door 9,2", game.Sight);
        Assert.Contains("silver square key", game.Send("clicktile 6 4\nPickItem"));
        game.Send("clicktile 9 3");
        Assert.Contains("Door unlocked", game.Send("MoveDown"));
        Assert.Matches("[:;] door 9,2", game.Sight);
        game.Send("MoveDown");
        Assert.Contains("open door 9,2", game.Sight);
        game.Send("MoveDown\nMoveDown");
        Assert.Equal((9, 1), game.Tile);

        // The chest opens when walked into and leaves its loot on its tile.
        game.Send("clicktile 8 4");
        Assert.Equal((8, 4), game.Tile);
        Assert.DoesNotMatch("; [^;]+ 8,5", game.Sight.Replace("Chest 8,5", ""));
        // Its tile menu holds the input while it is shown: a move key closes it and leaves the player where it is.
        string menu = game.Send("clicktile 8 5 right");
        Assert.Contains("state InContextualTileMenu", game.Status);
        Assert.Contains("  Use\n", menu);
        game.Send("MoveLeft");
        Assert.Equal((8, 4), game.Tile);
        Assert.Contains("state InGame", game.Status);
        game.Send("MoveUp");
        Assert.Equal((8, 4), game.Tile);
        Assert.Matches("; [^;]+ 8,5", game.Sight.Replace("Chest 8,5", ""));

        // The first door, closed again, kicked in.
        game.Send("clicktile 3 3\nChangeDoorState\nMoveDown");
        Assert.Equal((3, 3), game.Tile);
        Assert.Contains("Wooden door, DoorClosed", game.Send("show 3 2"));
        game.Send("Kick\nMoveDown");
        Assert.Contains("Wooden door, Broken", game.Send("show 3 2"));
        Assert.Contains("open door 3,2", game.Sight);

        // The golden key can't lock the door the barrel blocks: it stays open.
        game.Send("clicktile 11 3\nChangeDoorState\nMoveDown");
        Assert.Contains("Something blocks the door", game.Send("ViewInventory\ndoubleclick golden square key\nMoveDown"));
        Assert.Contains("Wooden door, DoorOpen", game.Send("show 11 2"));

        // The level has no exit: auto-explore still walks on to what is left to explore.
        var at = game.Tile;
        game.Send("AutoExplore");
        Assert.NotEqual(at, game.Tile);
    }

    [Fact]
    public void TheInputStateFollowsTheInventoryAndTheMenuOpeningAndClosing()
    {
        using var game = new HostSession();
        NewGame(game);
        string State() => Regex.Match(game.Status, @"state (\w+)").Groups[1].Value;
        var tile = game.Tile;
        Assert.Contains("[UIInventoryInfo]", game.Send("ViewInventory"));
        Assert.Equal("Inventory", State());
        game.Send("MoveUp\nMoveRight");
        Assert.Equal(tile, game.Tile);
        game.Send("ViewInventory");
        Assert.Equal("InGame", State());
        game.Send("ViewInventory\nCancel");
        Assert.Equal("InGame", State());
        Assert.Contains("[UIMenu]", game.Send("Cancel"));
        Assert.Equal("InMenu", State());
        game.Send("MoveUp");
        Assert.Equal(tile, game.Tile);
        game.Send("click Return to Game");
        Assert.Equal("InGame", State());
    }
    [Fact]
    public void AHiddenTrapGoesOffUnderThePlayerAndOneTheWandDetectsIsPassedSafely()
    {
        // Where the traps fall and whether they go off is chance: the whole runs again on a new level.
        HostSession.Retry(() =>
        {
            // The Main campaign's first level generated in the level editor with traps on about a third of its floor.
            string assets = ToolsTests.AssetsFolder();
            using (var editor = new HostSession(null, "--editor", "--scene", "editor", "--assets", assets))
            {
                editor.Send("dropdown Editor Campaign Main\nclick Level\n" + ToolsTests.Generate("draft", "GRASSLANDS", 14, 10).Replace("avgNumTrapsGenerated -1", "avgNumTrapsGenerated 30"));
                editor.Send("type levelIdField home\nclick Save");
            }
            using var game = new HostSession(null, "--assets", assets);
            HomeGame(game);
            Assert.Contains("at home (14x10", game.Status);
            List<(int x, int y)> Traps() => Enumerable.Range(1, 12).SelectMany(x => Enumerable.Range(1, 8).Select(y => (x, y)))
                .Where(t => game.Send($"show {t.x} {t.y}").Contains("; trap")).ToList();

            // Walking onto traps the player does not know of: one goes off (the rest may miss their roll).
            bool wentOff = false;
            foreach (var trap in Traps().Take(8))
            {
                if (game.Seen("trap").Contains(trap) || game.Seen("sprung trap").Contains(trap)) continue;
                string stepped = game.Send($"clicktile {trap.x} {trap.y}");
                if (game.Tile != trap) continue;
                if (game.Seen("sprung trap").Contains(trap)) { wentOff = true; break; }
            }
            Assert.True(wentOff, game.All.ToString());

            // The Wand of Detect Traps shows the traps in view; one walked onto then stays as it was.
            string inventory = game.Send("ViewInventory");
            string wand = Regex.Match(inventory, @"  (Wand of Detect Traps[^\n]*)\n").Groups[1].Value;
            Assert.Contains("A trap!", game.Send($"click {wand}\nclick Use"));
            var known = game.Seen("trap").Where(t => !game.Seen("sprung trap").Contains(t)).ToList();
            Assert.NotEmpty(known);
            foreach (var trap in known)
            {
                game.Send($"clicktile {trap.x} {trap.y}");
                if (game.Tile != trap) continue;
                Assert.DoesNotContain(trap, game.Seen("sprung trap"));
                Assert.Contains(trap, game.Seen("trap"));
                return;
            }
            Assert.Fail("no known trap reached\n" + game.All);
        });
    }

    [Fact]
    public void AHoleDropsThePlayerIntoTheNextLevelAndItsWayBackLeadsHome()
    {
        // Home, an open level made in the level editor, with a one-way hole to the woods.
        string assets = ToolsTests.EditedHome("GRASSLANDS",
            "click Level Change\ndropdown Source Level: home\ndropdown Target Level: HOME_WOODS_1\ndropdown Campaign: Main\ndropdown Lvl Change Type: Hole\ntoggle One Way: on\nclicktile 5 4");
        using var game = new HostSession(null, "--assets", assets);
        HomeGame(game);
        game.Send("clicktile 5 4");
        Assert.Equal((5, 4), game.Tile);
        Assert.Contains("exit to HOME_WOODS_1 5,4", game.Sight);
        game.Send("ChangeLevel");
        Assert.Contains("at HOME_WOODS_1", game.Status);
        // The woods are new: the player lands on their way back.
        Assert.Equal(game.Tile, Assert.Single(game.Seen("exit to home")));
        game.Send("ChangeLevel");
        Assert.Contains("at home", game.Status);
        Assert.Equal((5, 4), game.Tile);
    }
}
