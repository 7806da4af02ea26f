using System;
using UnityEngine;

/// <summary>
/// A dialog on the screen.
/// </summary>
public class UIDialog : MonoBehaviour
{
    public void Close()
    {
        throw new NotImplementedException();
    }
}
