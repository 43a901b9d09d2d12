// Plain stand-in of the Unity engine: vectors, rotations (Unity's order: z, then x, then y), colours,
// time, random numbers and the log.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Vectors, quaternions, colours and rects hold plain floats, and the static classes supply
    /// time, random integers and logging. Time.time moves only when Host.Frame adds to it.
    /// </summary>
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0, 0);

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public Vector3(float x, float y) : this(x, y, 0) { }

        public static Vector3 zero => new Vector3(0, 0, 0);
        internal float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        // Approximately equal, as in Unity.
        public static bool operator ==(Vector3 a, Vector3 b)
        {
            var d = a - b;
            return d.x * d.x + d.y * d.y + d.z * d.z < 9.99999944E-11f;
        }

        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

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

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            var eje = axis * (1 / axis.magnitude);
            float s = (float)Math.Sin(angle * Math.PI / 360), c = (float)Math.Cos(angle * Math.PI / 360);
            return new Quaternion(eje.x * s, eje.y * s, eje.z * s, c);
        }

        public static Quaternion Euler(float x, float y, float z) =>
            AngleAxis(y, new Vector3(0, 1, 0)) * AngleAxis(x, new Vector3(1, 0, 0)) * AngleAxis(z, new Vector3(0, 0, 1));

        public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

        public Vector3 eulerAngles => new Vector3(
            grados(Math.Asin(Math.Clamp(2 * (w * x - y * z), -1, 1))),
            grados(Math.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y))),
            grados(Math.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z))));

        private static float grados(double radianes)
        {
            var g = (float)(radianes * 180 / Math.PI) % 360;
            return g < 0 ? g + 360 : g;
        }

        internal static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        internal static float Dot(Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;

        // Clamped to [0,1], along the shorter way, normalised.
        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            float s = Dot(a, b) < 0 ? -t : t, r = 1 - t;
            var q = new Quaternion(a.x * r + b.x * s, a.y * r + b.y * s, a.z * r + b.z * s, a.w * r + b.w * s);
            var n = (float)Math.Sqrt(Dot(q, q));
            return new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
            a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var u = new Vector3(q.x, q.y, q.z);
            var t = cruz(u, v) * 2;
            return v + t * q.w + cruz(u, t);
        }

        private static Vector3 cruz(Vector3 a, Vector3 b) =>
            new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

        // The same rotation, approximately.
        public static bool operator ==(Quaternion a, Quaternion b) => Math.Abs(Dot(a, b)) > 0.999999f;
        /// <summary>
        /// Because == takes the absolute dot product, a quaternion and its negation compare equal
        /// here, whereas Unity's == uses the signed dot and calls them unequal.
        /// </summary>
        public static bool operator !=(Quaternion a, Quaternion b) => !(a == b);
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1, 1, 1, 1);
    }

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
    }

    public static class Mathf
    {
        public static int Max(params int[] values) => values.Length == 0 ? 0 : System.Linq.Enumerable.Max(values);
    }

    public static class Random
    {
        private static readonly System.Random generador = new System.Random();

        // The maximum is exclusive.
        public static int Range(int min, int max) => min < max ? generador.Next(min, max) : min;
    }

    public static class Time
    {
        /// <summary>
        /// Starts at zero and changes only when Host.Frame adds its seconds argument or Host.Reset
        /// zeroes it, not with real elapsed time as in Unity.
        /// </summary>
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            // Unlike Unity, the message goes to standard output and is also kept as text in
            // Host.log, which Host.Reset clears.
            Host.log.Add(message?.ToString());
            Console.WriteLine(message);
        }
    }
}
