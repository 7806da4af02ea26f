/// <summary>
/// A creature's resistances, or the change a buff makes to them.
/// </summary>
public class CreatureResistances
{
}
