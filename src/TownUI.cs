using System;
using UnityEngine;

/// <summary>
/// The town screen: the world's gold, a button for each lot, one that ends the turn, and the log's newest lines.
/// </summary>
public class TownUI : MonoBehaviour
{
    public Town Town;
    public Transform[] LotLocation;

    void OnGUI()
    {
        GUI.Label(new Rect(4, 4, 200, 20), "Gold: " + Game.World.Resources.Gold);
        // The lots and the turn wait while a building's dialog is open.
        GUI.enabled = 0 == FindObjectsOfType(typeof(BuildingDialogUI)).Length;
        for (int i = 0; i < Town.Buildings.Count; ++i)
        {
            Building building = Town.Buildings[i];
            if (GUI.Button(new Rect(4, 28 + 28 * i, 120, 24), building.Type.Name))
            {
                building.OnSelected(this);
            }
        }
        if (GUI.Button(new Rect(4, 28 + 28 * Town.Buildings.Count, 120, 24), "End Turn"))
        {
            Game.World.NextTurn();
        }
        var log = MessageLog.Messages;
        float y = 56 + 28 * Town.Buildings.Count;
        for (int i = Math.Max(0, log.Count - PlayerHud.LogLines); i < log.Count; ++i, y += 24)
        {
            GUI.Label(new Rect(4, y, 200, 20), log[i].Text);
        }
    }

    /// <summary>
    /// Pays the next level's cost and raises the level, when the building can be upgraded.
    /// </summary>
    public bool UpgradeBuilding(Building building)
    {
        if (!building.CanUpgrade())
        {
            return false;
        }
        Game.World.Resources -= building.Type.Costs[building.Level + 1];
        ++building.Level;
        return true;
    }

    /// <summary>
    /// Puts an object for the building, named after its type, at the location.
    /// </summary>
    public void InstantiateBuilding(Building building, Transform location)
    {
        new GameObject(building.Type.Name).transform.position = location.position;
    }
}
