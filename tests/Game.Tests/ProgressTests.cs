using System;
using System.Linq;
using Xunit;

/// <summary>Level up, quests, story cards and the tutorial, from the start.</summary>
public class ProgressTests
{
    static readonly string[] moves = { "MoveUp", "MoveUpRight", "MoveRight", "MoveDownRight", "MoveDown", "MoveDownLeft", "MoveLeft", "MoveUpLeft" };

    /// <summary>Walks into the nearest enemy in view, else explores (a random step when that goes nowhere), until the state leaves InGame.</summary>
    static void FightUntilInterrupted(HostSession game, int maxCommands)
    {
        var random = new Random(1);
        for (int i = 0; i < maxCommands && game.Status.Contains("state InGame,"); i++)
        {
            var at = game.Tile;
            var enemies = game.Seen("enemy");
            string printed;
            if (enemies.Length > 0)
            {
                var e = enemies.OrderBy(t => Math.Max(Math.Abs(t.x - at.x), Math.Abs(t.y - at.y))).First();
                int dx = Math.Sign(e.x - at.x), dy = Math.Sign(e.y - at.y);
                printed = game.Send(dy > 0 ? (dx > 0 ? "MoveUpRight" : dx < 0 ? "MoveUpLeft" : "MoveUp")
                    : dy < 0 ? (dx > 0 ? "MoveDownRight" : dx < 0 ? "MoveDownLeft" : "MoveDown") : dx > 0 ? "MoveRight" : "MoveLeft");
                if (game.Tile == at && !printed.Contains("log:")) game.Send(moves[random.Next(moves.Length)]);
            }
            else
            {
                game.Send("AutoExplore");
                if (game.Tile == at) game.Send(moves[random.Next(moves.Length)]);
            }
        }
    }

    [Fact]
    public void KillsRaiseTheLevelWithAChosenFocusAndOnEvenLevelsAChosenTalent()
    {
        using var game = new HostSession();
        // The Prelude on Easy starts 50 XP short of level 2.
        game.Send("click Prelude\nclick Easy\nclick Confirm\nConfirm\nclick Close");
        Assert.Contains("level 1, xp 250", game.Status);
        FightUntilInterrupted(game, 300);
        Assert.Contains("state LevelingUp", game.Status);
        string shown = game.All.ToString();
        string window = shown.Substring(shown.LastIndexOf("[Level Up]"));
        Assert.Contains("Level 2", window);
        Assert.Contains("Focus 4", window);

        string focus = game.Send("click Focus 2");
        Assert.Contains("Raise your", focus);
        string draw = game.Send("Confirm");
        Assert.Contains("[UILevelUpTalentDrawScreen]", draw);
        // Finishing without a card keeps the screen open.
        Assert.Contains("No ability selected", game.Send("click Finish level up"));
        Assert.Contains("state LevelingUp", game.Status);
        string talent = game.Send("click Talent 1").Split('\n')[1].Trim();
        game.Send("click Finish level up");
        Assert.Contains("state InGame", game.Status);
        Assert.Contains("level 2,", game.Status);
        Assert.Contains("  " + talent + "\n", game.Send("ViewTalentInfo"));
    }

    [Fact]
    public void TheStoryCardAndEachTutorialStepShowOnceAndClose()
    {
        using var game = new HostSession();
        game.Send("click Prelude\nclick Normal");
        string start = game.Send("click Confirm");
        Assert.Contains("[UIStoryPoint]\n  Prelude intro.", start);
        Assert.Contains("[Tutorial]\n  Welcome! Move with", start);
        Assert.Contains("state StoryTelling", game.Status);
        game.Send("Confirm");
        Assert.Contains("state InGame", game.Status);
        // Closing the welcome lets the next step show: the starting gear lies in view.
        Assert.Contains("[Tutorial]\n  There is an item here.", game.Send("click Close"));
        game.Send("click Close");

        // The same run again: neither the card nor a step seen.
        string again = game.Send("Cancel\nclick Exit to Main Menu\nclick Continue");
        Assert.Contains("state InGame, at lvl_0", game.Status);
        Assert.DoesNotContain("[UIStoryPoint]", again);
        Assert.DoesNotContain("[Tutorial]", again);

        // A new run shows its card again, but the steps were seen.
        game.Send("Cancel\nclick Exit to Main Menu\nclick Prelude\nclick Confirm");
        string replaced = game.Send("click Replace");
        Assert.Contains("[UIStoryPoint]", replaced);
        Assert.DoesNotContain("[Tutorial]", replaced);

        // Restarted from the settings they show again, until turned off in a step's window.
        game.Send("Confirm\nCancel\nclick Exit to Main Menu\nclick Settings\nclick Restart Tutorial\nclick Done\nclick Prelude\nclick Confirm");
        Assert.Contains("[Tutorial]\n  Welcome!", game.Send("click Replace"));
        Assert.DoesNotContain("[Tutorial]", game.Send("Confirm\ntoggle Disable Tutorial on\nclick Close"));
    }

    [Fact]
    public void TheQuestsScreenListsTheCampaignsMainQuest()
    {
        using var game = new HostSession();
        game.NewGame("Dawn of Shadows");
        game.Send("Confirm");
        string quests = game.Send("ViewQuestsInfo");
        Assert.Contains("state Quests", game.Status);
        Assert.Contains("  Destroy the barriers\n", quests);
        Assert.Contains("  Meet the mayor.\n", quests);
        game.Send("Cancel");
        Assert.Contains("state InGame", game.Status);
    }
}
