// Stand-in for the Unity engine: maths types (Vector2, Vector3, Quaternion, Mathf, Color, Rect).
using System;
using System.Globalization;

namespace UnityEngine;

/// <summary>A 2D vector.</summary>
public struct Vector2
{
    public float x, y;

    public Vector2(float x, float y)
    {
        this.x = x;
        this.y = y;
    }

    public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y);
}

/// <summary>A 3D vector; Equals compares exactly.</summary>
public struct Vector3 : IEquatable<Vector3>
{
    public float x, y, z;

    public Vector3(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static Vector3 zero => new Vector3(0, 0, 0);

    public static Vector3 one => new Vector3(1, 1, 1);

    public static Vector3 forward => new Vector3(0, 0, 1);

    public float magnitude => (float)Math.Sqrt((double)x * x + (double)y * y + (double)z * z);

    /// <summary>This vector with length 1 (zero if it is too short).</summary>
    public Vector3 normalized
    {
        get
        {
            float m = magnitude;
            return m > 1e-5f ? this / m : zero;
        }
    }

    /// <summary>Linear interpolation, t clamped to 0..1.</summary>
    public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
    {
        t = Mathf.Clamp01(t);
        return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
    }

    public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

    public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);

    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

    public static Vector3 operator *(float d, Vector3 a) => a * d;

    public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

    /// <summary>
    /// Compares each component exactly, as Unity's Equals does; this stub declares no == operator,
    /// while Unity's Vector3 == counts vectors closer than about 1e-5 as equal.
    /// </summary>
    public bool Equals(Vector3 other) => x.Equals(other.x) && y.Equals(other.y) && z.Equals(other.z);

    public override bool Equals(object other) => other is Vector3 v && Equals(v);

    public override int GetHashCode() => HashCode.Combine(x, y, z);

    public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
}

/// <summary>A rotation, computed in double precision; rotated vectors are rounded to 1e-6 so right angles give exact axes.</summary>
public struct Quaternion
{
    public float x, y, z, w;

    public Quaternion(float x, float y, float z, float w)
    {
        this.x = x;
        this.y = y;
        this.z = z;
        this.w = w;
    }

    public static Quaternion identity => new Quaternion(0, 0, 0, 1);

    /// <summary>Keeps full precision, but snaps values within 1e-7 of a 1e-6 step (e.g. 0.99999999 → 1).</summary>
    private static float Tidy(double v)
    {
        double r = Math.Round(v, 6);
        return Math.Abs(r - v) < 1e-7 ? (float)r : (float)v;
    }

    /// <summary>Rotation by z degrees about z, then x about x, then y about y (Unity's order).</summary>
    public static Quaternion Euler(float x, float y, float z)
    {
        double hx = x * Math.PI / 360.0, hy = y * Math.PI / 360.0, hz = z * Math.PI / 360.0;
        double sx = Math.Sin(hx), cx = Math.Cos(hx);
        double sy = Math.Sin(hy), cy = Math.Cos(hy);
        double sz = Math.Sin(hz), cz = Math.Cos(hz);
        // a = qy * qx; the result is a * qz with qz = (0, 0, sz, cz)
        double ax = cy * sx, ay = sy * cx, az = -sy * sx, aw = cy * cx;
        return new Quaternion(Tidy(aw * 0 + ax * cz + ay * sz - az * 0), Tidy(aw * 0 - ax * sz + ay * cz + az * 0),
            Tidy(aw * sz + ax * 0 - ay * 0 + az * cz), Tidy(aw * cz - ax * 0 - ay * 0 - az * sz));
    }

    /// <summary>
    /// Internal here, while Unity's Quaternion.Inverse is public, so code outside this assembly
    /// cannot call it.
    /// </summary>
    internal static Quaternion Inverse(Quaternion q)
    {
        double n = (double)q.x * q.x + (double)q.y * q.y + (double)q.z * q.z + (double)q.w * q.w;
        return n < 1e-12 ? identity : new Quaternion((float)(-q.x / n), (float)(-q.y / n), (float)(-q.z / n), (float)(q.w / n));
    }

    /// <summary>Spherical interpolation along the shorter arc, t clamped to 0..1.</summary>
    public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
    {
        double tt = Mathf.Clamp01(t);
        double bx = b.x, by = b.y, bz = b.z, bw = b.w;
        double dot = (double)a.x * bx + (double)a.y * by + (double)a.z * bz + (double)a.w * bw;
        double sign = dot < 0 ? -1 : 1; // along the shorter arc
        dot *= sign;
        bx *= sign;
        by *= sign;
        bz *= sign;
        bw *= sign;
        double wa = 1 - tt, wb = tt;
        if (!(dot > 0.9999))
        {
            double theta = Math.Acos(Math.Min(1.0, dot));
            double s = Math.Sin(theta);
            wa = Math.Sin((1 - tt) * theta) / s;
            wb = Math.Sin(tt * theta) / s;
        }
        double rx = wa * a.x + wb * bx, ry = wa * a.y + wb * by, rz = wa * a.z + wb * bz, rw = wa * a.w + wb * bw;
        double n = Math.Sqrt(rx * rx + ry * ry + rz * rz + rw * rw);
        return n < 1e-12 ? identity : new Quaternion(Tidy(rx / n), Tidy(ry / n), Tidy(rz / n), Tidy(rw / n));
    }

    /// <summary>Composition: rotate by rhs, then by lhs.</summary>
    public static Quaternion operator *(Quaternion lhs, Quaternion rhs)
    {
        double ax = lhs.x, ay = lhs.y, az = lhs.z, aw = lhs.w;
        double bx = rhs.x, by = rhs.y, bz = rhs.z, bw = rhs.w;
        // Each component passes through Tidy, so a product like 0.99999999 comes out as exactly 1;
        // Unity's multiplication does no such snapping.
        return new Quaternion(
            Tidy(aw * bx + ax * bw + ay * bz - az * by),
            Tidy(aw * by - ax * bz + ay * bw + az * bx),
            Tidy(aw * bz + ax * by - ay * bx + az * bw),
            Tidy(aw * bw - ax * bx - ay * by - az * bz));
    }

    /// <summary>Rotates the vector; each result component is rounded to 6 decimals.</summary>
    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        double qx = q.x, qy = q.y, qz = q.z, qw = q.w;
        double x2 = qx * 2, y2 = qy * 2, z2 = qz * 2;
        double xx = qx * x2, yy = qy * y2, zz = qz * z2;
        double xy = qx * y2, xz = qx * z2, yz = qy * z2;
        double wx = qw * x2, wy = qw * y2, wz = qw * z2;
        double vx = v.x, vy = v.y, vz = v.z;
        // Each component is rounded to 6 decimals, e.g. Euler(0, 90, 0) turns (1, 0, 0) into
        // exactly (0, 0, -1); Unity returns the unrounded float result.
        return new Vector3(
            (float)Math.Round((1 - (yy + zz)) * vx + (xy - wz) * vy + (xz + wy) * vz, 6),
            (float)Math.Round((xy + wz) * vx + (1 - (xx + zz)) * vy + (yz - wx) * vz, 6),
            (float)Math.Round((xz - wy) * vx + (yz + wx) * vy + (1 - (xx + yy)) * vz, 6));
    }

    public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);
}

/// <summary>Maths helpers (Round and RoundToInt round halves to even, like Unity).</summary>
public static class Mathf
{
    /// <summary>a + (b - a) * t, t clamped to 0..1.</summary>
    public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);

    public static float Clamp01(float value) => value < 0f ? 0f : (value > 1f ? 1f : value);

    /// <summary>
    /// Only an int overload exists here; Unity also offers a float Mathf.Clamp, so float calls will
    /// not compile against this stub.
    /// </summary>
    public static int Clamp(int value, int min, int max) => value < min ? min : (value > max ? max : value);

    public static int Max(int a, int b) => a > b ? a : b;

    public static float Max(float a, float b) => a > b ? a : b;

    public static int Min(int a, int b) => a < b ? a : b;

    public static float Min(float a, float b) => a < b ? a : b;

    public static float Floor(float f) => (float)Math.Floor(f);

    public static float Round(float f) => (float)Math.Round(f);

    public static int RoundToInt(float f) => (int)Math.Round(f);

    public static int CeilToInt(float f) => (int)Math.Ceiling(f);

    public static float Sin(float f) => (float)Math.Sin(f);
}

/// <summary>An RGBA colour (0..1 components).</summary>
public struct Color
{
    public float r, g, b, a;

    public Color(float r, float g, float b, float a = 1f)
    {
        this.r = r;
        this.g = g;
        this.b = b;
        this.a = a;
    }

    public static Color white => new Color(1f, 1f, 1f);
    public static Color red => new Color(1f, 0f, 0f);
    public static Color green => new Color(0f, 1f, 0f);

    public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
}

/// <summary>A rectangle: position and size.</summary>
public struct Rect
{
    public float x, y, width, height;

    public Rect(float x, float y, float width, float height)
    {
        this.x = x;
        this.y = y;
        this.width = width;
        this.height = height;
    }

    public override string ToString() => string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height);
}
