// Stands in for UnityEngine's Application, Time, Screen, SystemInfo and Debug (settings with plain defaults).
using System;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor, OSXPlayer, WindowsPlayer, OSXWebPlayer, WindowsWebPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, WebGLPlayer
    }

    public enum SystemLanguage { Dutch, English, French, German, Italian, Portuguese, Slovak, Spanish, Unknown }

    public static class Application
    {
        public static bool isQuitRequested;
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
        public static int targetFrameRate = -1;

        /// <summary>
        /// Unlike Unity's Quit, which ends the player, this only sets a flag.
        /// </summary>
        public static void Quit() => isQuitRequested = true;
    }

    // Game time: advances by Engine.FrameStep at the end of every frame.
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime => Engine.FrameStep;
        /// <summary>
        /// Unlike Unity, where this counts real seconds since startup, this stub returns the same
        /// game time as time.
        /// </summary>
        public static float realtimeSinceStartup => time;
    }

    public static class Screen
    {
        public static int width = 640, height = 960;
    }

    public static class SystemInfo
    {
        public static int graphicsMemorySize = 1024;
        public static string deviceModel = "PC";
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message);
        public static void LogWarning(object message) => Console.Out.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Out.WriteLine("Error: " + message);
    }
}
