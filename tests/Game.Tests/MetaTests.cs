/*
 * Each test class opens its own HostSession, goes through the main or pause menus by command text,
 * and often opens a second session on the same data folder to check what was kept. The Meta
 * helpers are shared: Clock reads the in-game time from the status line, and Walk and PauseMenu
 * move the player or open the pause menu while putting up with tutorial windows. Data folders
 * created with key/value pairs start with those values already stored, which the soul essence and
 * achievement tests rely on.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Pause menu and saving, the soul-essence shop, achievements, settings and help, supporters: each through the
/// menus as a person uses them, and what the next run keeps of it. One class a job, so that they run side by side.
/// </summary>
static class Meta
{
    /// <summary>
    /// Returns an empty string when the status lacks the pattern, so two missing clocks would
    /// compare equal.
    /// </summary>
    public static string Clock(HostSession game) => Regex.Match(game.Status, @"time \S+ day \d+").Value;

    /// <summary>Closes what the new game opened (tutorial windows) and takes steps until the player has moved.</summary>
    public static (int, int) Walk(HostSession game)
    {
        var start = game.Tile;
        string[] moves = { "MoveUp", "MoveRight", "MoveDown", "MoveLeft", "MoveUpRight", "MoveDownLeft" };
        // Tries at most twelve commands, cycling through the six directions twice, and stops as
        // soon as the tile changes; a command that only closes a window still counts.
        for (int i = 0; i < 12 && game.Tile == start; i++) game.Send(moves[i % moves.Length]);
        Assert.NotEqual(start, game.Tile);
        return game.Tile;
    }

    /// <summary>Opens the pause menu; a Cancel may first close a tutorial window.</summary>
    public static void PauseMenu(HostSession game)
    {
        // Sends up to three Cancels and stops at the first reply that shows the pause menu's Exit
        // to Main Menu button; the assertion then confirms the state.
        for (int i = 0; i < 3 && !game.Send("Cancel").Contains("Exit to Main Menu"); i++) { }
        Assert.Contains("state InMenu", game.Status);
    }
}

public class PauseMenuTests
{
    [Fact]
    public void PauseMenuResumesLeavesForTheMenuAndTheGameIsSavedAndContinued()
    {
        string data;
        (int, int) tile;
        using (var game = new HostSession())
        {
            // The folder is kept so that the second session, a new start of the program, reads the
            // same save.
            data = game.DataFolder;
            game.Send("wait");
            game.NewGame();
            tile = Meta.Walk(game);
            Meta.PauseMenu(game);
            game.Send("click Return to Game");
            Assert.Contains("state InGame", game.Status);
            Meta.PauseMenu(game);
            Assert.Contains("[MainMenu]", game.Send("click Exit to Main Menu"));
            Assert.Equal("scene mainMenu", game.Status);
            game.Send("click Continue");
            Assert.Equal(tile, game.Tile);
            Meta.PauseMenu(game);
            // Exit Game from the pause menu must end the program; the next session then shows that
            // the position was saved.
            Assert.True(game.Finish("click Exit Game", out _));
        }
        using (var again = new HostSession(data))
        {
            again.Send("wait\nclick Continue");
            Assert.Contains("at CHALLENGE_DUNGEON_START", again.Status);
            Assert.Equal(tile, again.Tile);
        }
    }
}

public class SoulEssenceTests
{
    [Fact]
    public void SoulEssenceBuysWhatItAffordsRefundsARemovalAndTheEnhancementWorksInTheNextRun()
    {
        // Starts with 4400 essence and the migration flag already set.
        using var game = new HostSession(HostSession.NewDataFolder(("custom.data.soulPoints", 4400), ("soul.points.migration.done", 1)));
        Assert.Contains("Soul essence bonus: 20% more essence", game.Send("wait\nclick Soul Essence"));
        // What is bought and active lowers the bonus at once.
        string bendFate = game.Send("click Bend fate\nclick Acquire");
        // Bend fate costs 3000, since 4400 − 3000 leaves 1400, and lowers the bonus by one point.
        Assert.Contains("Soul essence: 1400 x", bendFate);
        Assert.Contains("Soul essence bonus: 19% more essence", bendFate);
        game.Send("click Ferry discounts I\nclick Acquire");
        // Exactly enough essence buys it.
        Assert.Contains("Not acquired", game.Send("click Builder of fate I"));
        string bought = game.Send("click Acquire");
        Assert.Contains("Soul essence: 0 x", bought);
        Assert.Contains("Active", bought);
        // Not enough: Acquire does nothing.
        game.Send("click Rich start I");
        // The reply has no redrawn essence line, which shows that nothing was bought.
        Assert.DoesNotContain("Soul essence", game.Send("click Acquire"));
        // Removal gives back 80%.
        game.Send("click Builder of fate I");
        Assert.Contains("You get back 800 soul essence", game.Send("click Remove"));
        Assert.Contains("Soul essence: 800 x", game.Send("click Confirm"));
        // The 800 refunded is now enough for Rich start I.
        game.Send("click Rich start I\nclick Acquire");
        // The toggle follows the chosen enhancement, not the last acquired row (Ferry discounts, still active).
        Assert.Matches(@"\n  Activate\n[\s\S]*Not active", game.Send("click Rich start I\nclick Deactivate"));
        Assert.Contains("Active", game.Send("click Rich start I\nclick Activate"));
        game.Send("click Back");
        game.NewGame();
        string inventory = "";
        // Asks up to three times, because a tutorial window may answer the first request instead.
        for (int i = 0; i < 3 && !inventory.Contains(" coins"); i++) inventory = game.Send("ViewInventory");
        // A nonzero coin count at the start of the new run shows the Rich start enhancement took
        // effect.
        Assert.Matches(@"\n  [1-9]\d* coins", inventory);
    }
}

public class AchievementTests
{
    [Fact]
    public void AnAchievementUnlockedInPlayIsListedAndKeptForTheNextRun()
    {
        // The data folder starts with a stored value under this key, set before the game runs.
        string data = HostSession.NewDataFolder(("cat.person", 4));
        using (var game = new HostSession(data))
        {
            game.Send("wait");
            game.NewGame(race: "Vinscian");
            Meta.PauseMenu(game);
            string listed = game.Send("click Achievements");
            Assert.Contains("  A Cat Person\n", listed);
            // Locked achievements are listed greyed.
            Assert.Contains("  Level 5 (greyed)\n", listed);
        }
        using (var again = new HostSession(data))
        {
            // The second session shows the list from the main menu, before any game is loaded.
            string listed = again.Send("wait\nclick Achievements");
            Assert.Contains("  A Cat Person\n", listed);
            Assert.Contains("  Just Kick It (greyed)\n", listed);
        }
    }
}

public class SettingsTests
{
    [Fact]
    public void SettingsAreKeptForTheNextRunAndAFrameRateThatIsNoNumberIsIgnored()
    {
        string data;
        using (var game = new HostSession())
        {
            data = game.DataFolder;
            string settings = game.Send("wait\nclick Settings");
            // The defaults of a new data folder.
            Assert.Contains("Master Volume: 0", settings);
            Assert.Contains("Seasonal Events: on", settings);
            game.Send("toggle Tutorial off");
            // Restart Tutorial turns the tutorial toggle back on.
            Assert.Contains("Tutorial: on", game.Send("click Restart Tutorial"));
            game.Send("click Done");
            game.NewGame();
            Meta.PauseMenu(game);
            game.Send("click Exit to Main Menu\nclick Settings");
            game.Send("slider Master Volume -20\nslider SFX Volume -5\ntoggle Compress Saves off\ntoggle Energy Bar on\ntoggle Camera Shaking off");
            game.Send("dropdown Battle Texts Modern\ntype Frame Rate 60\ntype Twitch Channel MyChannel\nclick Done");
            // A frame rate that is not a number is ignored, so the 60 set before stays.
            game.Send("click Settings\ntype Frame Rate fast\nclick Done");
        }
        using (var again = new HostSession(data))
        {
            string settings = again.Send("wait\nclick Settings");
            // The channel typed as MyChannel is kept in lowercase.
            foreach (string kept in new[] { "Master Volume: -20", "SFX Volume: -5", "Compress Saves: off", "Energy Bar: on", "Camera Shaking: off", "Modern", "  60\n", "mychannel" })
                Assert.Contains(kept, settings);
            // The compressed save, continued, is saved uncompressed and the compressed files go.
            again.Send("click Done\nclick Continue");
            Meta.PauseMenu(again);
            again.Send("click Exit to Main Menu");
            string saved = Path.Combine(data, "Saves", "1.0.0", "ChallengeDungeon", "Tester");
            // The level saved as a .txt file is the uncompressed form.
            Assert.True(File.Exists(Path.Combine(saved, "CHALLENGE_DUNGEON_START.txt")));
            Assert.Empty(Directory.GetFiles(Path.Combine(saved, "compressed")));
        }
    }
}

public class HelpTests
{
    [Fact]
    public void HelpRebindsAKeyThatThenWorksInPlayRefusesAFixedKeyAndResetsToDefaults()
    {
        using var game = new HostSession();
        game.Send("wait\nclick Help");
        // The default key for Wait.
        Assert.Contains("Current: Keypad5", game.Send("click Wait"));
        Assert.Contains("  B\n", game.Send("key B"));
        // G is Pick up's key in the same game state: Pick up loses it.
        Assert.Contains("Not mapped", game.Send("click Kick\nkey G"));
        // Return is a fixed key: refused, and the next key is taken instead.
        Assert.Contains("That key can't be changed", game.Send("click Look\nkey Return"));
        // After the refusal, the next key pressed becomes Look's binding.
        Assert.Contains("  V\n", game.Send("key V"));
        game.Send("click Done");
        game.NewGame();
        string before = Meta.Clock(game);
        for (int i = 0; i < 3; i++) game.Send("key Keypad5");
        // Keypad5 no longer waits, so three presses leave the clock unchanged.
        Assert.Equal(before, Meta.Clock(game));
        // B now waits, so the clock moves within three presses.
        for (int i = 0; i < 3 && Meta.Clock(game) == before; i++) game.Send("key B");
        Assert.NotEqual(before, Meta.Clock(game));
        Meta.PauseMenu(game);
        // Reset Keys restores Keypad5 as Wait's key.
        Assert.Contains("Keypad5", game.Send("click Help\nclick Reset Keys"));
        game.Send("click Done\nclick Return to Game");
        before = Meta.Clock(game);
        for (int i = 0; i < 3 && Meta.Clock(game) == before; i++) game.Send("key Keypad5");
        Assert.NotEqual(before, Meta.Clock(game));
    }
}

public class SupportersTests
{
    [Fact]
    public void SupportersWindowListsTheBackers()
    {
        using var game = new HostSession();
        string shown = game.Send("wait\nclick Supporters");
        // The first and last entries are checked, not the whole list.
        Assert.Contains("Backer 01", shown);
        Assert.Contains("Backer 38", shown);
    }
}
