using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// World-map travel and survival in the Main campaign. The way from home to the world map leads through two woods
/// levels full of fights; these tests take a shortcut that the level editor makes in an assets folder of their own:
/// home's exit leads to the world map, and the world map has a way back to home beside the one to the woods.
/// </summary>
public class WorldTests
{
    static readonly Lazy<string> assets = new Lazy<string>(ShortcutAssets);

    static string ShortcutAssets()
    {
        DirectoryInfo root = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(root.FullName, "src", "Game.csproj"))) root = root.Parent;
        string src = Path.Combine(root.FullName, "src");
        string folder = Directory.CreateTempSubdirectory("game-assets-").FullName;
        Directory.CreateSymbolicLink(Path.Combine(folder, "Resources"), Path.Combine(src, "Resources"));
        Directory.CreateDirectory(Path.Combine(folder, "LvlTemplates"));
        foreach (string template in Directory.GetFiles(Path.Combine(src, "LvlTemplates"), "*.rec"))
            File.Copy(template, Path.Combine(folder, "LvlTemplates", Path.GetFileName(template)));
        using var editor = new HostSession(null, "--editor", "--scene", "editor", "--assets", folder);
        editor.Send("dropdown Editor Campaign Main\nclick Level\ntype levelIdField home\nclick Load\nclick Remove\nclicktile 12 4");
        editor.Send("click Level Change\ndropdown Source Level: home\ndropdown Target Level: world_map\ndropdown Campaign: Main\ndropdown Lvl Change Type: Generic\nclicktile 12 4");
        editor.Send("click Level\ntype levelIdField home\nclick Save\ntype levelIdField world_map\nclick Load");
        editor.Send("click Level Change\ndropdown Source Level: world_map\ndropdown Target Level: home\ndropdown Campaign: Main\ndropdown Lvl Change Type: Generic\nclicktile 78 15");
        Assert.Contains("exit to home", editor.Send("show 78 15"));
        editor.Send("click Level\ntype levelIdField world_map\nclick Save");
        return folder;
    }

    static HostSession NewMainGame()
    {
        var game = new HostSession(null, "--assets", assets.Value);
        game.Send("click Dawn of Shadows\nclick Male\nclick Easy\nclick Confirm\nclick Troll\nclick Confirm\nclick Warrior\ntype Name Tester\nclick Confirm\nConfirm");
        Assert.Contains("at home", game.Status);
        return game;
    }

    static string Clock(HostSession game) => Regex.Match(game.Status, @"time (\d+:\d+ day \d+)").Groups[1].Value;

    static int Satiation(HostSession game)
    {
        string sheet = game.Send("ViewCharacterInfo");
        game.Send("Cancel");
        return int.Parse(Regex.Match(sheet, @"Satiation\n\s*(\d+)%").Groups[1].Value);
    }

    [Fact]
    public void TheWorldMapIsReachedLeftForALocationAndCrossedTwoHoursATurn()
    {
        using var game = NewMainGame();
        game.Send("MoveUp");
        for (int i = 0; i < 10 && game.Tile != (12, 4); i++) game.Send("MoveRight");
        game.Send("ChangeLevel");
        Assert.Contains("at world_map (84x60, 0 NPCs), tile 78,15", game.Status);
        Assert.Contains("Can't rest on the world map", game.Send("Rest"));
        game.Send("ChangeLevel");
        Assert.Contains("at home", game.Status);
        game.Send("ChangeLevel");
        Assert.Contains("at world_map (84x60, 0 NPCs), tile 78,15", game.Status);

        // A turn on the world map is 120 minutes: the clock keeps its minutes and gains whole hours.
        string start = Clock(game);
        for (int i = 0; i < 4 && Clock(game) == start; i++) game.Send("MoveLeft");
        Assert.NotEqual(start, Clock(game));
        Assert.Equal(start.Split(':')[1].Substring(0, 2), Clock(game).Split(':')[1].Substring(0, 2));
    }

    [Fact]
    public void RestPassesTimeTillHealedWhileHungerGrows()
    {
        using var game = NewMainGame();
        // The new character starts hurt: resting heals it, the clock runs on and the stomach empties.
        Assert.True(game.Number("HP") < int.Parse(Regex.Match(game.Status, @"HP \d+/(\d+)").Groups[1].Value), game.Status);
        string start = Clock(game);
        int fed = Satiation(game);
        Assert.Contains("No more rest needed", game.Send("Rest\nwait 300"));
        Assert.Matches(@"HP (\d+)/\1,", game.Status);
        Assert.NotEqual(start, Clock(game));
        Assert.True(Satiation(game) < fed, game.All.ToString());
        // Once healed there is nothing to rest for, and no time passes.
        string healed = Clock(game);
        Assert.Contains("No more rest needed", game.Send("Rest"));
        Assert.Equal(healed, Clock(game));
    }
}
