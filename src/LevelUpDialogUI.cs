using System;
using UnityEngine;

/// <summary>
/// Shows a character who has reached the next level.
/// </summary>
public class LevelUpDialogUI : UIDialog
{
    public Character Character;
}
