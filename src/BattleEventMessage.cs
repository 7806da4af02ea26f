using System;
using UnityEngine;

/// <summary>
/// A battle message for the log.
/// </summary>
public class BattleEventMessage : BattleEvent
{
    public string Message;
    public Color Color;

    public BattleEventMessage(Creature executor, string message, Color color)
    {
        Executor = executor;
        Message = message;
        Color = color;
    }
}
