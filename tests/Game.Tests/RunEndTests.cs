using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The end of a run (death, the Prelude's ending), the speed-run records and boards, timed and story modes.</summary>
public class RunEndTests
{
    static string SaveFolder(HostSession game, string campaign, string name) => Path.Combine(game.DataFolder, "Saves", "1.0.0", campaign, name);

    /// <summary>Rewrites the first match of pattern in a compressed save file of the run.</summary>
    static void EditSave(string file, string pattern, string replacement)
    {
        string json;
        using (var zip = new GZipStream(File.OpenRead(file), CompressionMode.Decompress)) json = new StreamReader(zip).ReadToEnd();
        json = new Regex(pattern).Replace(json, replacement, 1);
        using var output = new GZipStream(File.Create(file), CompressionMode.Compress);
        using var writer = new StreamWriter(output);
        writer.Write(json);
    }

    /// <summary>Speed-run records of earlier runs in the local file, written as the game writes it.</summary>
    static void WriteLocalRecords(string dataFolder, params HighScoreManager.SpeedRunRecord[] runs)
    {
        var byCampaign = new Dictionary<Campaign.Id, Dictionary<Difficulty.Id, List<HighScoreManager.SpeedRunRecord>>>
        {
            [Campaign.Id.Prelude] = new[] { Difficulty.Id.PreludeEasy, Difficulty.Id.PreludeNormal, Difficulty.Id.PreludeHard }.ToDictionary(d => d, d => new List<HighScoreManager.SpeedRunRecord>()),
            [Campaign.Id.Main] = new[] { Difficulty.Id.Easy, Difficulty.Id.Normal, Difficulty.Id.Hard }.ToDictionary(d => d, d => new List<HighScoreManager.SpeedRunRecord>()),
            [Campaign.Id.ChallengeDungeon] = new[] { Difficulty.Id.Easy, Difficulty.Id.Normal, Difficulty.Id.Hard }.ToDictionary(d => d, d => new List<HighScoreManager.SpeedRunRecord>()),
        };
        foreach (var run in runs) byCampaign[run.campaign][run.difficulty].Add(run);
        Directory.CreateDirectory(Path.Combine(dataFolder, "Saves"));
        HighScoreManager.WriteToBinaryFile(Path.Combine(dataFolder, "Saves", "speedRuns"), new HighScoreManager.HighScoreRecords
        {
            gamesCurrentlyRunning = new Dictionary<long, HighScoreManager.GameRun>(),
            recordGamesByCampaignAndDifficulty = byCampaign,
            recordGames = new List<HighScoreManager.SpeedRunRecord>(),
        });
    }

    static HighScoreManager.SpeedRunRecord Record(string name, int soulEssence, Campaign.Id campaign, Difficulty.Id difficulty, int ending) =>
        new HighScoreManager.SpeedRunRecord(name, name, 1000 + soulEssence, 90, soulEssence, campaign, "lvl_1", 3, EntityClass.Id.Warrior,
            Race.Id.Human, Gender.Id.Male, difficulty, ending);

    /// <summary>The game's clock in the status line, in minutes.</summary>
    static int Minutes(string status)
    {
        Match m = Regex.Match(status, @"time (\d+):(\d+) day (\d+)");
        return (int.Parse(m.Groups[3].Value) * 24 + int.Parse(m.Groups[1].Value)) * 60 + int.Parse(m.Groups[2].Value);
    }

    /// <summary>The rows of a board as the screen printed them: rank and name, in the printed order.</summary>
    static string[] Rows(string board) => Regex.Matches(board, @"^  (\d+)\r?\n  (?!Run of )(.+)$", RegexOptions.Multiline).Select(m => m.Groups[1].Value + " " + m.Groups[2].Value).ToArray();

    [Fact]
    public void DeathEndsTheRunAndItsRecordJoinsTheBoardsInRankOrder()
    {
        // A death that chance may keep from coming in time: the whole runs again with a new data folder.
        HostSession.Retry(() =>
        {
            string data = HostSession.NewDataFolder();
            WriteLocalRecords(data, Record("Veteran", 50, Campaign.Id.ChallengeDungeon, Difficulty.Id.Hard, HighScoreManager.SpeedRunRecord.DEATH),
                Record("Novice", 5, Campaign.Id.ChallengeDungeon, Difficulty.Id.Hard, HighScoreManager.SpeedRunRecord.DEATH),
                Record("Orb Finder", 20, Campaign.Id.Prelude, Difficulty.Id.PreludeHard, HighScoreManager.SpeedRunRecord.EGHOSS));
            using var game = new HostSession(data);
            game.Send("wait");

            // The boards from the menu: an empty one says so; each board holds its own records, best first.
            string board = game.Send("click High Scores");
            Assert.Contains("Main campaign - normal", board);
            Assert.Contains("No records yet.", board);
            Assert.Empty(Rows(board));
            game.Send("click Challenge");
            Assert.Equal(new[] { "1 Veteran", "2 Novice" }, Rows(game.Send("click Hard")));
            board = game.Send("click Eghoss");
            Assert.Contains("Prelude - hard", board);
            Assert.Equal(new[] { "1 Orb Finder" }, Rows(board));
            Assert.Contains("Found the orb.", board);
            game.Send("click Close");

            // A run on that board ends by death: the game-over screen, then a record that needs a name.
            game.Send("click Challenge Dungeon\nclick Female\nclick Hard\nclick Confirm\nclick Human\nclick Confirm\nclick Mage\ntype Name Ana\nclick Confirm\nclick Close");
            string end = game.PlayUntil(printed => printed.Contains("[UISpeedRunFinished]"));
            Assert.Contains("You died", end);
            Assert.Contains("Ana fell ", end);
            Assert.Contains("state GameOver", game.Status);
            Assert.DoesNotContain("[UISpeedRunTables]", game.Send("click Go to highscores"));
            Assert.Contains("state GameOver", game.Status);
            game.Send("type Name Ana the Brave");
            board = game.Send("click Go to highscores");
            Assert.Contains("Challenge dungeon - hard", board);
            Assert.Equal(new[] { "1 Veteran", "2 Novice", "3 Ana the Brave", "1 Ana the Brave" }, Rows(board));
            Assert.Contains("Died in Challenge Dungeon Start.", board);

            // Leaving ends the run: permadeath takes the save; the record stays, and the world board keeps it to its season.
            game.Send("click Close");
            Assert.Equal("scene mainMenu", game.Status);
            Assert.False(Directory.Exists(SaveFolder(game, "ChallengeDungeon", "Ana")));
            game.Send("click High Scores\nclick Challenge");
            Assert.Equal(new[] { "1 Veteran", "2 Novice", "3 Ana the Brave", "1 Ana the Brave" }, Rows(game.Send("click Hard")));
            string lastSeason = game.Send("dropdown Season 1");
            Assert.Contains("No records yet.", lastSeason);
        });
    }

    /// <summary>
    /// A new Prelude run that goes on beside the Orb of Fate. The orb lies 20 levels down, behind the chamber's guard: the
    /// run's save is pointed at that level, then at the tile beside the orb (its chamber puts the orb at 10,5), and the game
    /// goes on from there. The level is generated at random; when it is not finished (its story card does not show) or does
    /// not take the player at the saved tile, the program is left and the run made again.
    /// </summary>
    static HostSession BesideTheOrb()
    {
        HostSession game = null;
        for (int run = 0; run < 8 && (game == null || !game.Sight.Contains("OrbOfFate 10,5")); run++)
        {
            game?.Dispose();
            game = new HostSession();
            string files = Path.Combine(SaveFolder(game, "Prelude", "Eghoss"), "compressed");
            game.Send("click Prelude\nclick Easy\nclick Confirm\nConfirm\nclick Close\nCancel\nclick Exit to Main Menu");
            EditSave(Path.Combine(files, "game_info.rec"), "\"levelId\":\"[^\"]*\"", "\"levelId\":\"lvl_20\"");
            if (!game.Send("click Continue").Contains("Prelude into the chamber.")) continue;
            game.Send("Confirm\nCancel\nclick Exit to Main Menu");
            EditSave(Path.Combine(files, "character.rec"), "\"x\":\\d+,\"y\":\\d+", "\"x\":9,\"y\":5");
            game.Send("click Continue");
        }
        return game;
    }

    [Fact]
    public void TheOrbOfFateEndsThePreludeWithAVictoryRecord()
    {
        using HostSession game = BesideTheOrb();
        Assert.Contains("OrbOfFate 10,5", game.Sight);

        Assert.Contains("Prelude orb.", game.Send("MoveRight"));
        string victory = game.Send("Confirm");
        Assert.Contains("Victory!", victory);
        Assert.Contains("You finished the run in", victory);
        Assert.Contains("state GameRunFinished", game.Status);
        game.Send("type Name Eghoss the Bold");
        string board = game.Send("click Go to highscores");
        Assert.Contains("Prelude - easy", board);
        Assert.Equal(new[] { "1 Eghoss the Bold", "1 Eghoss the Bold" }, Rows(board));
        Assert.Contains("Found the orb.", board);
        game.Send("click Close");
        Assert.Equal("scene mainMenu", game.Status);
        Assert.False(Directory.Exists(SaveFolder(game, "Prelude", "Eghoss")));
    }

    [Fact]
    public void TimedTurnRunsOutAndTheHourglassRestartsOnEachTurn()
    {
        using var game = new HostSession();
        game.Send("click Challenge Dungeon\nclick Male\nclick Normal\ntoggle Timed Mode on\nclick Confirm\nclick Human\nclick Confirm\nclick Warrior\ntype Name Tim\nclick Confirm\nclick Close");
        // The sand runs while the player thinks; each turn taken turns the glass for the next.
        game.Send("Wait");
        Assert.True(game.Status.Contains(", hourglass full"), game.Status);
        game.Send("wait 20");
        Assert.True(game.Status.Contains(", hourglass half"), game.Status);
        game.Send("Wait");
        Assert.True(game.Status.Contains(", hourglass full"), game.Status);
        // Without input the turns pass on their own, and the game's clock with them.
        int time = Minutes(game.Status);
        game.Send("wait 200");
        Assert.True(Minutes(game.Status) > time, game.Status);
    }

    [Fact]
    public void StoryModeDeathRevivesFromTheBackupAndKeepsTheSave()
    {
        // A death that chance may keep from coming in time: the whole runs again with a new data folder.
        HostSession.Retry(() =>
        {
            using var game = new HostSession();
            game.Send("click Challenge Dungeon\nclick Female\nclick Hard\ntoggle Story Mode on\nclick Confirm\nclick Human\nclick Confirm\nclick Mage\ntype Name Sue\nclick Confirm\nclick Close");
            game.Send("Cancel\nclick Exit to Main Menu\nclick Continue");
            string saved = game.Status;
            var savedTile = game.Tile;
            // A death after the first save, whose backup holds only the character, then after a second, which backs up the first,
            // then after compressed saves are switched off, when the backup holds the other form only.
            for (int save = 1; save <= 3; save++)
            {
                if (save == 2) game.Send("MoveUp\nMoveDown\nMoveLeft\nCancel\nclick Exit to Main Menu\nclick Continue");
                if (save == 3) game.Send("Cancel\nclick Exit to Main Menu\nclick Settings\ntoggle Compress Saves off\nclick Done\nclick Continue");
                // Death: the game goes back to the backup, where the clock stood earlier.
                int time = Minutes(game.Status);
                string played = game.PlayUntil(_ =>
                {
                    bool back = Minutes(game.Status) < time;
                    time = Minutes(game.Status);
                    return back;
                });
                Assert.DoesNotContain("[UISpeedRunFinished]", played);
                Assert.Contains("scene main, state InGame", game.Status);
                Assert.Matches(@"HP (\d+)/\1,", game.Status);
                Assert.Equal(savedTile, game.Tile);
                // The first save's backup holds the new character, whose energy comes with the turn's end: a turn may pass.
                Assert.InRange(Minutes(game.Status) - Minutes(saved), 0, 5);
            }
            Assert.True(Directory.Exists(SaveFolder(game, "ChallengeDungeon", "Sue")));
        });
    }
}
