using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Turns, NPC AI and combat, played from the start: a Challenge Dungeon troll warrior on Easy explores until
/// enemies are in view and fights them, turn by turn.
/// </summary>
public class CombatTests
{
    static string Clock(HostSession game) => Regex.Match(game.Status, @"time (\d+:\d+ day \d+)").Groups[1].Value;

    static HostSession NewFighter()
    {
        var game = new HostSession();
        game.Send("wait");
        game.Send("click Challenge Dungeon");
        game.Send("click Easy\nclick Confirm\nclick Troll\nclick Confirm\nclick Warrior\ntype Name Tester\nclick Confirm");
        Assert.Contains("state InGame", game.Status);
        return game;
    }

    static HostSession NewHero(string characterClass, string difficulty = "Easy", params string[] gear)
    {
        var game = new HostSession();
        game.Send("wait");
        game.Send("click Challenge Dungeon");
        game.Send($"click {difficulty}\nclick Confirm\nclick Human\nclick Confirm\nclick {characterClass}\ntype Name Tester\nclick Confirm\nclick Close");
        var home = game.Tile;
        foreach (string item in gear)
        {
            var at = game.Seen(item)[0];
            game.Send(Step(home, at) + "\nPickItem\n" + Step(at, home) + "\nwait");
            game.Send(game.Status.Contains("Tutorial") ? "click Close" : "wait");
        }
        game.Send("ViewInventory\nclick " + gear[0] + "\nclick Equip\nCancel\nwait");
        game.Send(game.Status.Contains("state InGame") ? "wait" : "click Close\nCancel");
        Assert.Contains("state InGame", game.Status);
        return game;
    }

    /// <summary>The move action that steps from one tile onto a neighbouring one (up is y + 1).</summary>
    internal static string Step((int x, int y) from, (int x, int y) to) =>
        "Move" + (to.y > from.y ? "Up" : to.y < from.y ? "Down" : "") + (to.x > from.x ? "Right" : to.x < from.x ? "Left" : "");

    static int Distance((int x, int y) a, (int x, int y) b) => System.Math.Max(System.Math.Abs(a.x - b.x), System.Math.Abs(a.y - b.y));

    static int steps;

    /// <summary>One turn: toward the nearest enemy in view (a step, or a blow when next to it), else exploring or waiting.</summary>
    static string Turn(HostSession game)
    {
        var (x, y) = game.Tile;
        var enemies = game.Seen("enemy");
        if (enemies.Length > 0)
        {
            var (ex, ey) = enemies.OrderBy(e => System.Math.Max(System.Math.Abs(e.x - x), System.Math.Abs(e.y - y))).First();
            return game.Send($"clicktile {ex} {ey}");
        }
        string printed = game.Send("AutoExplore");
        // Auto-explore may walk into an altar or a merchant, whose window waits for an answer.
        if (game.Status.Contains("InDecisionPopup")) printed += game.Send("Cancel");
        // Where it goes nowhere (a foe the next tile would see, one shooting from the dark): a step of the player's own.
        return game.Tile == (x, y) ? printed + game.Send(HostSession.Step(steps++)) : printed;
    }

    [Fact]
    public void TurnsGoRoundThePlayerActsOnInputAndTheNPCsActBetween()
    {
        using var game = NewFighter();
        string start = Clock(game);
        game.Send("wait 90");
        Assert.Equal(start, Clock(game));

        const string struck = @"log: (?!Tester)[^\n]*(hit|missed) Tester|log: Tester (dodged|blocked|shrugged)";
        bool npcsActed = false;
        for (int i = 0; i < 60 && !npcsActed; i++)
        {
            string[] before = game.Sight.Split("; ").Where(s => s.Contains("enemy ")).ToArray();
            if (before.Length == 0)
            {
                // A foe out of sight may strike too (a slinger in the dark).
                npcsActed = Regex.IsMatch(Turn(game), struck);
                continue;
            }
            string printed = game.Send("Wait");
            string[] after = game.Sight.Split("; ").Where(s => s.Contains("enemy ")).ToArray();
            npcsActed = !before.SequenceEqual(after) || Regex.IsMatch(printed, struck);
        }
        Assert.True(npcsActed, game.All.ToString());
        Assert.NotEqual(start, Clock(game));
    }

    [Fact]
    public void AMeleeFightLogsTheBlowsAndAKillGivesXPAndDropsLootOnTheFoesTile()
    {
        const string blowLogged = @"log: [^\n]*(Tester (hit|critically hit|missed) the |(hit|missed) Tester|dodged)";
        var printed = new StringBuilder();
        string loot = "", all = "";
        // a fight may be lost before a foe that carries loot falls: then a new game
        for (int life = 0; life < 3 && loot == ""; life++)
        {
            using var game = NewFighter();
            for (int i = 0; i < 300 && loot == "" && !game.Status.Contains("GameOver"); i++)
            {
                if (!game.Status.Contains("InGame"))
                {
                    Settle(game);
                    continue;
                }
                var hp = Regex.Match(game.Status, @"HP (-?\d+)/(\d+)");
                if (int.Parse(hp.Groups[1].Value) * 2 < int.Parse(hp.Groups[2].Value))
                {
                    printed.Append(game.Send(game.Seen("enemy").Length > 0 ? "Action6" : "Rest"));
                    continue;
                }
                // what lies on the nearest foe's tile before the turn, and after it when the turn killed the foe
                var foes = game.Seen("enemy");
                var foe = foes.OrderBy(e => Distance(e, game.Tile)).FirstOrDefault();
                string[] before = Lying(game, foe);
                int xp = game.Number("xp");
                string turn = Turn(game);
                printed.Append(turn);
                if (foes.Length > 0 && game.Number("xp") > xp && !game.Seen("enemy").Contains(foe) && Lying(game, foe).Except(before).Any())
                    loot = turn + string.Join("; ", Lying(game, foe).Except(before));
            }
            // a kill runs the foe's death once, not again in its Update later in the frame
            Assert.False(game.Logged("did not died. Forcing destruction!", 5), game.All.ToString());
            all += game.All;
        }
        Assert.True(loot != "", all);
        Assert.Matches(@"log: Tester (critically )?hit the ", loot);
        Assert.Matches(blowLogged, printed.ToString());
        Assert.Matches(@"~ \d+ dmg", printed.ToString());
    }

    /// <summary>Back to the game from a level up (its first focus and ability card) or a popup met on the way.</summary>
    static void Settle(HostSession game) =>
        game.Send(game.Status.Contains("LevelingUp") ? "click Next Step\nclick Talent 1\nclick Finish Level Up" : "click Close");

    /// <summary>What the last status saw lying on a tile: items and objects, not creatures.</summary>
    static string[] Lying(HostSession game, (int x, int y) tile) =>
        game.Sight.Split(": ", 2)[^1].Split("; ").Where(s => s.EndsWith($" {tile.x},{tile.y}") && !s.StartsWith("enemy ") && !s.StartsWith("npc ")).ToArray();

    [Fact]
    public void AnArcherShootsFromAfarAndSpendsTheArrowsItIsAskedToEquip()
    {
        // A play-through that chance may spoil (a death, a foe that never comes) runs again in a new game.
        HostSession.Retry(() =>
        {
            using var game = NewHero("Archer", "Easy", "Bow", "Steel arrows");
            var printed = new StringBuilder();
            string asked = "";
            for (int i = 0; i < 100 && asked == ""; i++)
                if (game.Seen("enemy").Length == 0) printed.Append(Turn(game));
                else if ((printed.Append(Turn(game)).ToString()).Contains("[UIDecisionPopup]")) asked = printed.ToString();
            Assert.Contains("Equip the extra ammo as well?", asked);
            Assert.Contains("~ Not enough ammo", game.Send("click Cancel"));
            printed.Clear();
            const string shot = @"log: Tester (hit|critically hit|missed) the ";
            bool fromAfar = false;
            for (int i = 0; i < 100 && !fromAfar; i++)
            {
                if (game.Status.Contains("InDecisionPopup")) { game.Send("click OK"); continue; }
                var enemies = game.Seen("enemy");
                bool far = enemies.Length > 0 && enemies.Min(e => Distance(e, game.Tile)) > 1;
                string turn = Turn(game);
                printed.Append(turn);
                fromAfar = far && Regex.IsMatch(turn, shot);
            }
            Assert.True(fromAfar, game.All.ToString());
            string inventory = game.Send("ViewInventory");
            int arrows = int.Parse(Regex.Match(inventory, @"\[UIInventoryInfo\]\n  (\d+)\n").Groups[1].Value);
            Assert.InRange(arrows, 1, 99);
        });
    }

    [Fact]
    public void AMageStrikesWithItsStaffFromAfarAndTheLogSaysSoOfFoesThatCameIntoView()
    {
        // A play-through that chance may spoil (a death, a foe that never comes) runs again in a new game.
        HostSession.Retry(() =>
        {
            using var game = NewHero("Mage", "Easy", "Wooden staff");
            const string blow = @"log: Tester (hit|critically hit|missed) the ";
            bool fromAfar = false;
            var kills = new StringBuilder();
            for (int i = 0; i < 150 && !(fromAfar && kills.Length > 0) && !Regex.IsMatch(game.Status, @"HP (-|0/)|GameOver"); i++)
            {
                var enemies = game.Seen("enemy");
                bool far = enemies.Length > 0 && enemies.Min(e => Distance(e, game.Tile)) > 1;
                int xp = game.Number("xp");
                string turn = Turn(game);
                fromAfar |= far && Regex.IsMatch(turn, blow);
                if (game.Number("xp") > xp) kills.Append(turn + "\n---\n");
            }
            Assert.True(fromAfar, game.All.ToString());
            Assert.True(kills.Length > 0, game.All.ToString());
            // every kill of the player's is in the log, whether the foe was first seen on the player's move or came into view on its own
            foreach (string kill in kills.ToString().Split("\n---\n").Where(k => k != ""))
                Assert.Matches(@"log: Tester (critically )?hit the ", kill);
        });
    }

    [Fact]
    public void ThePlayerDiesWhenItsHitPointsRunOut()
    {
        using var game = new HostSession();
        game.Send("wait");
        game.Send("click Challenge Dungeon");
        game.Send("click Hard\nclick Confirm\nclick Human\nclick Confirm\nclick Mage\ntype Name Tester\nclick Confirm\nclick Close");
        string printed = "";
        for (int i = 0; i < 400 && !game.Status.Contains("GameOver"); i++)
            printed = game.Status.Contains("InGame") ? Turn(game) : game.Send(game.Status.Contains("Popup") ? "click OK" : "click Close");
        Assert.True(game.Status.Contains("state GameOver"), game.All.ToString());
        Assert.Matches(@"HP (-\d+|0)/", game.Status);
        Assert.Contains("You died", printed);
    }

    [Fact]
    public void AFightWithSeveralFoesLogsHitsAndMissesBothWays()
    {
        // A play-through that chance may spoil (a death, a foe that never comes) runs again in a new game.
        HostSession.Retry(() =>
        {
            using var game = NewFighter();
            game.Send("click Close");
            var printed = new StringBuilder();
            string[] wanted =
            {
                @"log: Tester (hit|critically hit) the ", @"log: (Tester missed the |[^\n]+ (dodged|blocked) Tester's)",
                @"log: [^\n]+ (hit|critically hit) Tester for", @"log: ([^\n]+ missed Tester|Tester (dodged|blocked))",
            };
            const string foe = @"log: Tester (?:hit|critically hit|missed) the ([^\n]+?)( for|\n)";
            for (int i = 0; i < 250 && !(wanted.All(w => Regex.IsMatch(printed.ToString(), w)) && Foes(printed.ToString(), foe) > 1) && !game.Status.Contains("GameOver"); i++)
            {
                if (!game.Status.Contains("InGame"))
                {
                    Settle(game);
                    continue;
                }
                var hp = Regex.Match(game.Status, @"HP (-?\d+)/(\d+)");
                bool low = int.Parse(hp.Groups[1].Value) * 2 < int.Parse(hp.Groups[2].Value);
                printed.Append(low ? game.Send(game.Seen("enemy").Length > 0 ? "Action6" : "Rest") : Turn(game));
            }
            string fight = printed.ToString();
            foreach (string w in wanted) Assert.True(Regex.IsMatch(fight, w), w + "\n" + game.All);
            Assert.True(Foes(fight, foe) > 1, fight);
        });
    }

    [Fact]
    public void ABoxedInCreatureBreaksOutWithDestroyObstaclesAndTheBlowOnItsNeighbourIsItsOwn()
    {
        // Home made in the level editor, long enough that the way round is past a creature's path search: a Greater
        // Earth Elemental beside the player's spawn (6,3) and, fenced in two tiles off, an insectoid, its foe and the
        // weaker, so the one it goes for. With no way there it breaks the fences around it and strikes the player too.
        string assets = ToolsTests.AssetsFolder();
        using (var editor = new HostSession(null, "--editor", "--scene", "editor", "--assets", assets))
            editor.Send("dropdown Editor Campaign Main\nclick Level\n" + ToolsTests.Generate("draft", "GRASSLANDS", 40, 10) + "\n" + ToolsTests.Clear(40, 10) +
                "\nclick Fence\nclicktiles 8 2 10 4\nclick Remove\nclicktile 9 3\nclick Monster\ndropdown Entity tier: Uncommon\ndropdown Entity: InsectoidWorker\ntype Level: 1\nclicktile 9 3" +
                "\ndropdown Entity tier: Rare\ndropdown Entity: GreaterEarthElemental\nclicktile 7 3\nclick Level\ntype levelIdField home\nclick Save");
        using var game = WorldTests.NewMainGame(assets);
        string turn = "";
        for (int i = 0; i < 10 && game.Send("show 8 3").Contains("fence"); i++) turn = game.Send("Wait");
        Assert.Matches(@"log: Greater Earth Elemental (critically )?hit Tester for", turn);
    }

    [Fact]
    public void AnAssassinsStealthGoesOnFromItsActionBarAndOffWhenItStrikes()
    {
        using var game = NewHero("Assassin", "Easy", "Steel dagger");
        Assert.Contains("1 Stealth I", game.Send("bar"));
        // hidden (again, when a foe spots it or the try fails), then a blow on a foe from hiding ends it
        string blow = "";
        bool hidden = false;
        for (int i = 0; i < 200 && blow == "" && game.Status.Contains("InGame"); i++)
        {
            if (!game.Status.Contains("Stealthed"))
            {
                if (game.Send("bar").Contains("Stealth I (cooldown")) Turn(game);
                else game.Send("Action1");
                hidden |= game.Status.Contains("Stealthed");
                continue;
            }
            string turn = Turn(game);
            if (Regex.IsMatch(turn, @"log: Tester (hit|critically hit|missed) the ") && !turn.Contains("Spotted by")) blow = turn + game.Status;
        }
        Assert.True(hidden, game.All.ToString());
        Assert.True(blow != "", game.All.ToString());
        Assert.DoesNotContain("Stealthed", game.Status);
    }

    static int Foes(string printed, string pattern) => Regex.Matches(printed, pattern).Select(m => m.Groups[1].Value).Distinct().Count();
}
