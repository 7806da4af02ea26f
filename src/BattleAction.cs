using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Where a battle effect is shown.
/// </summary>
public enum BattleActionTarget
{
    Screen,
    TargetGround,
    TargetGroundOnly,
    Target,
}

/// <summary>
/// A skill's effect in battle, blank here; the battle waits while it lives, half a second.
/// </summary>
public class BattleAction : MonoBehaviour
{
    public BattleActionTarget ActionTarget;
    public BattleManager Manager;
    public float Duration = 0.5f;

    public void Initialize(Creature executor, List<Creature> targets)
    {
    }

    void Update()
    {
        Duration -= Time.deltaTime;
        if (Duration <= 0)
        {
            Destroy(gameObject);
        }
    }
}
