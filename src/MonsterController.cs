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
        // Left, Center and Right sit 0.3 apart across; the front row is 0.3 ahead of the back.
        return new Vector3(((int)battlePos - 2) * 0.3f, 0, battleRow == BattleRow.Front ? 0.15f : -0.15f);
    }
}
