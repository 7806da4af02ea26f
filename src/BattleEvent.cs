/// <summary>
/// Something that happens in battle at its time.
/// </summary>
public abstract class BattleEvent
{
    public Creature Executor;

    /// <summary>
    /// Carries the event out.
    /// </summary>
    public abstract void Run(BattleManager manager);
}
