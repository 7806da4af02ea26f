using System;
using UnityEngine;

/// <summary>
/// The game's buttons and text formats.
/// </summary>
public static class GameUI
{
    /// <summary>
    /// How a button is drawn.
    /// </summary>
    public enum ButtonOptions
    {
        None,
        ForceBackground,
    }

    public static float ButtonWidth = 64.0f;
    public static float ButtonHeight = 24.0f;
    public static float ButtonSpacing = 4.0f;

    public static ButtonInfo OkButton
    {
        get { return CreateButtonInfo("Ok", "Ok", null, 0); }
    }

    public static ButtonInfo CancelButton
    {
        get { return CreateButtonInfo("Cancel", "Cancel", null, 0); }
    }

    public static ButtonInfo CreateButtonInfo(string name, string toolInfo, AnimatedTextureAtlas atlas, int frame)
    {
        return new ButtonInfo() { Name = name, ToolInfo = toolInfo, Atlas = atlas, Frame = frame };
    }

    /// <summary>
    /// Draws a button; true when it is clicked.
    /// </summary>
    public static bool Button(float x, float y, ButtonInfo info, bool enabled)
    {
        bool wasEnabled = GUI.enabled;
        GUI.enabled = wasEnabled && enabled;
        bool clicked = GUI.Button(new Rect(x, y, ButtonWidth, ButtonHeight), info.Name);
        GUI.enabled = wasEnabled;
        return clicked;
    }

    public static bool Button(float x, float y, ButtonInfo info, ButtonOptions options)
    {
        return Button(x, y, info, true);
    }

    /// <summary>
    /// A creature's name as the log shows it.
    /// </summary>
    public static string FormatCreatureName(Creature creature)
    {
        return creature.Name;
    }

    /// <summary>
    /// The text in a colour tag: &lt;color=#rrggbb&gt;text&lt;/color&gt;.
    /// </summary>
    public static string FormatColor(string text, Color color)
    {
        return string.Format("<color=#{0:x2}{1:x2}{2:x2}>{3}</color>", (int)(color.r * 255), (int)(color.g * 255), (int)(color.b * 255), text);
    }
}
