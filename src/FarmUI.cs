using System;
using UnityEngine;

/// <summary>
/// The dialog of a producer: what it produces.
/// </summary>
public class FarmUI : BuildingDialogUI
{
    public Func<string> GetDescription;

    protected override bool DrawContents()
    {
        GUI.Label(new Rect(130, 52, 186, 40), GetDescription());
        return false;
    }
}
