// Stand-in for the Unity engine: immediate-mode GUI recorded as text lines, Gizmos (no-ops), Time and Debug.
using System;

namespace UnityEngine;

/// <summary>Immediate-mode GUI: each call during OnGUI records a line on the host's screen ("[Caption]" for buttons, "[-Caption-]" disabled).</summary>
public static class GUI
{
    /// <summary>When false, buttons are drawn disabled and never return true.</summary>
    public static bool enabled { get; set; } = true;

    public static void Label(Rect position, string text) => Host.Draw(text);

    /// <summary>True when enabled and Host.Click asked for this caption (once).</summary>
    public static bool Button(Rect position, string text)
    {
        Host.Draw(enabled ? "[" + text + "]" : "[-" + text + "-]");
        return enabled && Host.ConsumeClick(text);
    }
}

/// <summary>Editor drawing helpers (no-ops).</summary>
public static class Gizmos
{
    public static void DrawWireSphere(Vector3 center, float radius)
    {
    }

    public static void DrawWireCube(Vector3 center, Vector3 size)
    {
    }
}

/// <summary>Frame timing, set by the host loop (0.02 s a frame).</summary>
public static class Time
{
    public static float deltaTime { get; set; } = 0.02f;

    public static float time { get; set; }
}

/// <summary>Logging to standard error.</summary>
public static class Debug
{
    public static void Log(object message) => Console.Error.WriteLine(message);

    public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);

    public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
}
