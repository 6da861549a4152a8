// Stand-in for the Unity engine: Application, Debug, Time and Screen.
using System;

namespace UnityEngine
{
    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>Set by Quit; the host ends when it is set.</summary>
        public static bool QuitRequested;
        public static void Quit() { QuitRequested = true; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    /// <summary>Advanced by PlayerLoop.RunFrame: every frame lasts 1/60 s.</summary>
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Screen
    {
        public static int width => 720;
        public static int height => 1280;
    }
}
