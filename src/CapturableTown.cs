/// <summary>
/// A town the player can take.
/// </summary>
public class CapturableTown : Town
{
}
