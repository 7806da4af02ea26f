using System;
using UnityEngine;

/// <summary>
/// The dialog of a producer.
/// </summary>
public class FarmUI : BuildingDialogUI
{
    public Func<string> GetDescription;
}
