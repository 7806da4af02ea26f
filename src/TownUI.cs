using System;
using UnityEngine;

/// <summary>
/// The town screen: a button for each lot.
/// </summary>
public class TownUI : MonoBehaviour
{
    public Town Town;
    public Transform[] LotLocation;

    public bool UpgradeBuilding(Building building)
    {
        throw new NotImplementedException();
    }

    public void InstantiateBuilding(Building building, Transform location)
    {
        throw new NotImplementedException();
    }
}
