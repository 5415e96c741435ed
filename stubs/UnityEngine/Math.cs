// Stand-in for Unity's engine (UnityEngine): vectors, rotations, rects and the small value types,
// with real maths handed on to System.Numerics under Unity's conventions (forward is +z, up is +y,
// Euler turns z, then x, then y).
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        internal Vector3(System.Numerics.Vector3 v) : this(v.X, v.Y, v.Z) { }

        internal System.Numerics.Vector3 numerics { get { return new System.Numerics.Vector3(x, y, z); } }

        public float magnitude { get { return numerics.Length(); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.numerics + b.numerics); }

        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.numerics - b.numerics); }

        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.numerics * d); }

        public override string ToString() { return FormattableString.Invariant($"({x:0.###}, {y:0.###}, {z:0.###})"); }
    }

    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        internal Quaternion(System.Numerics.Quaternion q)
        {
            x = q.X;
            y = q.Y;
            z = q.Z;
            w = q.W;
        }

        System.Numerics.Quaternion numerics { get { return new System.Numerics.Quaternion(x, y, z, w); } }

        public static Quaternion identity { get { return new Quaternion(System.Numerics.Quaternion.Identity); } }

        public static Quaternion Euler(float x, float y, float z)
        {
            return new Quaternion(Turn(System.Numerics.Vector3.UnitY, y) * Turn(System.Numerics.Vector3.UnitX, x) * Turn(System.Numerics.Vector3.UnitZ, z));
        }

        static System.Numerics.Quaternion Turn(System.Numerics.Vector3 axis, float degrees)
        {
            return System.Numerics.Quaternion.CreateFromAxisAngle(axis, degrees * MathF.PI / 180);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) { return new Quaternion(a.numerics * b.numerics); }

        public static Vector3 operator *(Quaternion q, Vector3 v) { return new Vector3(System.Numerics.Vector3.Transform(v.numerics, q.numerics)); }

        public override string ToString() { return FormattableString.Invariant($"({x:0.###}, {y:0.###}, {z:0.###}, {w:0.###})"); }
    }

    public static class Mathf
    {
        /// <summary>
        /// Math.Clamp throws ArgumentException when min is greater than max, whereas Unity's
        /// Mathf.Clamp returns min or max without throwing.
        /// </summary>
        public static float Clamp(float value, float min, float max) { return Math.Clamp(value, min, max); }

        public static float Min(float a, float b) { return Math.Min(a, b); }

        public static float Max(float a, float b) { return Math.Max(a, b); }

        public static float Abs(float f) { return Math.Abs(f); }
    }

    // Top-left origin, as the GUI uses it.
    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public bool Contains(Vector2 point)
        {
            return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
        }

        /// <summary>
        /// Unity's Rect prints labelled fields, (x:, y:, width:, height:), in parentheses; this
        /// stub prints four bare comma-separated numbers.
        /// </summary>
        public override string ToString() { return FormattableString.Invariant($"{x:0.##},{y:0.##},{width:0.##},{height:0.##}"); }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white { get { return new Color(1, 1, 1, 1); } }

        public static Color yellow { get { return new Color(1, 0.92f, 0.016f, 1); } }
    }

    public enum TextAnchor { MiddleCenter }

    public enum ScreenOrientation { Landscape }

    public enum KeyCode { Escape, Space }

    public enum TouchPhase { Began, Moved, Stationary, Ended }
}
