using System;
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
/// A skill's effect in battle; the battle waits while it lives.
/// </summary>
public class BattleAction : MonoBehaviour
{
    public BattleActionTarget ActionTarget;
    public BattleManager Manager;

    public void Initialize(Creature executor, List<Creature> targets)
    {
        throw new NotImplementedException();
    }
}
