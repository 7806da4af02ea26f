using System;
using UnityEngine;

/// <summary>
/// The dialog of an empty lot: what can be built there.
/// </summary>
public class ConstructionUI : BuildingDialogUI
{
    public int Lot;
    public Action<BuildingType> OnConstruct;

    /// <summary>
    /// A button per other building type with its cost, enabled when the world can pay.
    /// </summary>
    protected override bool DrawContents()
    {
        float y = 52;
        foreach (BuildingType type in Resources.LoadAll("Buildings", typeof(BuildingType)))
        {
            if (type == Building.Type)
            {
                continue;
            }
            if (GameUI.Button(130, y, GameUI.CreateButtonInfo(type.Name, null, null, 0), Game.World.Resources >= type.Costs[0]))
            {
                OnConstruct(type);
                return true;
            }
            GUI.Label(new Rect(200, y, 116, 24), GameUIEx.GetTreasureDescription(type.Costs[0]));
            y += 28;
        }
        return false;
    }
}
