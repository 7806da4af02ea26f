// Stand-in for the Unity engine: maths types (Vector2, Vector3, Quaternion, Mathf, Color, Rect).
using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// A 2D vector.
    /// </summary>
    public struct Vector2
    {
        /// <summary>X component.</summary>
        public float x;

        /// <summary>Y component.</summary>
        public float y;

        /// <summary>Creates (x, y).</summary>
        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        /// <summary>"(x, y)" with one decimal.</summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y);
        }
    }

    /// <summary>
    /// A 3D vector; == and != compare within 1e-5 like Unity.
    /// </summary>
    public struct Vector3 : IEquatable<Vector3>
    {
        /// <summary>X component.</summary>
        public float x;

        /// <summary>Y component.</summary>
        public float y;

        /// <summary>Z component.</summary>
        public float z;

        /// <summary>Creates (x, y, z).</summary>
        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        /// <summary>(0, 0, 0).</summary>
        public static Vector3 zero
        {
            get
            {
                return new Vector3(0, 0, 0);
            }
        }

        /// <summary>(1, 1, 1).</summary>
        public static Vector3 one
        {
            get
            {
                return new Vector3(1, 1, 1);
            }
        }

        /// <summary>(0, 1, 0).</summary>
        public static Vector3 up
        {
            get
            {
                return new Vector3(0, 1, 0);
            }
        }

        /// <summary>(0, -1, 0).</summary>
        public static Vector3 down
        {
            get
            {
                return new Vector3(0, -1, 0);
            }
        }

        /// <summary>(0, 0, 1).</summary>
        public static Vector3 forward
        {
            get
            {
                return new Vector3(0, 0, 1);
            }
        }

        /// <summary>(0, 0, -1).</summary>
        public static Vector3 back
        {
            get
            {
                return new Vector3(0, 0, -1);
            }
        }

        /// <summary>(1, 0, 0).</summary>
        public static Vector3 right
        {
            get
            {
                return new Vector3(1, 0, 0);
            }
        }

        /// <summary>(-1, 0, 0).</summary>
        public static Vector3 left
        {
            get
            {
                return new Vector3(-1, 0, 0);
            }
        }

        /// <summary>Length.</summary>
        public float magnitude
        {
            get
            {
                return (float)Math.Sqrt((double)x * x + (double)y * y + (double)z * z);
            }
        }

        /// <summary>Squared length.</summary>
        public float sqrMagnitude
        {
            get
            {
                return x * x + y * y + z * z;
            }
        }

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

        /// <summary>Distance between two points.</summary>
        public static float Distance(Vector3 a, Vector3 b)
        {
            return (a - b).magnitude;
        }

        /// <summary>Dot product.</summary>
        public static float Dot(Vector3 a, Vector3 b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z;
        }

        /// <summary>Sum.</summary>
        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        /// <summary>Difference.</summary>
        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        /// <summary>Negation.</summary>
        public static Vector3 operator -(Vector3 a)
        {
            return new Vector3(-a.x, -a.y, -a.z);
        }

        /// <summary>Scaling.</summary>
        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        /// <summary>Scaling.</summary>
        public static Vector3 operator *(float d, Vector3 a)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        /// <summary>Division by a number.</summary>
        public static Vector3 operator /(Vector3 a, float d)
        {
            return new Vector3(a.x / d, a.y / d, a.z / d);
        }

        /// <summary>Equal within 1e-5.</summary>
        public static bool operator ==(Vector3 a, Vector3 b)
        {
            return (a - b).sqrMagnitude < 1e-10f;
        }

        /// <summary>Not equal within 1e-5.</summary>
        public static bool operator !=(Vector3 a, Vector3 b)
        {
            return !(a == b);
        }

        /// <summary>Exact equality.</summary>
        public bool Equals(Vector3 other)
        {
            return x.Equals(other.x) && y.Equals(other.y) && z.Equals(other.z);
        }

        /// <summary>Exact equality.</summary>
        public override bool Equals(object other)
        {
            return other is Vector3 v && Equals(v);
        }

        /// <summary>Hash of the components.</summary>
        public override int GetHashCode()
        {
            return HashCode.Combine(x, y, z);
        }

        /// <summary>"(x, y, z)" with one decimal.</summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
        }
    }

    /// <summary>
    /// A rotation. Computed in double precision; rotated vectors are rounded to 1e-6 so right angles give exact axes.
    /// </summary>
    public struct Quaternion
    {
        /// <summary>X component.</summary>
        public float x;

        /// <summary>Y component.</summary>
        public float y;

        /// <summary>Z component.</summary>
        public float z;

        /// <summary>W component.</summary>
        public float w;

        /// <summary>Creates (x, y, z, w).</summary>
        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        /// <summary>No rotation.</summary>
        public static Quaternion identity
        {
            get
            {
                return new Quaternion(0, 0, 0, 1);
            }
        }

        private static float Round(double v)
        {
            return (float)Math.Round(v, 6);
        }

        private static float Tidy(double v)
        {
            // Keep full precision, but snap values within 1e-7 of a 1e-6 step (e.g. 0.99999999 → 1).
            double r = Math.Round(v, 6);
            return Math.Abs(r - v) < 1e-7 ? (float)r : (float)v;
        }

        /// <summary>Rotation by z degrees about z, then x about x, then y about y (Unity's order).</summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            double hx = x * Math.PI / 360.0;
            double hy = y * Math.PI / 360.0;
            double hz = z * Math.PI / 360.0;
            double sx = Math.Sin(hx), cx = Math.Cos(hx);
            double sy = Math.Sin(hy), cy = Math.Cos(hy);
            double sz = Math.Sin(hz), cz = Math.Cos(hz);
            // qy * qx
            double ax = cy * sx;
            double ay = sy * cx;
            double az = -sy * sx;
            double aw = cy * cx;
            // (qy * qx) * qz
            double rx = aw * 0 + ax * cz + ay * sz - az * 0;
            double ry = aw * 0 - ax * sz + ay * cz + az * 0;
            double rz = aw * sz + ax * 0 - ay * 0 + az * cz;
            double rw = aw * cz - ax * 0 - ay * 0 - az * sz;
            return new Quaternion(Tidy(rx), Tidy(ry), Tidy(rz), Tidy(rw));
        }

        /// <summary>Euler(v.x, v.y, v.z).</summary>
        public static Quaternion Euler(Vector3 euler)
        {
            return Euler(euler.x, euler.y, euler.z);
        }

        /// <summary>The inverse rotation.</summary>
        public static Quaternion Inverse(Quaternion q)
        {
            double n = (double)q.x * q.x + (double)q.y * q.y + (double)q.z * q.z + (double)q.w * q.w;
            if (n < 1e-12)
            {
                return identity;
            }
            return new Quaternion((float)(-q.x / n), (float)(-q.y / n), (float)(-q.z / n), (float)(q.w / n));
        }

        /// <summary>Spherical interpolation along the shorter arc, t clamped to 0..1.</summary>
        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            double tt = Mathf.Clamp01(t);
            double bx = b.x, by = b.y, bz = b.z, bw = b.w;
            double dot = (double)a.x * bx + (double)a.y * by + (double)a.z * bz + (double)a.w * bw;
            if (dot < 0)
            {
                dot = -dot;
                bx = -bx;
                by = -by;
                bz = -bz;
                bw = -bw;
            }
            double wa, wb;
            if (dot > 0.9999)
            {
                wa = 1 - tt;
                wb = tt;
            }
            else
            {
                double theta = Math.Acos(Math.Min(1.0, dot));
                double s = Math.Sin(theta);
                wa = Math.Sin((1 - tt) * theta) / s;
                wb = Math.Sin(tt * theta) / s;
            }
            double rx = wa * a.x + wb * bx;
            double ry = wa * a.y + wb * by;
            double rz = wa * a.z + wb * bz;
            double rw = wa * a.w + wb * bw;
            double n = Math.Sqrt(rx * rx + ry * ry + rz * rz + rw * rw);
            if (n < 1e-12)
            {
                return identity;
            }
            return new Quaternion(Tidy(rx / n), Tidy(ry / n), Tidy(rz / n), Tidy(rw / n));
        }

        /// <summary>Angle in degrees between two rotations.</summary>
        public static float Angle(Quaternion a, Quaternion b)
        {
            double dot = (double)a.x * b.x + (double)a.y * b.y + (double)a.z * b.z + (double)a.w * b.w;
            dot = Math.Min(1.0, Math.Abs(dot));
            return Round(2.0 * Math.Acos(dot) * 180.0 / Math.PI);
        }

        /// <summary>Composition: rotate by rhs, then by lhs.</summary>
        public static Quaternion operator *(Quaternion lhs, Quaternion rhs)
        {
            double ax = lhs.x, ay = lhs.y, az = lhs.z, aw = lhs.w;
            double bx = rhs.x, by = rhs.y, bz = rhs.z, bw = rhs.w;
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
            double rx = (1 - (yy + zz)) * vx + (xy - wz) * vy + (xz + wy) * vz;
            double ry = (xy + wz) * vx + (1 - (xx + zz)) * vy + (yz - wx) * vz;
            double rz = (xz - wy) * vx + (yz + wx) * vy + (1 - (xx + yy)) * vz;
            return new Vector3(Round(rx), Round(ry), Round(rz));
        }

        /// <summary>"(x, y, z, w)" with one decimal.</summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);
        }
    }

    /// <summary>
    /// Maths helpers.
    /// </summary>
    public static class Mathf
    {
        /// <summary>π.</summary>
        public const float PI = (float)Math.PI;

        /// <summary>a + (b - a) * t, t clamped to 0..1.</summary>
        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * Clamp01(t);
        }

        /// <summary>Clamps to 0..1.</summary>
        public static float Clamp01(float value)
        {
            return value < 0f ? 0f : (value > 1f ? 1f : value);
        }

        /// <summary>Clamps to min..max.</summary>
        public static int Clamp(int value, int min, int max)
        {
            return value < min ? min : (value > max ? max : value);
        }

        /// <summary>Clamps to min..max.</summary>
        public static float Clamp(float value, float min, float max)
        {
            return value < min ? min : (value > max ? max : value);
        }

        /// <summary>The larger.</summary>
        public static int Max(int a, int b)
        {
            return a > b ? a : b;
        }

        /// <summary>The larger.</summary>
        public static float Max(float a, float b)
        {
            return a > b ? a : b;
        }

        /// <summary>The smaller.</summary>
        public static int Min(int a, int b)
        {
            return a < b ? a : b;
        }

        /// <summary>The smaller.</summary>
        public static float Min(float a, float b)
        {
            return a < b ? a : b;
        }

        /// <summary>Absolute value.</summary>
        public static int Abs(int value)
        {
            return Math.Abs(value);
        }

        /// <summary>Absolute value.</summary>
        public static float Abs(float value)
        {
            return Math.Abs(value);
        }

        /// <summary>Largest integer not above f.</summary>
        public static float Floor(float f)
        {
            return (float)Math.Floor(f);
        }

        /// <summary>Largest integer not above f.</summary>
        public static int FloorToInt(float f)
        {
            return (int)Math.Floor(f);
        }

        /// <summary>Nearest integer (halves to even, like Unity).</summary>
        public static float Round(float f)
        {
            return (float)Math.Round(f);
        }

        /// <summary>Nearest integer (halves to even, like Unity).</summary>
        public static int RoundToInt(float f)
        {
            return (int)Math.Round(f);
        }

        /// <summary>Smallest integer not below f.</summary>
        public static int CeilToInt(float f)
        {
            return (int)Math.Ceiling(f);
        }

        /// <summary>Sine (radians).</summary>
        public static float Sin(float f)
        {
            return (float)Math.Sin(f);
        }

        /// <summary>Cosine (radians).</summary>
        public static float Cos(float f)
        {
            return (float)Math.Cos(f);
        }

        /// <summary>Square root.</summary>
        public static float Sqrt(float f)
        {
            return (float)Math.Sqrt(f);
        }

        /// <summary>True when a and b differ by a tiny amount.</summary>
        public static bool Approximately(float a, float b)
        {
            return Math.Abs(b - a) < Math.Max(1e-6f * Math.Max(Math.Abs(a), Math.Abs(b)), float.Epsilon * 8);
        }
    }

    /// <summary>
    /// An RGBA colour (0..1 components).
    /// </summary>
    public struct Color : IEquatable<Color>
    {
        /// <summary>Red.</summary>
        public float r;

        /// <summary>Green.</summary>
        public float g;

        /// <summary>Blue.</summary>
        public float b;

        /// <summary>Alpha.</summary>
        public float a;

        /// <summary>Opaque colour.</summary>
        public Color(float r, float g, float b)
            : this(r, g, b, 1f)
        {
        }

        /// <summary>Colour with alpha.</summary>
        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        /// <summary>(1, 1, 1, 1).</summary>
        public static Color white => new Color(1f, 1f, 1f, 1f);

        /// <summary>(0, 0, 0, 1).</summary>
        public static Color black => new Color(0f, 0f, 0f, 1f);

        /// <summary>(1, 0, 0, 1).</summary>
        public static Color red => new Color(1f, 0f, 0f, 1f);

        /// <summary>(0, 1, 0, 1).</summary>
        public static Color green => new Color(0f, 1f, 0f, 1f);

        /// <summary>(0, 0, 1, 1).</summary>
        public static Color blue => new Color(0f, 0f, 1f, 1f);

        /// <summary>(1, 0.92, 0.016, 1).</summary>
        public static Color yellow => new Color(1f, 0.92f, 0.016f, 1f);

        /// <summary>(0.5, 0.5, 0.5, 1).</summary>
        public static Color gray => new Color(0.5f, 0.5f, 0.5f, 1f);

        /// <summary>(0, 0, 0, 0).</summary>
        public static Color clear => new Color(0f, 0f, 0f, 0f);

        /// <summary>Exact equality.</summary>
        public static bool operator ==(Color x, Color y)
        {
            return x.Equals(y);
        }

        /// <summary>Exact inequality.</summary>
        public static bool operator !=(Color x, Color y)
        {
            return !x.Equals(y);
        }

        /// <summary>Exact equality.</summary>
        public bool Equals(Color other)
        {
            return r.Equals(other.r) && g.Equals(other.g) && b.Equals(other.b) && a.Equals(other.a);
        }

        /// <summary>Exact equality.</summary>
        public override bool Equals(object other)
        {
            return other is Color c && Equals(c);
        }

        /// <summary>Hash of the components.</summary>
        public override int GetHashCode()
        {
            return HashCode.Combine(r, g, b, a);
        }

        /// <summary>"RGBA(r, g, b, a)" with three decimals.</summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
        }
    }

    /// <summary>
    /// A rectangle: position and size.
    /// </summary>
    public struct Rect
    {
        /// <summary>Left.</summary>
        public float x;

        /// <summary>Top.</summary>
        public float y;

        /// <summary>Width.</summary>
        public float width;

        /// <summary>Height.</summary>
        public float height;

        /// <summary>Creates (x, y, width, height).</summary>
        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        /// <summary>Left edge.</summary>
        public float xMin => x;

        /// <summary>Top edge.</summary>
        public float yMin => y;

        /// <summary>Right edge.</summary>
        public float xMax => x + width;

        /// <summary>Bottom edge.</summary>
        public float yMax => y + height;

        /// <summary>"(x:.., y:.., width:.., height:..)" with two decimals.</summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height);
        }
    }
}
