/// <summary>
/// A building that produces resources each turn.
/// </summary>
public class ProductionBuildingType : BuildingType
{
    public TownResources[] Production = new TownResources[0];
}
