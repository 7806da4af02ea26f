using System;
using UnityEngine;

/// <summary>
/// A dialog with a title, a text and buttons.
/// </summary>
public class AdventureDialogUI : UIDialog
{
    public string Title;
    public string Text;

    /// <summary>
    /// The buttons; a single Ok when null.
    /// </summary>
    public ButtonInfo[] Buttons;

    /// <summary>
    /// Called with the name of the button clicked, after the dialog closes.
    /// </summary>
    public Action<string> OnChoice;

    void OnGUI()
    {
        GUI.Label(new Rect(100, 100, 300, 20), Title);
        GUI.Label(new Rect(100, 120, 300, 100), Text);
        var buttons = Buttons ?? new ButtonInfo[] { GameUI.OkButton };
        for (int i = 0; i < buttons.Length; ++i)
        {
            if (GameUI.Button(100 + i * (GameUI.ButtonWidth + GameUI.ButtonSpacing), 220, buttons[i], true))
            {
                Close();
                if (null != OnChoice)
                {
                    OnChoice(buttons[i].Name);
                }
            }
        }
    }
}
