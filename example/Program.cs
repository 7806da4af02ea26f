using System;
using UnityEngine;

/// <summary>
/// The host's part: builds the scene a Unity scene file would hold, then turns typed lines into
/// clicks and prints the screen.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string scene = args.Length > 0 ? args[0] : string.Empty;
        Console.Error.WriteLine("usage: dotnet run --project example -- dungeon|town");
        return 1;
    }
}
