// Stand-in for the Unity engine: immediate-mode GUI recorded as text lines, Gizmos (no-ops), Time and Debug.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Immediate-mode GUI: each call during OnGUI records a line on the host's screen.
    /// Labels and boxes record their text; buttons record "[Caption]", or "[-Caption-]" when disabled.
    /// </summary>
    public static class GUI
    {
        private static bool m_enabled = true;
        private static Color m_color = Color.white;

        /// <summary>When false, buttons are drawn disabled and never return true.</summary>
        public static bool enabled
        {
            get
            {
                return m_enabled;
            }
            set
            {
                m_enabled = value;
            }
        }

        /// <summary>Tint (stored only).</summary>
        public static Color color
        {
            get
            {
                return m_color;
            }
            set
            {
                m_color = value;
            }
        }

        /// <summary>Draws text.</summary>
        public static void Label(Rect position, string text)
        {
            Host.Draw(text);
        }

        /// <summary>Draws a box with text (recorded like a label).</summary>
        public static void Box(Rect position, string text)
        {
            Host.Draw(text);
        }

        /// <summary>Draws a button; true when enabled and Host.Click asked for this caption (once).</summary>
        public static bool Button(Rect position, string text)
        {
            if (!m_enabled)
            {
                Host.Draw("[-" + text + "-]");
                return false;
            }
            Host.Draw("[" + text + "]");
            return Host.ConsumeClick(text);
        }
    }

    /// <summary>
    /// Editor drawing helpers (no-ops).
    /// </summary>
    public static class Gizmos
    {
        /// <summary>Drawing colour (stored only).</summary>
        public static Color color { get; set; } = Color.white;

        /// <summary>No-op.</summary>
        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }

        /// <summary>No-op.</summary>
        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
        }
    }

    /// <summary>
    /// Frame timing, set by the host loop (0.02 s a frame).
    /// </summary>
    public static class Time
    {
        /// <summary>Seconds the current frame stands for.</summary>
        public static float deltaTime { get; set; } = 0.02f;

        /// <summary>Seconds of a fixed step.</summary>
        public static float fixedDeltaTime { get; set; } = 0.02f;

        /// <summary>Seconds since the start.</summary>
        public static float time { get; set; }
    }

    /// <summary>
    /// Logging to standard error.
    /// </summary>
    public static class Debug
    {
        /// <summary>Writes the message.</summary>
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }

        /// <summary>Writes the message with a "Warning: " prefix.</summary>
        public static void LogWarning(object message)
        {
            Console.Error.WriteLine("Warning: " + message);
        }

        /// <summary>Writes the message with an "Error: " prefix.</summary>
        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }

        /// <summary>Writes the formatted message.</summary>
        public static void LogFormat(string format, params object[] args)
        {
            Console.Error.WriteLine(string.Format(format, args));
        }
    }
}
