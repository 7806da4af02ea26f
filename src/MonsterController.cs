using System;
using UnityEngine;

/// <summary>
/// Places the members of a monster group by their battle slot.
/// </summary>
public class MonsterController : MonoBehaviour
{
    protected float m_jumpOffset = 0.1f;

    /// <summary>
    /// A member's place under the group object.
    /// </summary>
    public virtual Vector3 PartyPosition(BattleRow battleRow, BattlePosition battlePos)
    {
        throw new NotImplementedException();
    }
}
