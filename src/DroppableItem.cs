/// <summary>
/// An item a monster may drop, with its chance.
/// </summary>
public class DroppableItem
{
    public Item Item;
    public float DropRate;
}
