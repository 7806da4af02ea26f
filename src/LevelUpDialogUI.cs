using UnityEngine;

/// <summary>
/// Shows a character who has reached the next level; Ok levels it up.
/// </summary>
public class LevelUpDialogUI : UIDialog
{
    public Character Character;

    void OnGUI()
    {
        GUI.Label(new Rect(0, 0, 320, 24), "Level up! " + GameUI.FormatCreatureName(Character) + " reaches level " + (Character.Level + 1));
        if (GameUI.Button(0, 30, GameUI.OkButton, true))
        {
            Character.LevelUp();
            Close();
        }
    }
}
