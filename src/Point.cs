/// <summary>
/// A cell of the dungeon grid.
/// </summary>
public struct Point
{
    /// <summary>
    /// Column (world x).
    /// </summary>
    public int X;

    /// <summary>
    /// Row (world z).
    /// </summary>
    public int Y;

    public Point(int x, int y)
    {
        X = x;
        Y = y;
    }

    public static Point operator +(Point a, Point b)
    {
        return new Point(a.X + b.X, a.Y + b.Y);
    }

    public static bool operator ==(Point a, Point b)
    {
        return a.X == b.X && a.Y == b.Y;
    }

    public static bool operator !=(Point a, Point b)
    {
        return !(a == b);
    }

    public override bool Equals(object obj)
    {
        return obj is Point && (Point)obj == this;
    }

    public override int GetHashCode()
    {
        return X * 7919 + Y;
    }

    public override string ToString()
    {
        return string.Format("({0}, {1})", X, Y);
    }
}
