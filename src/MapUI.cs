using System;
using UnityEngine;

/// <summary>
/// The map of the cells around a party that it has visited.
/// </summary>
public class MapUI : MonoBehaviour
{
    public GridTransform PlayerTransform;
}
