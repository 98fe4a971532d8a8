using System;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// World-map travel and survival in the Main campaign. The way from home to the world map leads through two woods
/// levels full of fights; these tests take a shortcut that the level editor makes in an assets folder of their own:
/// home's exit leads to the world map, whose way back to home lies beside the river's ferry, with a stretch of road
/// eastwards holding the way to small_forgotten_dungeon_0 (moved there from afar), a shelter and the way to Arensal
/// (its barrel taken out). Each world-map move may meet an encounter (a roll of a few in a thousand on a road), so the
/// tests keep their steps on the road few.
/// </summary>
public class WorldTests
{
    static readonly Lazy<string> assets = new Lazy<string>(ShortcutAssets);

    static string ShortcutAssets()
    {
        string folder = ToolsTests.AssetsFolder("*.rec");
        using var editor = new HostSession(null, "--editor", "--scene", "editor", "--assets", folder);
        editor.Send("dropdown Editor Campaign Main\nclick Level\ntype levelIdField home\nclick Load\nclick Remove\nclicktile 12 4");
        editor.Send("click Level Change\ndropdown Source Level: home\ndropdown Target Level: world_map\ndropdown Campaign: Main\ndropdown Lvl Change Type: Generic\nclicktile 12 4");
        editor.Send("click Level\ntype levelIdField home\nclick Save\ntype levelIdField world_map\nclick Load");
        editor.Send("click Level Change\ndropdown Source Level: world_map\ndropdown Target Level: home\ndropdown Campaign: Main\ndropdown Lvl Change Type: Generic\nclicktile 69 35");
        Assert.Contains("exit to home", editor.Send("show 69 35"));
        editor.Send("click Road\ndropdown Road ID: RoadHorizontal1\ntile 69 35\npress\ntile 70 35\ntile 71 35\ntile 72 35\ntile 73 35\nrelease");
        editor.Send("click Remove\nclicktile 74 10\nclick Level Change\ndropdown Source Level: world_map\ndropdown Target Level: small_forgotten_dungeon_0\ndropdown Campaign: Main\ndropdown Lvl Change Type: Generic\nclicktile 70 35");
        editor.Send("click Interactable\ndropdown Interactable type: Shelter\ndropdown Shelter Location: plains\nclicktile 71 35");
        Assert.Contains("Shelter; road", editor.Send("show 71 35"));
        editor.Send("click Level Change\ndropdown Source Level: world_map\ndropdown Target Level: Arensal\ndropdown Campaign: Main\ndropdown Lvl Change Type: Generic\nclicktile 72 35");
        editor.Send("click Level\ntype levelIdField world_map\nclick Save");
        editor.Send("type levelIdField Arensal\nclick Load\nclick Remove\nclicktile 3 7\nclick Level\ntype levelIdField Arensal\nclick Save");
        return folder;
    }

    internal static HostSession NewMainGame(string assetsFolder = null)
    {
        var game = new HostSession(null, "--assets", assetsFolder ?? assets.Value);
        game.Send("click Dawn of Shadows\nclick Male\nclick Easy\nclick Confirm\nclick Troll\nclick Confirm\nclick Warrior\ntype Name Tester\nclick Confirm\nConfirm");
        Assert.Contains("at home", game.Status);
        return game;
    }

    static HostSession OnTheWorldMap()
    {
        var game = NewMainGame();
        game.Send("MoveUp");
        for (int i = 0; i < 10 && game.Tile != (12, 4); i++) game.Send("MoveRight");
        game.Send("ChangeLevel");
        Assert.Contains("at world_map (84x60, 0 NPCs), tile 69,35", game.Status);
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
        Assert.Contains("at world_map (84x60, 0 NPCs), tile 69,35", game.Status);
        Assert.Contains("Can't rest on the world map", game.Send("Rest"));
        game.Send("ChangeLevel");
        Assert.Contains("at home", game.Status);
        game.Send("ChangeLevel");
        Assert.Contains("at world_map (84x60, 0 NPCs), tile 69,35", game.Status);

        // A turn on the world map is 120 minutes: the clock keeps its minutes and gains whole hours.
        string start = Clock(game);
        for (int i = 0; i < 3 && Clock(game) == start; i++) game.Send("MoveRight");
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
        // A short rest may not empty a whole percent of the stomach: the turns after it go on doing so.
        for (int i = 0; i < 12 && Satiation(game) >= fed; i++) game.Send("Wait\nWait\nWait\nWait\nWait");
        Assert.True(Satiation(game) < fed, game.All.ToString());
        // Once healed there is nothing to rest for, and no time passes.
        string healed = Clock(game);
        Assert.Contains("No more rest needed", game.Send("Rest"));
        Assert.Equal(healed, Clock(game));

        // An archer shooting from out of sight (home made in the level editor, with an exit for auto-explore to know)
        // ends a rest and an auto-explore at its first hit: that one, and the shot at the step already under way.
        using var shot = NewMainGame(ToolsTests.EditedHome("GRASSLANDS",
            "click Monster\ndropdown Entity tier: Common\ndropdown Entity: SkeletonArcher\nclicktile 1 1",
            "click Level Change\ndropdown Source Level: home\ndropdown Target Level: HOME_WOODS_1\ndropdown Campaign: Main\ndropdown Lvl Change Type: Generic\nclicktile 1 8"));
        Assert.DoesNotContain("Skeleton", shot.Sight);
        Assert.InRange(Regex.Matches(shot.Send("Rest\nwait 300"), "Skeleton Archer (critically )?hit").Count, 1, 2);
        // Onto the starting gear first, where auto-explore would stop anyway.
        shot.Send("MoveUp\nMoveUp\nMoveUp\nMoveRight");
        Assert.InRange(Regex.Matches(shot.Send("AutoExplore"), "Skeleton Archer (critically )?hit").Count, 0, 2);
    }

    [Fact]
    public void TheFerryAsksItsPriceAndHoldsItsWindowTillAnswered()
    {
        using var game = OnTheWorldMap();
        string start = Clock(game);
        // The river beside the ferry is no way across.
        game.Send("MoveUpLeft");
        Assert.Equal((69, 35), game.Tile);
        Assert.Equal(start, Clock(game));

        // Bumping the ferry opens its offer, which takes the keys until it is answered.
        Assert.Matches(@"River ferry\n\s*Cross the river for \d+ gold\?", game.Send("MoveLeft"));
        Assert.Contains("state InDecisionPopup", game.Status);
        game.Send("MoveRight");
        Assert.Equal((69, 35), game.Tile);
        game.Send("Cancel");
        Assert.Contains("state InGame", game.Status);

        // A new character has no gold: accepting is refused and the player stays on this bank.
        game.Send("MoveLeft");
        Assert.Contains("You don't have enough gold for the ferry", game.Send("Confirm\nwait 30"));
        Assert.Contains("state InGame", game.Status);
        Assert.Equal((69, 35), game.Tile);
    }

    [Fact]
    public void ALocationIsEnteredAndLeftAndTheShelterRestoresHealth()
    {
        using var game = OnTheWorldMap();
        game.Send("MoveRight\nChangeLevel");
        Assert.Contains("at small_forgotten_dungeon_0", game.Status);
        game.Send("ChangeLevel");
        Assert.Contains("at world_map (84x60, 0 NPCs), tile 70,35", game.Status);
        // The doors of the level left behind stop with it, before its walls are gone.
        Assert.False(game.Logged("at Door.ForceDoorToBreak"), game.All.ToString());

        Assert.True(game.Number("HP") < int.Parse(Regex.Match(game.Status, @"HP \d+/(\d+)").Groups[1].Value), game.Status);
        Assert.Contains("Step into the shelter to rest", game.Send("MoveRight"));
        Assert.Equal((71, 35), game.Tile);
        Assert.Matches(@"HP (\d+)/\1,", game.Status);

        // Arensal without its barrel still has its villagers: no empty-town achievement.
        game.Send("MoveRight\nChangeLevel");
        Assert.Contains("at Arensal (14x10, 2 NPCs)", game.Status);
        Assert.DoesNotContain("Be My Guest", game.Send("Wait\nWait"));
    }
}
