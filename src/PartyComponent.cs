using UnityEngine;

/// <summary>
/// Holds the party of a group's object.
/// </summary>
public class PartyComponent : MonoBehaviour
{
    public Party Party = new Party();
}
