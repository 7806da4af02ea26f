using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A line of the message log.
/// </summary>
public class LogMessage
{
    public string Text;
    public Color Color;
}

/// <summary>
/// The game's message log and its status line.
/// </summary>
public static class MessageLog
{
    private static List<LogMessage> s_messages = new List<LogMessage>();

    /// <summary>
    /// Every message, oldest first.
    /// </summary>
    public static List<LogMessage> Messages
    {
        get { return s_messages; }
    }

    /// <summary>
    /// The status line.
    /// </summary>
    public static string Status = string.Empty;

    public static void AddMessage(string msg)
    {
        AddMessage(msg, Color.white);
    }

    public static void AddMessage(string msg, Color color)
    {
        s_messages.Add(new LogMessage() { Text = msg, Color = color });
    }

    public static void ClearStatus()
    {
        Status = string.Empty;
    }

    /// <summary>
    /// Empties the log.
    /// </summary>
    public static void Clear()
    {
        s_messages.Clear();
        Status = string.Empty;
    }
}
