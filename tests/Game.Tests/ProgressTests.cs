using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Level up, quests, story cards and the tutorial, from the start.</summary>
public class ProgressTests
{
    static readonly string[] moves = { "MoveUp", "MoveUpRight", "MoveRight", "MoveDownRight", "MoveDown", "MoveDownLeft", "MoveLeft", "MoveUpLeft" };

    /// <summary>
    /// Walks into the nearest enemy in view, else explores (a random step when that goes nowhere), until a level up
    /// (or death); below half health it drinks the potion the action bar starts with in its sixth slot, or rests.
    /// </summary>
    static void FightUntilLevelUp(HostSession game, int maxCommands)
    {
        var random = new Random(1);
        for (int i = 0; i < maxCommands && !game.Status.Contains("state LevelingUp") && !game.Status.Contains("state GameOver"); i++)
        {
            // A window the explorer walked into (an altar, a chest's popup): closed.
            if (!game.Status.Contains("state InGame,"))
            {
                game.Send("Cancel");
                continue;
            }
            var at = game.Tile;
            var enemies = game.Seen("enemy");
            var hp = Regex.Match(game.Status, @"HP (-?\d+)/(\d+)").Groups;
            if (int.Parse(hp[1].Value) * 2 < int.Parse(hp[2].Value))
            {
                if (enemies.Length == 0) game.Send("Rest");
                else
                {
                    game.Send("Action6");
                    continue;
                }
            }
            // A step that neither moved nor fought (a tree in the way, an enemy the explorer knows of but cannot see): a random one.
            bool fought = false;
            if (enemies.Length > 0)
            {
                var e = enemies.OrderBy(t => Math.Max(Math.Abs(t.x - at.x), Math.Abs(t.y - at.y))).First();
                int dx = Math.Sign(e.x - at.x), dy = Math.Sign(e.y - at.y);
                fought = game.Send((dy > 0 ? "MoveUp" : dy < 0 ? "MoveDown" : "Move") + (dx > 0 ? "Right" : dx < 0 ? "Left" : "")).Contains("log:");
            }
            else game.Send("AutoExplore");
            if (game.Tile == at && !fought) game.Send(moves[random.Next(moves.Length)]);
        }
    }

    [Fact]
    public void KillsRaiseTheLevelWithAChosenFocusAndOnEvenLevelsAChosenTalent()
    {
        // A fight may end in death: a new character tries again, up to three times.
        HostSession game = null;
        for (int attempt = 0; attempt < 3 && (game == null || !game.Status.Contains("state LevelingUp")); attempt++)
        {
            game?.Dispose();
            game = new HostSession();
            // The Prelude on Easy starts 50 XP short of level 2.
            game.Send("click Prelude\nclick Easy\nclick Confirm\nConfirm\nclick Close");
            Assert.Contains("level 1, xp 250", game.Status);
            FightUntilLevelUp(game, 300);
        }
        using var _ = game;
        Assert.True(game.Status.Contains("state LevelingUp"), game.All.ToString());
        string shown = game.All.ToString();
        string window = shown.Substring(shown.LastIndexOf("[Level Up]"));
        Assert.Contains("Level 2", window);
        Assert.Contains("Focus 4", window);

        // Choosing another focus shows its description.
        Assert.Matches(@"^> click Focus 2\n  \S", game.Send("click Focus 2"));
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
        // The sword beside the player, picked up: the inventory asks to equip it, and once equipped to attack with it.
        game.Send(CombatTests.Step(game.Tile, game.Seen("Steel short sword")[0]) + "\nPickItem\nclick Close");
        Assert.Contains("[Tutorial]\n  Equip Steel short sword!", game.Send("ViewInventory"));
        Assert.Contains("[Tutorial]\n  Now attack with Steel short sword!", game.Send("click Close\ndoubleclick Steel short sword"));
        game.Send("click Close\nCancel");

        // The same run again: neither the card nor a step seen.
        string again = game.Send("Cancel\nclick Exit to Main Menu\nclick Continue");
        Assert.Contains("state InGame, at lvl_0", game.Status);
        Assert.DoesNotContain("[UIStoryPoint]", again);
        Assert.DoesNotContain("[Tutorial]", again);

        // A new run shows its card again, but the steps were seen.
        game.Send("Cancel\nclick Exit to Main Menu\nclick Prelude\nclick Confirm");
        string replaced = game.Send("click Replace");
        Assert.Contains("[UIStoryPoint]", replaced);
        replaced += game.Send("Confirm");
        Assert.DoesNotContain("Welcome!", replaced);
        Assert.DoesNotContain("There is an item here.", replaced);

        // Restarted from the settings of the main menu, in a new start of the program, they show again, until turned
        // off in a step's window.
        Assert.True(game.Finish("Cancel\nclick Exit Game", out _));
        using var restarted = new HostSession(game.DataFolder);
        restarted.Send("click Settings\nclick Restart Tutorial\nclick Done\nclick Prelude\nclick Confirm");
        Assert.Contains("[Tutorial]\n  Welcome!", restarted.Send("click Replace"));
        Assert.DoesNotContain("[Tutorial]", restarted.Send("Confirm\ntoggle Disable Tutorial on\nclick Close"));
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

    [Fact]
    public void TheQuestTrackerNamesTheTrackedQuestOnTheWorldMapWhileTrackingIsOn()
    {
        // The world map through the shortcut WorldTests makes in the level editor: home's exit leads there.
        using var game = WorldTests.NewMainGame();
        game.Send("MoveUp");
        for (int i = 0; i < 10 && game.Tile != (12, 4); i++) game.Send("MoveRight");
        string arrived = game.Send("ChangeLevel");
        Assert.Contains("at world_map", game.Status);
        Assert.Contains("  Destroy the barriers\n", arrived);

        // Tracking turned off in the quests screen hides the pointer; turned on again, its title shows anew.
        game.Send("ViewQuestsInfo");
        Assert.Equal("> toggle Track Quests off\n  Track Quests: off\n> Cancel\n", game.Send("toggle Track Quests off\nCancel"));
        game.Send("ViewQuestsInfo");
        Assert.Contains("  Destroy the barriers\n", game.Send("toggle Track Quests on\nCancel"));
        Assert.Contains("state InGame", game.Status);
    }
}
