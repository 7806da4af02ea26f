using System.IO;
using System.Xml;
using UnityEngine;
using Xunit;

public class ItemTests : TestScene
{
    [Fact]
    public void RandomItemsAreCopiesWithinTheLevelRangeAndRoundTrip()
    {
        Item sword = ItemGenerator.GenerateRandomItem(1, 2);
        Assert.Equal("Short Sword", sword.Name);
        Assert.NotSame(Resources.Load<Item>("Items/Short Sword"), sword);
        Assert.Equal("Long Sword", ItemGenerator.GenerateRandomItem(4, 9, 2.0f).Name);
        Item potion = ItemGenerator.GenerateRandomItem(0, 0);
        Assert.Equal("Mana Potion", ItemGenerator.DeserializeItem(ItemGenerator.SerializeItem(potion)).Name);

        var list = new ItemList();
        list.Items.Add(sword);
        list.Items.Add(potion);
        var text = new StringWriter();
        using (XmlWriter writer = XmlWriter.Create(text))
        {
            writer.Write(list);
        }

        ItemList copy = XmlReader.Create(new StringReader(text.ToString())).Read<ItemList>();
        Assert.Equal(new[] { "Short Sword", "Mana Potion" }, copy.Items.ConvertAll(i => i.Name));
        Assert.IsType<UsableItem>(copy.Items[1]);
    }
}
