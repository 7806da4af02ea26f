using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;

/// <summary>
/// This building attracts heroes to the town
/// </summary>
public class BuildingTownHall : Building
{
    private RecruitBuildingType RecruitType
    {
        get
        {
            return Type as RecruitBuildingType;
        }
    }

    /// <summary>
    /// Gets or sets the recruits waiting at the town hale
    /// </summary>
    public List<Character> Recruits;

    public BuildingTownHall()
    {
    }

    /// <summary>
    /// Initializes a new instance of the Building class.
    /// </summary>
    /// <param name="type"></param>
    public BuildingTownHall(Town town, BuildingType type) : base(town, type)
    {
        // Recruits are rolled at construction; a building made by the parameterless constructor
        // gets them from ReadXml instead.
        SelectHeroes();
    }

    /// <summary>
    /// Called by the world party when the players alliance has changed
    /// </summary>
    /// <param name="level">The new alliance level</param>
    public override void AllianceChanged(TownAllianceLevel level)
    {
        base.AllianceChanged(level);
        SelectHeroes();
    }

    /// <summary>
    /// Per-turn update
    /// </summary>
    public override void UpdateTurn()
    {
        base.UpdateTurn();

        // Income grows with level; worked example: level 2 with Income 10 gives 30 gold per turn.
        Game.World.Resources.Gold += (1 + Level) * RecruitType.Income;

        // Once per generation, refresh the recruits
        if ((Game.World.Turn % RecruitType.GenerationRate) == 0)
        {
            SelectHeroes();
            MessageLog.AddMessage("New Heroes are ready for recruitment");
        }        
    }

    /// <summary>
    /// Select a new list of heroes available for recruitment
    /// </summary>
    public void SelectHeroes()
    {
        Recruits = new List<Character>();

        // Add extra recruits based on fame
        int baseRecruits = RecruitType.BaseRecruits + Mathf.Max(0, (Game.FameLv + 3) / 4);
        // The total is capped at 5 before the capturable town penalty.
        baseRecruits = Mathf.Min(baseRecruits, 5);

        // Special handling for the capturable town - fewer recruits
        if (m_town is CapturableTown)
        {
            // Capturable towns get two fewer recruits but always at least one.
            baseRecruits = Mathf.Max(1, baseRecruits - 2);
        }


        for (int i = 0; i < baseRecruits; ++i)
        {
            // Some random fame level
            int level = MyRandom.Range(Game.FameLv / 2, Game.FameLv) + 1;

            // If were on the first 'n' characters and an initial class is set
            if (i < RecruitType.BaseRecruits && null != RecruitType.InitialClass) 
            {
                level = 1;
            }

            // If were on the first 'n' characters and were forcing a specific class on those first entries
            List<CharacterClass> classes = new List<CharacterClass>(RecruitType.Classes);
            // Only the first BaseRecruits entries become starting class recruits, fixed at level
            // 1.
            if (null != RecruitType.InitialClass && level == 1 && i < RecruitType.BaseRecruits)
            {
                // Use this class to generate exactly the level 1 character of the type
                classes.Clear();
                classes.Add(RecruitType.InitialClass);
                level = 1;
            }

            // Make the random party member
            Character dude = Character.CreateRandomPlayer(level, classes);
            Recruits.Add(dude);
        }
    }

    #region IXmlSerializable Members

    /// <summary>
    /// Generates an object from its XML representation.
    /// </summary>
    /// <param name="reader">The System.Xml.XmlReader stream from which the object is deserialized.</param>
    public override void ReadXml(XmlReader reader)
    {
        base.ReadXml(reader);
        // Recruits are read after the base fields, in the same order WriteXml writes them.
        Recruits = reader.Read<List<Character>>();
        reader.ReadEndElement();
    }

    /// <summary>
    /// Converts an object into its XML representation.
    /// </summary>
    /// <param name="writer">The System.Xml.XmlWriter stream to which the object is serialized.</param>
    public override void WriteXml(XmlWriter writer)
    {
        base.WriteXml(writer);
        writer.Write<List<Character>>(Recruits);
    }

    #endregion
}
