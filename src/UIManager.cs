using UnityEngine;

/// <summary>
/// Opens dialogs from their prefabs.
/// </summary>
public static class UIManager
{
    /// <summary>
    /// Puts a copy of the dialog prefab on the screen.
    /// </summary>
    public static UIDialog ShowDialog(UIDialog dialog)
    {
        return Object.Instantiate(dialog) as UIDialog;
    }
}
