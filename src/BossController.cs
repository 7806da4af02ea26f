/*
 * Places the boss at the local origin shifted along Z by the jump offset.
 */
using UnityEngine;

public class BossController : MonsterController 
{
    public override Vector3 PartyPosition(BattleRow battleRow, BattlePosition battlePos)
    {
        Vector3 p = new Vector3(0, 0, 0);
        p.z += m_jumpOffset;
        return p;
    }
}
