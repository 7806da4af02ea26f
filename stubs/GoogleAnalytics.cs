// Stand-in for the analytics service: it only logs the event.
using UnityEngine;

/// <summary>
/// Stand-in for the analytics service.
/// </summary>
public static class GoogleAnalytics
{
    public static void LogEvent(string name, string value)
    {
        Debug.Log("analytics: " + name + " " + value);
    }
}
