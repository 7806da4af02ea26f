using UnityEngine;

/// <summary>
/// A dialog on the screen.
/// </summary>
public class UIDialog : MonoBehaviour
{
    /// <summary>
    /// Takes the dialog off the screen; the adventure goes on when no other dialog is open.
    /// </summary>
    public void Close()
    {
        Destroy(gameObject);
        if (TurnManager.Instance)
        {
            TurnManager.Instance.Paused = FindObjectsOfType(typeof(UIDialog)).Length > 1;
        }
    }
}
