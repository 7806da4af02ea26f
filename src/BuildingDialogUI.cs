using System;
using UnityEngine;

/// <summary>
/// The dialog of a building: its name, level and upgrade cost, then the building's own buttons.
/// </summary>
public class BuildingDialogUI : UIDialog
{
    public Building Building;
    public Func<bool> OnGuiCallback;

    protected void OnGUI()
    {
        GUI.Label(new Rect(130, 4, 186, 20), Building.Type.Name + ", level " + Building.Level);
        if (Building.HasUpgrade())
        {
            GUI.Label(new Rect(130, 28, 186, 20), "Upgrade: " + GameUIEx.GetTreasureDescription(Building.Type.Costs[Building.Level + 1]));
        }
        if (DrawContents() || OnGuiCallback())
        {
            Close();
        }
    }

    /// <summary>
    /// Draws what the kind of dialog adds; true closes it.
    /// </summary>
    protected virtual bool DrawContents()
    {
        return false;
    }

    /// <summary>
    /// Logs the building's new level.
    /// </summary>
    public void BuildingUpgraded()
    {
        MessageLog.AddMessage(Building.Type.Name + " is now level " + Building.Level);
    }
}
