using UnityEngine;

/// <summary>
/// A dialog on the screen.
/// </summary>
public class UIDialog : MonoBehaviour
{
    /// <summary>
    /// Takes the dialog off the screen.
    /// </summary>
    public void Close()
    {
        Destroy(gameObject);
    }
}
