using System;

/// <summary>
/// The start: plays the engine's part for the game's scripts (scenes, prefabs, frame loop, input, output).
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        return Host.Run(args, Console.In, Console.Out);
    }
}
