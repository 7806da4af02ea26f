/// <summary>
/// A creature's attributes, or the change a buff makes to them.
/// </summary>
public class CreatureAttributes
{
}
