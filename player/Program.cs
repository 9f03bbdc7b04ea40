// Stands in for Unity's player: starts the game's scene and takes typed commands (see README for the list).
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Flags are read left to right over defaults taken from the environment, so a flag always wins
/// over its variable, and a later flag wins over an earlier copy of the same flag.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string prefs = Environment.GetEnvironmentVariable("GAME_PREFS") ?? "game.prefs";
        string lang = Environment.GetEnvironmentVariable("GAME_LANG");
        string gfx = Environment.GetEnvironmentVariable("GAME_GFX_MEM");
        string device = Environment.GetEnvironmentVariable("GAME_DEVICE");
        for (int i = 0; i < args.Length; i++)
        {
            // A flag given as the last argument gets a null value; "--prefs" with no file is
            // refused below, while the other three flags then count as not given. The i++ in each
            // case skips the value that was just consumed.
            string value = i + 1 < args.Length ? args[i + 1] : null;
            switch (args[i])
            {
                case "--prefs": prefs = value; i++; break;
                case "--lang": lang = value; i++; break;
                case "--gfx-mem": gfx = value; i++; break;
                case "--device": device = value; i++; break;
                default:
                    Console.Error.WriteLine("usage: player [--prefs FILE] [--lang English|Slovak|German|French|Portuguese|Spanish|Italian|...] [--gfx-mem MB] [--device NAME]");
                    Console.Error.WriteLine("       (or GAME_PREFS, GAME_LANG, GAME_GFX_MEM, GAME_DEVICE); then type commands:");
                    Console.Error.WriteLine(Shell.Help);
                    // Every argument that is not a known flag ends up here, "--help" and "-h"
                    // included; only those two exit with 0, and anything else exits with 2.
                    return args[i] == "--help" || args[i] == "-h" ? 0 : 2;
            }
        }
        if (prefs == null) { Console.Error.WriteLine("--prefs needs a file"); return 2; }
        // The prefs path is resolved against the current directory before the scene is built, so
        // the game reads and writes one fixed file.
        PlayerPrefs.FilePath = Path.GetFullPath(prefs);
        if (lang != null)
        {
            // The name is parsed case-insensitively, so "slovak" and "SLOVAK" give the same
            // language.
            if (!Enum.TryParse(lang, true, out SystemLanguage language)) { Console.Error.WriteLine("unknown language '" + lang + "'"); return 2; }
            Application.systemLanguage = language;
        }
        if (gfx != null)
        {
            if (!int.TryParse(gfx, out int mb)) { Console.Error.WriteLine("--gfx-mem needs a number of MB"); return 2; }
            SystemInfo.graphicsMemorySize = mb;
        }
        if (device != null) SystemInfo.deviceModel = device;

        Shell shell = Shell.Start();
        Console.Write(shell.Intro);
        Console.WriteLine(shell.Screen().TrimEnd('\n'));
        Console.WriteLine("(type help for the commands)");
        // With piped or file input, each non-blank command is echoed after "> ", so the transcript
        // shows what produced each screen.
        bool echo = Console.IsInputRedirected;
        string line;
        // The loop ends at the end of input, on a quit command, or once the game itself has asked
        // to quit, whichever comes first.
        while (!shell.Ended && (line = Console.ReadLine()) != null)
        {
            if (echo && line.Trim().Length > 0) Console.WriteLine("> " + line.Trim());
            string output = shell.Execute(line);
            if (output.Length > 0) Console.WriteLine(output);
        }
        if (Application.isQuitRequested) Console.WriteLine("(the game quit)");
        return 0;
    }
}
