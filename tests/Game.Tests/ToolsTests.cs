using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Twitch crowd voting, the debug console and the level editor, from the start.</summary>
public class ToolsTests
{
    /// <summary>From the Main campaign's first level through its way out to the next level, which is generated; what that printed.</summary>
    static string GoToTheWoods(HostSession game)
    {
        for (int i = 0; i < 40 && game.Seen("exit to HOME_WOODS_1").Length == 0; i++) game.Send("MoveRight");
        var exit = game.Seen("exit to HOME_WOODS_1").Single();
        game.Send($"clicktile {exit.x} {exit.y}");
        Assert.Equal(exit, game.Tile);
        string next = game.Send("ChangeLevel\nwait 60");
        Assert.Contains("at HOME_WOODS_1", game.Status);
        return next;
    }

    [Fact]
    public void TwitchVotesCountOncePerViewerAndTheTallyActsWhenTheNextLevelLoads()
    {
        string folder = HostSession.NewDataFolder();
        using (var game = new HostSession(folder))
        {
            game.NewGame("Dawn of Shadows");
            game.Send("Confirm");
            // Voting is off until the settings say otherwise: chat does nothing.
            Assert.DoesNotContain("Chat vote", game.Send("chat ann cheer"));
            game.Send("Cancel\nclick Settings\ntype Twitch Channel Streamer\ntype Twitch Positive Command Cheer \ntype Twitch Negative Command boo");
            Assert.Contains("Chat vote: 0", game.Send("toggle Twitch Gameplay on\nclick Done\nCancel"));
            Assert.Contains("Chat vote: +1", game.Send("chat ann CHEER up"));
            // One vote a viewer on a level; a line without a command is no vote and leaves the viewer free to vote.
            Assert.DoesNotContain("Chat vote", game.Send("chat ann boo\nchat bob hello"));
            Assert.Contains("Chat vote: 0", game.Send("chat bob boo"));
            Assert.Contains("Chat vote: -1", game.Send("chat cid boo"));
            Assert.Contains("Chat vote: -2", game.Send("chat dan booo"));
            string next = GoToTheWoods(game);
            Assert.Contains("log: Tester: The crowd condemns you!", next);
            Assert.Matches("log: Tester: The chat (casts an explosion|poisons you|makes you hungry|sets traps|takes your experience|takes your gold)!", next);
            Assert.Contains("Chat vote: 0", next);
        }
        // The settings kept for the next run; a positive tally brings a boon.
        using (var game = new HostSession(folder))
        {
            game.NewGame("Dawn of Shadows", name: "Bis");
            game.Send("Confirm");
            string settings = game.Send("Cancel\nclick Settings");
            foreach (string kept in new[] { "streamer", "cheer", "boo", "Twitch Gameplay: on" }) Assert.Contains("  " + kept + "\n", settings);
            game.Send("click Done\nCancel\nchat eve cheer\nchat fay cheer\nchat gus boo");
            string next = GoToTheWoods(game);
            Assert.Contains("log: Bis: The crowd helps you!", next);
            Assert.Matches("log: Bis: The chat (heals you|gives you a ration|gives you an item|summons allies|casts magic missiles|gives you gold)!", next);
        }
    }

    [Fact]
    public void DebugConsoleAnswersItsCommandsOnlyInTheEditor()
    {
        using (var game = new HostSession(null, "--editor"))
        {
            game.NewGame();
            Assert.Contains("[DebugConsole]", game.Send("Console"));
            Assert.Contains("state DebugConsole", game.Status);
            Assert.Contains("  create Item.MagicRations\n", game.Send("type Command create Item.MagicRations"));
            Assert.Matches($"Magic rations[^;]* {game.Tile.x},{game.Tile.y}", game.Sight);
            Assert.DoesNotContain("  create", game.Send("type Command create Item.NoSuchThing"));
            Assert.True(game.Logged("Could not find item 'Item.NoSuchThing' in repository"));
            game.Send("type Command lang xx\ntype Command mem\ntype Command ca\ntype Command cgc\ntype Command dance");
            Assert.True(game.Logged("Could not change to language 'xx'."));
            Assert.True(game.Logged("Mono Memory Used: "));
            Assert.True(game.Logged("Invalid command!"));
            game.Send("Console");
            Assert.Contains("state InGame", game.Status);
        }
        using (var game = new HostSession())
        {
            game.NewGame();
            Assert.DoesNotContain("[DebugConsole]", game.Send("Console"));
            Assert.Contains("state InGame", game.Status);
        }
    }

    /// <summary>
    /// A folder for the game's Assets: the language files of src/, and a level template folder of its own holding the
    /// templates of src/ that match (by default the one the editor's start level needs), so that what the editor saves
    /// stays out of src/LvlTemplates.
    /// </summary>
    internal static string AssetsFolder(string templates = "lvl_0_layered.rec")
    {
        DirectoryInfo root = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(root.FullName, "src", "Game.csproj"))) root = root.Parent;
        string src = Path.Combine(root.FullName, "src");
        string assets = Directory.CreateTempSubdirectory("game-assets-").FullName;
        Directory.CreateSymbolicLink(Path.Combine(assets, "Resources"), Path.Combine(src, "Resources"));
        Directory.CreateDirectory(Path.Combine(assets, "LvlTemplates"));
        foreach (string template in Directory.GetFiles(Path.Combine(src, "LvlTemplates"), templates))
            File.Copy(template, Path.Combine(assets, "LvlTemplates", Path.GetFileName(template)));
        return assets;
    }

    /// <summary>
    /// An Assets folder whose Main campaign first level (home) is made in the level editor: a small open level of the
    /// theme, cleared, with the edits done on it.
    /// </summary>
    internal static string EditedHome(string theme, params string[] edits)
    {
        string assets = AssetsFolder();
        using var editor = new HostSession(null, "--editor", "--scene", "editor", "--assets", assets);
        editor.Send("dropdown Editor Campaign Main\nclick Level\n" + Generate("draft", theme, 14, 10) + "\n" + Clear(14, 10));
        foreach (string edit in edits) editor.Send(edit);
        editor.Send("click Level\ntype levelIdField home\nclick Save");
        return assets;
    }

    /// <summary>The level form, open, filled for a small open level with nothing laid about, and the level generated.</summary>
    internal static string Generate(string id, string theme, int columns, int rows) => $@"type levelIdField {id}
dropdown dungeonGenerationTypeDropDown VERY_OPEN
dropdown dungeonThemeDropDown {theme}
type columns {columns}
type rows {rows}
type dungeonDepth 0
type dungeonDangerLevel 1
type avgNumTrapsGenerated -1
type trapsLevel 0
type trapsLevelDeviation 0
type avgEnemyCount -2
type enemiesMinLvl 1
type enemiesMaxLvl 1
type floorDecorationChance 0
type dungeonItemsLvl 1
type minNumItems 0
type maxNumItems 0
click Generate";

    /// <summary>What the generator scattered cleared: three sweeps of the remove tool (a click takes one thing away).</summary>
    internal static string Clear(int columns, int rows) => "click Remove" + string.Concat(Enumerable.Repeat($"\nclicktiles 1 1 {columns - 2} {rows - 2}", 3));

    /// <summary>What the editor shows on a tile.</summary>
    static string Show(HostSession editor, int x, int y) => editor.Send($"show {x} {y}").Trim().Split('\n').Last();

    [Fact]
    public void LevelEditorToolsMakeATemplateThatLoadsBackAndStartsAGame()
    {
        // The level's monster may spoil the walk to the exit: the whole runs again with new folders.
        HostSession.Retry(() =>
        {
            string assets = AssetsFolder();
            var expected = new (int x, int y, string shows)[]
            {
                (2, 2, "grasslandobstacle \\(indestructible\\)"), (3, 2, "Special door, Locked"), (4, 2, "grasslandobstacle"), (8, 2, "fence"),
                (11, 4, "exit to HOME_WOODS_1"), (9, 7, "[A-Z][\\w ]+ level 3"), (4, 5, "Wooden club.*"), (6, 5, "GRASSLANDS floor decoration"),
                (7, 5, "BrokenBarril"), (8, 5, "Chest"),
            };
            string made;
            using (var editor = new HostSession(null, "--editor", "--scene", "editor", "--assets", assets))
            {
                editor.Send("dropdown Editor Campaign Main\nclick Level\n" + Generate("draft", "GRASSLANDS", 14, 10) + "\n" + Clear(14, 10));
                Assert.Contains("at draft (14x10, 0 NPCs)", editor.Status);
                editor.Send("click Wall\nclicktile 2 2\nclicktile 4 2\nclick Fence\nclicktile 8 2\nclick Destructible\nclicktile 2 2");
                // The door goes between the walls; one on a wall's tile is refused.
                editor.Send("click Door\ntoggle Is locked: on\ntoggle Specific key: on\ndropdown Key type: SilverSquareKey\ndropdown Door type: Special\nclicktile 3 2\nclicktile 4 2");
                editor.Send("click Level Change\ndropdown Source Level: home\ndropdown Target Level: HOME_WOODS_1\ndropdown Campaign: Main\ndropdown Lvl Change Type: Generic\nclicktile 11 4");
                // A second creature on a creature's tile is refused.
                editor.Send("click Monster\ndropdown Entity tier: Common\ntype Level: 3\nclicktile 9 7\ndropdown Entity tier: Object\nclicktile 9 7");
                editor.Send("click Item\ntype Item Level 2\nclicktile 4 5");
                editor.Send("click Decoration\nclicktile 6 5\ndropdown Decoration type: Special Deco\nclicktile 7 5");
                editor.Send("click Interactable\ndropdown Interactable type: WoodenChest\nclicktile 8 5");
                // The floor brush paints while the button is held: flat floor in a radius of 1, then grass on its middle.
                editor.Send("click Floor\ndropdown Floor graphics ID: 1\ndropdown Radius 1\ntile 10 6\npress\nwait 2\nrelease");
                editor.Send("dropdown Floor graphics ID: 0\ndropdown Radius 0\ntile 10 6\npress\nwait 2\nrelease");
                Assert.Equal("tile 10,6: floor 0|tile 9,5: floor 1|tile 11,7: floor 1", string.Join("|", Show(editor, 10, 6), Show(editor, 9, 5), Show(editor, 11, 7)));
                // Cropped with compressed saves off: the crop saves the level as a template and loads it back.
                editor.Send("toggle Save Compressed on\ntoggle Save Compressed off\nclick Crop\ntype XEnd 13\ntype YEnd 9\nclick Confirm Crop");
                Assert.Contains("at draft (13x9, 1 NPCs)", editor.Status);
                // An end past the level's edge crops at the edge.
                editor.Send("click Crop\ntype YEnd 12\nclick Confirm Crop\ntoggle Save Compressed on");
                Assert.Contains("at draft (13x9, 1 NPCs)", editor.Status);
                made = string.Join("\n", expected.Select(e => Show(editor, e.x, e.y)));
                foreach (var (line, e) in made.Split('\n').Zip(expected))
                    Assert.Matches($"^tile {e.x},{e.y}: floor \\d; {e.shows}$", line);

                // Saved as the Main campaign's first level, another level made, and the template loaded back.
                editor.Send("click Level\ntype levelIdField home\nclick Save");
                Assert.True(File.Exists(Path.Combine(assets, "LvlTemplates", "home.rec")));
                editor.Send(Generate("other", "DUNGEON", 10, 8));
                Assert.Contains("at other (10x8", editor.Status);
                editor.Send("type levelIdField home\nclick Load");
                Assert.Contains("at home (13x9, 1 NPCs)", editor.Status);
                Assert.Equal(made, string.Join("\n", expected.Select(e => Show(editor, e.x, e.y))));

                // Rivers and roads are painted on the world map's tiles.
                editor.Send(Generate("map", "WORLD_MAP", 10, 8));
                editor.Send("click River\ndropdown River ID: RiverHorizontal1\ntile 3 3\npress\ntile 4 3\nwait 2\nrelease");
                editor.Send("click Road\ndropdown Road ID: RoadHorizontal2\ntile 3 5\npress\ntile 4 5\nwait 2\nrelease");
                Assert.Matches("tile 3,3: .*river RiverHorizontal1", Show(editor, 3, 3));
                Assert.Matches("tile 4,3: .*river RiverHorizontal1", Show(editor, 4, 3));
                Assert.Matches("tile 4,5: .*road RoadHorizontal2", Show(editor, 4, 5));
                Assert.DoesNotMatch("river|road", Show(editor, 4, 6));
            }
            Assert.Equal(new[] { "draft.rec", "home.rec", "lvl_0_layered.rec" }, Directory.GetFiles(Path.Combine(assets, "LvlTemplates")).Select(Path.GetFileName).OrderBy(n => n));

            // The template entered in a new game of the campaign.
            using var game = new HostSession(null, "--assets", assets);
            game.NewGame("Dawn of Shadows");
            game.Send("Confirm");
            Assert.Contains("at home (13x9, 1 NPCs), tile 6,3", game.Status);
            // The new character's gear and the level's own items may lie on the same tile.
            Assert.Matches(@"[:;] [^;]*Wooden club[^;]* 4,5", game.Sight);
            Assert.Contains("Chest 8,5", game.Sight);
            game.Send("MoveLeft\nMoveLeft\nMoveLeft");
            Assert.Contains("locked door 3,2", game.Sight);
            // The level's monster may stand in the way: a move into it is a blow.
            for (int i = 0; i < 40 && game.Seen("exit to HOME_WOODS_1").Length == 0; i++) game.Send("MoveRight");
            Assert.True(game.Seen("exit to HOME_WOODS_1").Length > 0, game.All.ToString());
            Assert.Equal((11, 4), game.Seen("exit to HOME_WOODS_1").Single());
        });
    }
}
