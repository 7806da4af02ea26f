using System;

/// <summary>
/// Something that happens in battle at its time.
/// </summary>
public class BattleEvent
{
    public Creature Executor;

    public virtual void Run(BattleManager manager)
    {
        throw new NotImplementedException();
    }
}
