/// <summary>
/// A building that sells items.
/// </summary>
public class StoreBuildingType : BuildingType
{
}
