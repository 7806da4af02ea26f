using System;
using UnityEngine;

/// <summary>
/// A party's screen: its members, the log and its commands.
/// </summary>
public class PlayerHud : MonoBehaviour
{
    public Party Party
    {
        get { return GetComponent<PartyComponent>().Party; }
    }

    public void Reset()
    {
        throw new NotImplementedException();
    }
}
