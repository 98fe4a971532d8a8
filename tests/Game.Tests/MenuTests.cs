/*
 * Drives the game by sending text commands to a HostSession and reading back the printed windows
 * and status line. Saves are found under the session's data folder by campaign and character name,
 * and their gzip-compressed JSON is read, or overwritten, to check what was stored or to break it
 * on purpose. Each test starts its own session except the last, which reuses one data folder
 * across three sessions so that later ones see the saves made by the first.
 */
using System.IO;
using System.IO.Compression;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The main menu, a new game of each campaign, continue and the load list, from the start.</summary>
public class MenuTests
{
    /// <summary>
    /// Builds the save path from the data folder, a fixed version folder, the campaign and the name
    /// the new game was given.
    /// </summary>
    static string SaveFolder(HostSession game, string campaign, string name) => Path.Combine(game.DataFolder, "Saves", "1.0.0", campaign, name);

    /// <summary>A compressed save file's JSON.</summary>
    static string Read(string file)
    {
        // Decompresses while reading, and disposing the zip stream also closes the file.
        using var zip = new GZipStream(File.OpenRead(file), CompressionMode.Decompress);
        return new StreamReader(zip).ReadToEnd();
    }

    /// <summary>
    /// Writes JSON in the same compressed form the game reads back, so a test can plant a changed
    /// value.
    /// </summary>
    static void Write(string file, string json)
    {
        // Using declarations dispose in reverse order: the writer flushes into the zip first, and
        // the zip then writes its gzip trailer, so the file is complete.
        using var zip = new GZipStream(File.Create(file), CompressionLevel.Optimal);
        using var writer = new StreamWriter(zip);
        writer.Write(json);
    }

    [Fact]
    public void StartShowsTheMenuInEachLanguageAndQuitEndsTheProgram()
    {
        using var game = new HostSession(null, "--editor");
        // The reply to "wait" is the first screen the program shows.
        string menu = game.Send("wait");
        Assert.Contains("[MainMenu]", menu);
        Assert.Contains("Main campaign", menu);
        // The reply is the menu redrawn in the clicked language.
        Assert.Contains("メインキャンペーン", game.Send("click 日本語"));
        Assert.Contains("Main campaign", game.Send("click English"));
        game.NewGame();
        // Sets the language from the in-game console; the result is seen only after leaving for
        // the main menu.
        game.Send("Console\ntype Command lang es\nConsole");
        Assert.Contains("Campaña principal", game.Send("Cancel\nclick Exit to Main Menu"));
        // Finish reports whether the program ended, and the full transcript serves as the failure
        // message.
        Assert.True(game.Finish("click Quit", out _), game.All.ToString());
    }

    [Fact]
    public void NewChallengeGameTakesTheChosenCharacterAndModes()
    {
        using var game = new HostSession();
        game.Send("click Challenge Dungeon\nclick Female\nclick Hard\ntoggle Timed Mode on\ntoggle Story Mode on\nclick Confirm\nclick Elf\nclick Confirm\nclick Mage");
        game.Send("click Confirm");
        // Until a name is typed and confirmed, the session is still in the main-menu scene.
        Assert.Equal("scene mainMenu", game.Status);
        string start = game.Send("type Name Ana\nclick Confirm");
        Assert.Contains("at CHALLENGE_DUNGEON_START", game.Status);
        Assert.Contains("[UITimedGame]", start);
        string sheet = game.Send("ViewCharacterInfo");
        // Each value must stand alone on an indented line, so a match inside a longer line doesn't
        // count.
        foreach (string shown in new[] { "Ana", "Female", "Elf", "Mage" }) Assert.Contains("  " + shown + "\n", sheet);
        game.Send("Cancel\nCancel\nclick Exit to Main Menu");
        // Exiting to the main menu wrote the save; game_info holds the mode flags chosen in the
        // dialog.
        string info = Read(Path.Combine(SaveFolder(game, "ChallengeDungeon", "Ana"), "compressed", "game_info.rec"));
        Assert.Contains("\"timedGame\":true", info);
        Assert.Contains("\"isStoryMode\":true", info);

        // The same name again: the dialog asks before the old save is replaced.
        Assert.Contains("[Game Already Exists]", game.NewGame(name: "Ana"));
        game.Send("click Cancel");
        Assert.Equal("scene mainMenu", game.Status);
        game.Send("click Confirm\nclick Replace");
        Assert.Contains("at CHALLENGE_DUNGEON_START", game.Status);
        // Only the text after the Replace click is searched, so the timed window from the first
        // run doesn't count.
        Assert.DoesNotContain("[UITimedGame]", game.All.ToString().Substring(game.All.ToString().LastIndexOf("click Replace")));
    }

    [Fact]
    public void NewPreludeGameOpensOnItsStoryCardAndAsksBeforeReplacingTheSave()
    {
        using var game = new HostSession();
        game.Send("click Prelude\nclick Hard");
        Assert.Contains("[UIStoryPoint]", game.Send("click Confirm"));
        Assert.Contains("state StoryTelling, at lvl_0", game.Status);
        game.Send("Confirm");
        Assert.Contains("state InGame, at lvl_0", game.Status);
        game.Send("Cancel\nclick Exit to Main Menu");
        // The difficulty is stored as the enum's integer value.
        Assert.Contains("\"difficulty\":" + (int)Difficulty.Id.PreludeHard, Read(Path.Combine(SaveFolder(game, "Prelude", "Eghoss"), "compressed", "character.rec")));

        game.Send("click Prelude");
        // A second Prelude with a save already present asks before replacing it.
        Assert.Contains("[Prelude Already Exists]", game.Send("click Confirm"));
        game.Send("click Cancel");
        Assert.Equal("scene mainMenu", game.Status);
        game.Send("click Confirm\nclick Replace");
        Assert.Contains("at lvl_0", game.Status);
    }

    [Fact]
    public void NewMainCampaignGameStartsAtHomeWithTheChosenCharacter()
    {
        using var game = new HostSession();
        game.Send("click Dawn of Shadows\nclick Female\nclick Easy\nclick Confirm\nclick Troll\nclick Confirm\nclick Druid");
        // The second line of the reply is the generated name, trimmed of its indent.
        string name = game.Send("click Random Name").Split('\n')[1].Trim();
        Assert.Contains("Main campaing intro troll", game.Send("click Confirm"));
        Assert.Contains("at home", game.Status);
        game.Send("Confirm");
        string sheet = game.Send("ViewCharacterInfo");
        foreach (string shown in new[] { name, "Female", "Troll", "Druid" }) Assert.Contains("  " + shown + "\n", sheet);
        // The save exists right after the start, without leaving the game.
        Assert.True(File.Exists(Path.Combine(SaveFolder(game, "Main", name), "compressed", "character.rec")));
    }

    [Fact]
    public void ContinueAndTheLoadListLoadRestoreAndDelete()
    {
        string folder = HostSession.NewDataFolder();
        (int, int) left;
        using (var game = new HostSession(folder))
        {
            game.NewGame(name: "Uno");
            game.Send("MoveUp\nMoveRight\nMoveDown");
            // The tile after three steps is the position that every later load must restore.
            left = game.Tile;
            game.Send("Cancel\nclick Exit to Main Menu\nclick Continue");
            Assert.Contains("at CHALLENGE_DUNGEON_START", game.Status);
            Assert.Equal(left, game.Tile);
            game.Send("Cancel\nclick Exit to Main Menu");
            game.NewGame(name: "Dos");
            game.Send("Cancel\nclick Exit to Main Menu");
            string list = game.Send("click Load Game");
            Assert.Contains("Uno, level 1 Human Warrior", list);
            Assert.Contains("Dos, level 1 Human Warrior", list);
            game.Send("click Uno\nclick Load");
            Assert.Equal(left, game.Tile);
            game.Send("Cancel\nclick Exit to Main Menu");
        }
        // A broken level file: the list offers the backup as well.
        using (var game = new HostSession(folder))
        {
            // The level file's bytes are kept and written back afterwards, so the next session
            // starts from a readable level.
            string level = Path.Combine(SaveFolder(game, "ChallengeDungeon", "Uno"), "compressed", "CHALLENGE_DUNGEON_START.rec");
            byte[] saved = File.ReadAllBytes(level);
            File.WriteAllText(level, "broken");
            Assert.Contains("Restore this game from its backup?", game.Send("click Load Game\nclick Restore backup"));
            File.WriteAllBytes(level, saved);
        }
        // A broken game info file: the list offers the backup the earlier saves made.
        using (var game = new HostSession(folder))
        {
            // With game_info unreadable, the list entry shows level 0 instead of level 1.
            File.WriteAllText(Path.Combine(SaveFolder(game, "ChallengeDungeon", "Uno"), "compressed", "game_info.rec"), "broken");
            Assert.Contains("Uno, level 0", game.Send("click Load Game"));
            game.Send("click Restore backup\nclick Restore\nclick Uno\nclick Load");
            Assert.Contains("at CHALLENGE_DUNGEON_START", game.Status);
            // The backup holds the earlier save, so the tile from the first session comes back.
            Assert.Equal(left, game.Tile);
            // A saved position outside the level: the player lands in the level's middle.
            string character = Path.Combine(SaveFolder(game, "ChallengeDungeon", "Uno"), "compressed", "character.rec");
            game.Send("Cancel\nclick Exit to Main Menu");
            // Only the first "x" number in the character JSON is replaced, set to 200.
            Write(character, new Regex("\"x\":\\d+").Replace(Read(character), "\"x\":200", 1));
            game.Send("click Continue");
            Match size = Regex.Match(game.Status, @"\((\d+)x(\d+),");
            // The expected tile is half the width and half the height, rounded down: a 25x15 level
            // gives (12, 7).
            Assert.Equal((int.Parse(size.Groups[1].Value) / 2, int.Parse(size.Groups[2].Value) / 2), game.Tile);
            game.Send("Cancel\nclick Exit to Main Menu\nclick Load Game\nclick Dos\nclick Delete\nclick Uno\nclick Delete");
            Assert.False(Directory.Exists(SaveFolder(game, "ChallengeDungeon", "Dos")));
            Assert.False(Directory.Exists(SaveFolder(game, "ChallengeDungeon", "Uno")));
            game.Send("click Back\nclick Continue");
            // With both saves deleted, Continue has nothing to load and the main menu stays.
            Assert.Equal("scene mainMenu", game.Status);
        }
    }
}
