using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

/// <summary>
/// A list of items that can be saved as XML.
/// </summary>
public class ItemList : IXmlSerializable
{
    public List<Item> Items = new List<Item>();

    public XmlSchema GetSchema()
    {
        return null;
    }

    /// <summary>
    /// Reads the items written by WriteXml.
    /// </summary>
    public void ReadXml(XmlReader reader)
    {
        foreach (string item in reader.GetAttribute("Items").Split(';', System.StringSplitOptions.RemoveEmptyEntries))
        {
            Items.Add(ItemGenerator.DeserializeItem(item));
        }

        reader.Skip();
    }

    /// <summary>
    /// Writes the items as ItemGenerator strings, separated by ';'.
    /// </summary>
    public void WriteXml(XmlWriter writer)
    {
        writer.WriteAttributeString("Items", string.Join(";", Items.ConvertAll(ItemGenerator.SerializeItem)));
    }
}
