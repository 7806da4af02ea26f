using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

/// <summary>
/// A hero of the player's.
/// </summary>
public class Character : Creature, IXmlSerializable
{
    public CharacterInfo Info = new CharacterInfo();
    public StatusEffects StatusEffects;
    public List<object> Effects = new List<object>();
    public int XP;

    /// <summary>
    /// The XP at which the next level is reached.
    /// </summary>
    public int NextLevelXP
    {
        get { throw new NotImplementedException(); }
    }

    /// <summary>
    /// Raises the level by one.
    /// </summary>
    public void LevelUp()
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// A new character of one of the classes at that level.
    /// </summary>
    public static Character CreateRandomPlayer(int level, List<CharacterClass> classes)
    {
        throw new NotImplementedException();
    }

    public XmlSchema GetSchema()
    {
        return null;
    }

    public void ReadXml(XmlReader reader)
    {
        throw new NotImplementedException();
    }

    public void WriteXml(XmlWriter writer)
    {
        throw new NotImplementedException();
    }
}
