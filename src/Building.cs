using UnityEngine;
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;

/// <summary>
/// This class inherits and supplies information for individual buildings
/// </summary>
public class Building : IXmlSerializable
{
    /// <summary>
    /// Gets or sets the type of the building
    /// </summary>
    public BuildingType Type;

    /// <summary>
    /// Gets or sets the level of the building
    /// </summary>
    public int Level;    

    /// <summary>
    /// Gets or sets the day of construction 
    /// </summary>
    public int ConstructionDay;

    /// <summary>
    /// Gets or sets the town of this building
    /// </summary>
    protected Town m_town;

    /// <summary>
    /// Gets or sets the UI info for the upgrade button
    /// </summary>
    private ButtonInfo m_upgradeBtn = null;

    /// <summary>
    /// Cache the current active dialog
    /// </summary>
    protected BuildingDialogUI m_activeDialog;

    /// <summary>
    /// Initializes a new instance of the Building class.
    /// </summary>
    public Building()
    {
        Init();
    }

    /// <summary>
    /// Initializes a new instance of the Building class.
    /// </summary>
    /// <param name="type"></param>
    public Building(Town town, BuildingType type)
    {
        m_town = town;
        // The day comes from the world turn at construction; the parameterless constructor leaves
        // it at 0 until ReadXml.
        ConstructionDay = Game.World.Turn;
        Type = type;    
        Init();
    }

    /// <summary>
    /// Set the town, useful for deserialization
    /// </summary>
    /// <param name="t"></param>
    public void SetTown(Town t)
    {
        m_town = t;
    }

    /// <summary>
    /// Return the town
    /// </summary>
    /// <returns></returns>
    public Town GetTown()
    {
        return m_town;
    }

    /// <summary>
    /// Gets the button info
    /// </summary>
    private ButtonInfo UpgradeButton
    {
        get
        {
            // The button is built lazily on first use, because Type is only known after
            // construction or deserialization.
            if (null == m_upgradeBtn)
            {
                AnimatedTextureAtlas worldGUI = FlowController.Instance.WorldTextures;
                TextureAnimationEntry building = worldGUI.FindAnimation(Type.WorldIconName);
                m_upgradeBtn = GameUI.CreateButtonInfo("Upgrade", "Upgrade Building", worldGUI, building.Frames[0]);
                m_upgradeBtn.Options = GameUI.ButtonOptions.ForceBackground;
            }

            return m_upgradeBtn;
        }
    }

    /// <summary>
    /// Shared constructor
    /// </summary>
    private void Init()
    {
    }

    /// <summary>
    /// Per-turn update
    /// </summary>
    public virtual void UpdateTurn()
    {
        // Pay support, etc
        Game.World.Resources -= Type.Maintainance;
    }

    /// <summary>
    /// When the world is moved one turn
    /// </summary>
    /// <param name="p">The active world party</param>
    public virtual void NextWorldTurn(WorldParty p)
    {
    }

    /// <summary>
    /// Called by the world party when the players alliance has changed
    /// </summary>
    /// <param name="level">The new alliance level</param>
    public virtual void AllianceChanged(TownAllianceLevel level)
    {
    }

    /// <summary>
    /// Gets whether or not the building can be upgraded
    /// </summary>
    /// <returns>Whether or not the building can be upgraded</returns>
    public bool CanUpgrade()
    {
        // Costs is indexed by level, so Costs[Level + 1] is the price of the next level; worked
        // example: with four costs, level 3 is the last.
        int upgrade = Level + 1;
        return (upgrade < Type.Costs.Length) && Game.World.Resources >= Type.Costs[upgrade];
    }

    /// <summary>
    /// Gets whether or not the building has more upgrades
    /// </summary>
    /// <returns>Whether or not the building has upgrades</returns>
    public bool HasUpgrade()
    {
        int upgrade = Level + 1;
        return (upgrade < Type.Costs.Length);
    }

    /// <summary>
    /// When the building is clicked
    /// </summary>
    /// <param name="ui">The UI</param>
    /// <returns>True to open the building UI, false to do nothing</returns>
    public virtual bool OnSelected(TownUI ui)
    {
        // If the building has a custom dialog box
        if (null != Type.Dialog)
        {
            BuildingDialogUI dlg = UIManager.ShowDialog(Type.Dialog) as BuildingDialogUI;
            dlg.Building = this;
            // The callback returns true when the default UI is closed, which clears the cached
            // dialog.
            dlg.OnGuiCallback = () =>
            {
                if (DefaultBuildingUI(ui))
                {
                    m_activeDialog = null;
                    return true;
                }

                return false;
            };

            m_activeDialog = dlg;
            return true;
        }

        return DefaultBuildingUI(ui);
    }

    /// <summary>
    /// Generic UI for buildings
    /// </summary>
    /// <param name="ui">The town</param>
    /// <returns>True to continue, false to close</returns>
    protected bool DefaultBuildingUI(TownUI ui)
    {
        if (HasUpgrade())
        {
            UpgradeButton.ToolInfo = UpgradeButton.Name + "\n" + GameUIEx.GetTreasureDescription(Type.Costs[Level + 1], null, 0).TrimEnd();
            
            // The positions assume a 320 by 240 GUI layout and place the upgrade button one row
            // above OK.
            bool btn = GameUI.Button(320.0f - GameUI.ButtonWidth - GameUI.ButtonSpacing, 240.0f - (GameUI.ButtonHeight * 2.0f) - (GameUI.ButtonSpacing * 2.0f), UpgradeButton, CanUpgrade());
            if (btn)
            {
                // BuildingUpgraded is only notified if the town actually carried out the upgrade.
                if (ui.UpgradeBuilding(this))
                {
                    if (null != m_activeDialog)
                    {
                        m_activeDialog.BuildingUpgraded();
                    }
                }
            }
        }

        return GameUI.Button(320.0f - GameUI.ButtonWidth - GameUI.ButtonSpacing, 240.0f - GameUI.ButtonHeight - GameUI.ButtonSpacing, GameUI.OkButton, GameUI.ButtonOptions.ForceBackground);
    }

    #region IXmlSerializable Members

    public XmlSchema GetSchema()
    {
        return null;
    }

    /// <summary>
    /// Generates an object from its XML representation.
    /// </summary>
    /// <param name="reader">The System.Xml.XmlReader stream from which the object is deserialized.</param>
    public virtual void ReadXml(XmlReader reader)
    {
        reader.MoveToContent();
        bool isEmpty = reader.IsEmptyElement;
        // The order of reading must match WriteXml: type name, then level, then construction day.
        reader.ReadStartElement();

        if (!isEmpty)
        {
            string type = reader.Read<string>();

            Type = BuildingType.FindType(type);
            // An unknown type is logged but reading goes on, leaving Type null for later use.
            if (null == Type)
            {
                Debug.LogError("Unknown building type " + type);
            }

            Level = reader.Read<int>();
            ConstructionDay = reader.Read<int>();
            // A subclass reads its own fields after these, and then the end tag itself.
            if (XmlNodeType.EndElement == reader.MoveToContent())
            {
                reader.ReadEndElement();
            }
        }
    }

    /// <summary>
    /// Converts an object into its XML representation.
    /// </summary>
    /// <param name="writer">The System.Xml.XmlWriter stream to which the object is serialized.</param>
    public virtual void WriteXml(XmlWriter writer)
    {
        writer.Write<string>(Type.Name);
        writer.Write<int>(Level);
        writer.Write<int>(ConstructionDay);
    }

    #endregion
}
