using UnityEngine;

/// <summary>
/// A kind of weapon: its attack and chance to miss.
/// </summary>
public class WeaponClass : ScriptableObject
{
    public int Attack;
    public float Miss;
}
