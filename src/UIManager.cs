using UnityEngine;

/// <summary>
/// Opens dialogs from their prefabs.
/// </summary>
public static class UIManager
{
    /// <summary>
    /// Puts a copy of the dialog prefab on the screen; the adventure waits while it is open.
    /// </summary>
    public static UIDialog ShowDialog(UIDialog dialog)
    {
        if (TurnManager.Instance)
        {
            TurnManager.Instance.Paused = true;
        }
        return Object.Instantiate(dialog) as UIDialog;
    }
}
