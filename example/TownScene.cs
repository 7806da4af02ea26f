public static partial class Program
{
    /// <summary>Builds the town scene.</summary>
    public static void BuildTown()
    {
        throw new System.NotImplementedException();
    }
}
