/// <summary>
/// The kinds of damage.
/// </summary>
public enum DamageTypes
{
    Neutral,
}

/// <summary>
/// A weapon of a WeaponClass.
/// </summary>
public class Weapon : Item
{
    public WeaponClass WeaponClass;
}
