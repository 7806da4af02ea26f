using System;
using UnityEngine;

/// <summary>
/// The dialog of a building.
/// </summary>
public class BuildingDialogUI : UIDialog
{
    public Building Building;
    public Func<bool> OnGuiCallback;

    public void BuildingUpgraded()
    {
        throw new NotImplementedException();
    }
}
