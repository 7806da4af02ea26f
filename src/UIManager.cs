using System;
using UnityEngine;

/// <summary>
/// Opens dialogs from their prefabs.
/// </summary>
public static class UIManager
{
    public static UIDialog ShowDialog(UIDialog dialog)
    {
        throw new NotImplementedException();
    }
}
