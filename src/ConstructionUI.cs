using System;
using UnityEngine;

/// <summary>
/// The dialog of an empty lot: what can be built there.
/// </summary>
public class ConstructionUI : BuildingDialogUI
{
    public int Lot;
    public Action<BuildingType> OnConstruct;
}
