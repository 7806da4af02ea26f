using System;
using UnityEngine;

/// <summary>
/// This class represents an empty lot which allows building construction
/// </summary>
public class BuildingEmpty : Building
{
    /// <summary>
    /// Deserialization uses this constructor; the town is set later through SetTown.
    /// </summary>
    public BuildingEmpty()
    {
    }

    /// <summary>
    /// Initializes a new instance of the Building class.
    /// </summary>
    /// <param name="type"></param>
    public BuildingEmpty(Town town, BuildingType type) : base(town, type)
    {
    }

    /// <summary>
    /// When the building is clicked
    /// </summary>
    /// <param name="ui">The UI</param>
    /// <returns>True to open the building UI, false to do nothing</returns>
    public override bool OnSelected(TownUI ui)
    {
        ConstructionUI dlg = UIManager.ShowDialog(Type.Dialog) as ConstructionUI;
        dlg.Building = this;
        // The lot is looked up again when building, because the list may change while the dialog
        // is open.
        dlg.Lot = ui.Town.Buildings.IndexOf(this);
        dlg.OnGuiCallback = () =>
        {
            if (DefaultBuildingUI(ui))
            {
                m_activeDialog = null;
                return true;
            }

            return false;
        };

        dlg.OnConstruct = (bt) =>
        {
            int lot = ui.Town.Buildings.IndexOf(this);
            // The new building takes over this lot; the caller creates its scene object at the
            // same lot location.
            Building b = m_town.ConstructBuilding(bt, lot);
            ui.InstantiateBuilding(b, ui.LotLocation[lot]);
        };

        m_activeDialog = dlg;
        return true;
    }
} // BuildingEmpty
