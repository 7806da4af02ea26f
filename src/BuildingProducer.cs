using UnityEngine;
using System;
using System.Xml.Serialization;
using System.Xml.Schema;

/// <summary>
/// A producer building outputs some amount of resources per-turn
/// </summary>
public class BuildingProducer : Building
{
    public BuildingProducer()
    {
    }

    /// <summary>
    /// Initializes a new instance of the BuildingProducer class.
    /// </summary>
    /// <param name="town"></param>
    /// <param name="type"></param>
    public BuildingProducer(Town town, ProductionBuildingType type) : base(town, type)
    {
    }

    /// <summary>
    /// Per-turn update
    /// </summary>
    public override void UpdateTurn()
    {
        // Production is added every turn and the base upkeep is not called, so producers pay no
        // Maintainance.
        ProductionBuildingType producer = Type as ProductionBuildingType;
        // Levels past the end of the table reuse its last entry.
        int levelIndex = Mathf.Min(Level, producer.Production.Length - 1);
        Game.World.Resources += producer.Production[levelIndex];
    }

    /// <summary>
    /// When the building is clicked
    /// </summary>
    /// <param name="ui">The UI</param>
    /// <returns>True to open the building UI, false to do nothing</returns>
    public override bool OnSelected(TownUI ui)
    {
        // Load the farm dialog
        FarmUI dlgObj = GameObject.Instantiate(Type.Dialog) as FarmUI;

        // Disable the parent town UI
        ui.enabled = false;

        // When were closed, remove ourself and re-enable the town ui
        dlgObj.OnGuiCallback = () =>
        {
            if (DefaultBuildingUI(ui))
            {
                GameObject.Destroy(dlgObj.gameObject);
                ui.enabled = true;
                return true;
            }

            return false;
        };

        // Forward the description
        ProductionBuildingType producer = Type as ProductionBuildingType;
        dlgObj.GetDescription = () =>
        {
            // The level is read each time, so the text stays right after an upgrade.
            int levelIndex = Mathf.Min(Level, producer.Production.Length - 1);
            TownResources resources = producer.Production[levelIndex];
            return "This buildng produces " + GameUIEx.GetTreasureDescription(resources);
        };

        dlgObj.Building = this;
        return true;
    }
}
