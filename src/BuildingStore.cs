using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;

/// <summary>
/// A building which stores some amount of items for sell
/// </summary>
public class BuildingStore : Building
{
    private StoreBuildingType StoreType
    {
        get
        {
            return Type as StoreBuildingType;
        }
    }

    /// <summary>
    /// Gets or sets the inventory of the store (always available for sell)
    /// </summary>
    public List<Item> Inventory;

    public BuildingStore()
    {
    }

    /// <summary>
    /// Initializes a new instance of the building class.
    /// </summary>
    /// <param name="town"></param>
    /// <param name="type"></param>
    public BuildingStore(Town town, StoreBuildingType type) : base(town, type)
    {
        // Only the constructor and ReadXml set Inventory; without one of them WriteXml would find
        // it null.
        Inventory = new List<Item>();
    }

    #region IXmlSerializable Members

    /// <summary>
    /// Generates an object from its XML representation.
    /// </summary>
    /// <param name="reader">The System.Xml.XmlReader stream from which the object is deserialized.</param>
    public override void ReadXml(XmlReader reader)
    {
        base.ReadXml(reader);

        List<string> items = reader.Read<List<string>>();
        // Items are stored as strings and rebuilt through the item generator.
        Inventory = items.ConvertAll(item => ItemGenerator.DeserializeItem(item));
        reader.ReadEndElement();
    }

    /// <summary>
    /// Converts an object into its XML representation.
    /// </summary>
    /// <param name="writer">The System.Xml.XmlWriter stream to which the object is serialized.</param>
    public override void WriteXml(XmlWriter writer)
    {
        base.WriteXml(writer);

        // This must mirror ReadXml, which reads the same list of strings after the base fields.
        List<string> items = Inventory.ConvertAll(item => ItemGenerator.SerializeItem(item));
        writer.Write<List<string>>(items);
    }

    #endregion
} // BuildingStore
