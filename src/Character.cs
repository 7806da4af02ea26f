using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// A hero of the player's.
/// </summary>
public class Character : Creature, IXmlSerializable
{
    private static readonly string[] s_names = { "Aldric", "Brenna", "Cedric", "Dara", "Edwin", "Freya", "Gareth", "Hilda" };

    public CharacterInfo Info = new CharacterInfo();
    public StatusEffects StatusEffects;
    public List<object> Effects = new List<object>();
    public int XP;

    /// <summary>
    /// The XP at which the next level is reached: 100 per level.
    /// </summary>
    public int NextLevelXP
    {
        get { return 100 * Level; }
    }

    /// <summary>
    /// Raises the level by one and heals.
    /// </summary>
    public void LevelUp()
    {
        ++Level;
        UpdateStats();
        Heal();
    }

    /// <summary>
    /// A new character of one of the classes at that level, with a random name.
    /// </summary>
    public static Character CreateRandomPlayer(int level, List<CharacterClass> classes)
    {
        Character c = new Character();
        c.Name = s_names.FromArray();
        c.Initialize(classes.FromArray(), level);
        return c;
    }

    public XmlSchema GetSchema()
    {
        return null;
    }

    /// <summary>
    /// Reads the name, class asset name, level and XP written by WriteXml.
    /// </summary>
    public void ReadXml(XmlReader reader)
    {
        Name = reader.GetAttribute("Name");
        XP = int.Parse(reader.GetAttribute("XP"));
        Initialize(Resources.Load<CharacterClass>("Classes/" + reader.GetAttribute("Class")), int.Parse(reader.GetAttribute("Level")));
        reader.Skip();
    }

    /// <summary>
    /// Writes the name, class asset name, level and XP.
    /// </summary>
    public void WriteXml(XmlWriter writer)
    {
        writer.WriteAttributeString("Name", Name);
        writer.WriteAttributeString("Class", Class.name);
        writer.WriteAttributeString("Level", Level.ToString());
        writer.WriteAttributeString("XP", XP.ToString());
    }
}
