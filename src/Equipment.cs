/// <summary>
/// Where an item is worn.
/// </summary>
public enum EquipmentSlots
{
    MainHand,
}

/// <summary>
/// The items a creature wears.
/// </summary>
public class Equipment
{
    private Item[] m_items = new Item[1];

    public Item GetItem(EquipmentSlots slot)
    {
        return m_items[(int)slot];
    }

    public void SetItem(EquipmentSlots slot, Item item)
    {
        m_items[(int)slot] = item;
    }
}
