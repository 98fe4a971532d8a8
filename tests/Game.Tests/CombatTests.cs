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
        return game.Tile == (x, y) ? printed + game.Send(printed.Contains("Can't auto-explore") ? HostSession.NextStep(printed, x + y) : "Wait") : printed;
    }

    [Fact]
    public void TurnsGoRoundThePlayerActsOnInputAndTheNPCsActBetween()
    {
        using var game = NewFighter();
        string start = Clock(game);
        game.Send("wait 90");
        Assert.Equal(start, Clock(game));

        bool npcsActed = false;
        for (int i = 0; i < 60 && !npcsActed; i++)
        {
            string[] before = game.Sight.Split("; ").Where(s => s.Contains("enemy ")).ToArray();
            if (before.Length == 0)
            {
                Turn(game);
                continue;
            }
            string printed = game.Send("Wait");
            string[] after = game.Sight.Split("; ").Where(s => s.Contains("enemy ")).ToArray();
            npcsActed = !before.SequenceEqual(after) || Regex.IsMatch(printed, @"log: (?!Tester)[^\n]*(hit|missed) Tester|log: Tester (dodged|blocked|shrugged)");
        }
        Assert.True(npcsActed, game.All.ToString());
        Assert.NotEqual(start, Clock(game));
    }

    [Fact]
    public void AMeleeFightLogsTheBlowsAndAKillGivesXP()
    {
        using var game = NewFighter();
        const string blowLogged = @"log: [^\n]*(Tester (hit|critically hit|missed) the |(hit|missed) Tester|dodged)";
        var printed = new StringBuilder();
        for (int i = 0; i < 100 && (game.Number("xp") == 0 || !Regex.IsMatch(printed.ToString(), blowLogged)) && !Regex.IsMatch(game.Status, @"HP (-|0/)"); i++)
            printed.Append(Turn(game));
        Assert.True(game.Number("xp") > 0, game.All.ToString());
        Assert.Matches(blowLogged, printed.ToString());
        Assert.Matches(@"~ \d+ dmg", printed.ToString());
    }
}
