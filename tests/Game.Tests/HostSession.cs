using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// The start (host/) in a process of its own, driven as a person would: commands on standard input, the text it
/// shows on standard output. Send runs one command and then the status command, and returns what the command
/// printed; Status and Sight hold the status that followed it. Each session gets a data folder of its own unless
/// one is passed, so that two sessions share saves and settings.
/// </summary>
public sealed class HostSession : IDisposable
{
    private readonly Process host;
    private readonly BlockingCollection<string> lines = new BlockingCollection<string>();
    private readonly ConcurrentQueue<string> log = new ConcurrentQueue<string>();
    public readonly string DataFolder;
    public readonly StringBuilder All = new StringBuilder();
    public string Status { get; private set; } = "";
    public string Sight { get; private set; } = "";

    public HostSession(string dataFolder = null, params string[] options)
    {
        DataFolder = dataFolder ?? NewDataFolder();
        var start = new ProcessStartInfo("dotnet")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Host.dll"));
        start.ArgumentList.Add("--data");
        start.ArgumentList.Add(DataFolder);
        foreach (string option in options) start.ArgumentList.Add(option);
        host = Process.Start(start);
        host.OutputDataReceived += (_, e) => { if (e.Data == null) lines.CompleteAdding(); else lines.Add(e.Data); };
        host.ErrorDataReceived += (_, e) => { if (e.Data != null) log.Enqueue(e.Data); };
        host.BeginOutputReadLine();
        host.BeginErrorReadLine();
    }

    public static string NewDataFolder() => Directory.CreateTempSubdirectory("game-test-").FullName;

    /// <summary>A data folder whose PlayerPrefs already hold these whole numbers, as earlier runs left them.</summary>
    public static string NewDataFolder(params (string key, int value)[] prefs)
    {
        string folder = NewDataFolder();
        File.WriteAllLines(Path.Combine(folder, "PlayerPrefs.txt"), prefs.Select(p => "i\t" + p.key + "\t" + p.value));
        return folder;
    }

    /// <summary>Runs the commands (one a line) and returns what they printed.</summary>
    public string Send(string commands)
    {
        host.StandardInput.WriteLine(commands.Replace("\r", "").Trim());
        host.StandardInput.WriteLine("status");
        var printed = new StringBuilder();
        for (string line = Next(printed); line != "> status"; line = Next(printed))
            printed.AppendLine(line);
        Status = Next(printed);
        Sight = Status.Contains(", tile ") ? Next(printed) : "";
        return printed.ToString();
    }

    /// <summary>Whether the game's log (Debug.Log, on standard error) has a line holding text, waiting up to tenths of a second for it.</summary>
    public bool Logged(string text, int tenths = 50)
    {
        for (int i = 0; i < tenths && !log.Any(l => l.Contains(text)); i++) System.Threading.Thread.Sleep(100);
        return log.Any(l => l.Contains(text));
    }

    /// <summary>Runs the commands, the last of which ends the program, and returns what they printed; false when it goes on running.</summary>
    public bool Finish(string commands, out string printed)
    {
        host.StandardInput.WriteLine(commands.Replace("\r", "").Trim());
        var text = new StringBuilder();
        while (lines.TryTake(out string line, TimeSpan.FromSeconds(30))) text.AppendLine(line);
        printed = text.ToString();
        All.Append(printed);
        return host.WaitForExit(10_000);
    }

    private string Next(StringBuilder printed)
    {
        if (!lines.TryTake(out string line, TimeSpan.FromMinutes(5)))
            throw new InvalidOperationException("The host stopped or hung; it printed:\n" + All);
        All.AppendLine(line);
        return line;
    }

    /// <summary>The player's tile in the last status.</summary>
    public (int x, int y) Tile
    {
        get
        {
            Match m = Regex.Match(Status, @"tile (\d+),(\d+)");
            return (int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value));
        }
    }

    /// <summary>A number of the last status, e.g. Number("HP") or Number("level").</summary>
    public int Number(string name) => int.Parse(Regex.Match(Status, name + @" (\d+)").Groups[1].Value);

    /// <summary>The tiles of what the last status saw whose description starts with the given words.</summary>
    public (int x, int y)[] Seen(string what) =>
        Regex.Matches(Sight, Regex.Escape(what) + @"[^;]*? (\d+),(\d+)(?=;|$)")
            .Select(m => (int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value))).ToArray();

    /// <summary>Creates a character from the main menu: campaign button, then the creation screens' defaults and the name.</summary>
    public string NewGame(string campaign = "Challenge Dungeon", string race = "Human", string characterClass = "Warrior", string name = "Tester")
    {
        Send("click " + campaign);
        return Send($"click Confirm\nclick {race}\nclick Confirm\nclick {characterClass}\ntype Name {name}\nclick Confirm");
    }

    /// <summary>
    /// Plays on, auto-exploring and waiting while an enemy is in view, until done holds for what the last command
    /// printed or the cap is reached; returns all that was printed.
    /// </summary>
    public string PlayUntil(Func<string, bool> done, int cap = 300)
    {
        var printed = new StringBuilder();
        string last = "";
        for (int i = 0; i < cap && !done(last); i++)
        {
            string command = Sight.Contains("enemy") ? "Wait" : NextStep(last, i), at = Regex.Match(Status, @"tile \S+").Value;
            printed.Append(last = Send(command));
            // Auto-explore may walk into an altar, whose window waits for an answer, or go nowhere (a foe shooting
            // from the dark, all explored): a step of the player's own then.
            if (Status.Contains("InDecisionPopup")) printed.Append(Send("Cancel"));
            else if (command == "AutoExplore" && Regex.Match(Status, @"tile \S+").Value == at) printed.Append(last += Send(Step(i)));
        }
        return printed.ToString();
    }

    /// <summary>Runs the attempt up to three times while it fails; the last failure stands.</summary>
    public static void Retry(Action attempt)
    {
        for (int i = 1; ; i++)
        {
            try { attempt(); return; }
            catch (Exception) when (i < 3) { }
        }
    }

    static readonly string[] steps = { "MoveUp", "MoveRight", "MoveDown", "MoveLeft" };

    /// <summary>
    /// Auto-explore, or, where it just stopped before an enemy that the next tile would see and this one does not, a
    /// step of the player's own (the i-th of four ways) that brings it into view.
    /// </summary>
    public static string NextStep(string printed, int i) => printed.Contains("Can't auto-explore") ? Step(i) : "AutoExplore";

    /// <summary>The i-th of four ways to step.</summary>
    public static string Step(int i) => steps[i % 4];

    public void Dispose()
    {
        try
        {
            if (!host.HasExited)
            {
                host.StandardInput.WriteLine("quit");
                host.StandardInput.Close();
                if (!host.WaitForExit(60_000)) host.Kill(true);
            }
        }
        finally { host.Dispose(); }
    }
}
