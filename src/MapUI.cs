using System;
using UnityEngine;

/// <summary>
/// The map of the cells around a party that it has visited.
/// </summary>
public class MapUI : MonoBehaviour
{
    private const int Radius = 3;

    public GridTransform PlayerTransform;

    /// <summary>
    /// A row of text per line of cells, north at the top: '@' the party, '#' visited, '.' not.
    /// </summary>
    void OnGUI()
    {
        var grid = Dungeon.Instance.GetComponent<BlockGridManager>();
        Point p = PlayerTransform.Position;
        GUI.Label(new Rect(400, 0, 100, 20), "Map " + p + " facing " + PlayerTransform.Direction);
        for (int y = Math.Min(p.Y + Radius, Dungeon.Instance.Height - 1); y >= Math.Max(p.Y - Radius, 0); --y)
        {
            string row = string.Empty;
            for (int x = Math.Max(p.X - Radius, 0); x <= Math.Min(p.X + Radius, Dungeon.Instance.Width - 1); ++x)
            {
                var cell = new Point(x, y);
                row += cell == p ? '@' : grid.HasVisited(cell) ? '#' : '.';
            }
            GUI.Label(new Rect(400, 20 * (p.Y + Radius - y + 1), 100, 20), row);
        }
    }
}
