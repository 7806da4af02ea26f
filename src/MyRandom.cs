using System;

/// <summary>
/// The game's random numbers, from one generator whose seed can be set.
/// </summary>
public static class MyRandom
{
    private static Random s_random = new Random();

    /// <summary>
    /// Restarts the generator with a seed, so a run repeats.
    /// </summary>
    public static int Seed
    {
        set { s_random = new Random(value); }
    }

    /// <summary>
    /// A number from min up to, not including, max.
    /// </summary>
    public static int Range(int min, int max)
    {
        return max <= min ? min : s_random.Next(min, max);
    }

    /// <summary>
    /// A number from min to max, both included.
    /// </summary>
    public static float Range(float min, float max)
    {
        return min + (max - min) * Value;
    }

    /// <summary>
    /// A number from 0 to 1, both included.
    /// </summary>
    public static float Value
    {
        get { return (float)(s_random.Next(0, int.MaxValue) / (double)(int.MaxValue - 1)); }
    }
}
