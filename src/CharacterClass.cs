/// <summary>
/// A class of heroes.
/// </summary>
public class CharacterClass : CreatureClass
{
}
