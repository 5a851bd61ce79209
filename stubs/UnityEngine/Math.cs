// Stand-in for Unity's value types, Random, Time and Debug, written for this project.
using System;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y) : this(x, y, 0f) { }
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 down => new Vector3(0, -1, 0);

        public float this[int i]
        {
            get { return i == 0 ? x : i == 1 ? y : z; }
            set { if (i == 0) x = value; else if (i == 1) y = value; else z = value; }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        /// <summary>
        /// Compares exactly, whereas Unity's Vector3 == treats vectors that differ by a tiny amount
        /// as equal.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
        public override bool Equals(object o) => o is Vector3 v && v == this;
        public override int GetHashCode() => (x, y, z).GetHashCode();
        public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        /// <summary>Euler angles in degrees, applied z, then x, then y, as Unity does.</summary>
        public Vector3 eulerAngles
        {
            // Set only; Unity's eulerAngles can also be read back.
            set { this = AngleAxis(value.y, new Vector3(0, 1, 0)) * AngleAxis(value.x, new Vector3(1, 0, 0)) * AngleAxis(value.z, Vector3.forward); }
        }

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            float len = (float)Math.Sqrt(axis.x * axis.x + axis.y * axis.y + axis.z * axis.z);
            double half = angle * Math.PI / 360.0;
            float s = (float)Math.Sin(half) / len;
            return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(half));
        }

        public static Quaternion FromToRotation(Vector3 from, Vector3 to)
        {
            // The half-way quaternion: axis from the cross product, angle from the dot product.
            var q = new Quaternion(from.y * to.z - from.z * to.y, from.z * to.x - from.x * to.z, from.x * to.y - from.y * to.x,
                (float)Math.Sqrt(Dot(from, from) * Dot(to, to)) + Dot(from, to));
            float len = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return len < 1e-6f ? AngleAxis(180, Math.Abs(from.x) > 0.5f ? new Vector3(0, 1, 0) : new Vector3(1, 0, 0))
                : new Quaternion(q.x / len, q.y / len, q.z / len, q.w / len);
        }

        private static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var r = q * new Quaternion(v.x, v.y, v.z, 0) * new Quaternion(-q.x, -q.y, -q.z, q.w);
            return new Vector3(r.x, r.y, r.z);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color red => new Color(1, 0, 0, 1);
        public static Color green => new Color(0, 1, 0, 1);
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
    }

    public static class Random
    {
        private static System.Random random = new System.Random();

        /// <summary>An int from min to max, max left out; with max below min, from max (left out) to min.</summary>
        public static int Range(int min, int max) => max < min ? random.Next(max + 1, min + 1) : max == min ? min : random.Next(min, max);
    }

    /// <summary>
    /// The step is fixed, not the measured frame time as in Unity, so game time advances only as
    /// frames are run.
    /// </summary>
    public static class Time
    {
        /// <summary>Every frame lasts 1/30 s.</summary>
        public static float deltaTime => 1f / 30f;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    public static class Debug
    {
        /// <summary>
        /// Writes to standard error rather than Unity's console and log, with no stack trace added.
        /// </summary>
        public static void Log(object message) => Console.Error.WriteLine(message);
    }
}
