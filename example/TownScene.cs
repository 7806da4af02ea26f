using UnityEngine;

public static partial class Program
{
    /// <summary>
    /// The town scene: the flow controller with the buildings' icons, a world with gold and one town
    /// holding a building of each class, and the town screen with a location per lot.
    /// </summary>
    public static void BuildTown()
    {
        Town town = new Town() { Name = "Town" };
        town.Buildings.AddRange(new Building[]
        {
            new BuildingEmpty(town, BuildingType.FindType("Empty lot")),
            new BuildingGuardTower(town, BuildingType.FindType("Guard Tower")),
            new BuildingProducer(town, (ProductionBuildingType)BuildingType.FindType("Farm")),
            new BuildingStore(town, (StoreBuildingType)BuildingType.FindType("Store")),
            new BuildingTemple(town, (StoreBuildingType)BuildingType.FindType("Temple")),
            new BuildingTownHall(town, BuildingType.FindType("Town Hall")),
        });
        Game.World.Towns.Add(town);
        Game.World.Resources.Gold = 500;

        FlowController flow = new GameObject("FlowController").AddComponent<FlowController>();
        flow.WorldTextures = new AnimatedTextureAtlas()
        {
            Animations = town.Buildings.ConvertAll(b => new TextureAnimationEntry() { Name = b.Type.WorldIconName, Frames = new int[] { 0 } }).ToArray(),
        };

        TownUI ui = new GameObject("Town").AddComponent<TownUI>();
        ui.Town = town;
        ui.LotLocation = new Transform[town.Buildings.Count];
        for (int i = 0; i < ui.LotLocation.Length; ++i)
        {
            ui.LotLocation[i] = new GameObject("Lot " + i).transform;
            ui.LotLocation[i].position = new Vector3(10 * i, 0, 10);
        }
        Game.SetMode(GameMode.Town);
    }
}
