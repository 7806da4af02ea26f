/// <summary>
/// Holds the game's layer numbers.
/// </summary>
public class GameManager
{
    /// <summary>
    /// Player and Impassable are layer indices; the masks are bit masks of layers.
    /// </summary>
    public enum Layers
    {
        Item = 9,
        Player = 10,
        Impassable = 11,
        ItemMask = 1 << 9,
        CreatureMask = 1 << 10,
    }
}
