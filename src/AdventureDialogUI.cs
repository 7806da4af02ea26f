using System;
using UnityEngine;

/// <summary>
/// A dialog with a title, a text and buttons.
/// </summary>
public class AdventureDialogUI : UIDialog
{
    public string Title;
    public string Text;
    public ButtonInfo[] Buttons;
    public Action<string> OnChoice;
}
