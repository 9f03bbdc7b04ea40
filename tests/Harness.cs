using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the player does, on fresh saved progress (or on a given prefs file).</summary>
public static class Harness
{
    public static Shell Start(string prefs = null, SystemLanguage language = SystemLanguage.English,
        int graphicsMemory = 1024, string device = "PC")
    {
        Engine.Reset();
        // A new process starts with the game's session statics at their defaults.
        foreach (var field in typeof(TmpData).GetFields())
            field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
        UnityEngine.Random.InitState(7);
        PlayerPrefs.FilePath = prefs ?? NewPrefs();
        Application.systemLanguage = language;
        SystemInfo.graphicsMemorySize = graphicsMemory;
        SystemInfo.deviceModel = device;
        return Shell.Start();
    }

    public static string NewPrefs()
    {
        string path = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".prefs");
        File.Delete(path);
        return path;
    }

    /// <summary>New saved progress with the tutorial done and the warriors' starting counts; PlayerPrefs points at it.</summary>
    public static string Progress()
    {
        string path = NewPrefs();
        PlayerPrefs.FilePath = path;
        Data.SaveTutorial();
        Data.setAchievementData();
        return path;
    }

    /// <summary>Runs the typed commands one by one and returns the last screen.</summary>
    public static string Do(this Shell shell, params string[] commands)
    {
        string screen = "";
        foreach (string command in commands)
            screen = shell.Execute(command);
        Assert.Empty(Engine.Errors);
        return screen;
    }
}
