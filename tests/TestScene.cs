using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on an empty scene with a new game.
/// </summary>
public abstract class TestScene : System.IDisposable
{
    protected TestScene()
    {
        Host.Reset();
        Game.Reset();
        MessageLog.Clear();
        MyRandom.Seed = 1;
    }

    public void Dispose()
    {
        Host.Reset();
    }
}
