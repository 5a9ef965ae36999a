// Plain stand-in for the engine: the value types, with the vector and quaternion maths handed on
// to System.Numerics.
using System;
using N3 = System.Numerics.Vector3;
using NQ = System.Numerics.Quaternion;

namespace UnityEngine
{
    public enum Space { World, Self }
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum KeyCode { Return, Escape, LeftAlt, RightAlt, F4 }
    public class WaitForEndOfFrame { }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public override string ToString() => FormattableString.Invariant($"({x:0.##}, {y:0.##})");
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => default;
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 forward => new Vector3(0, 0, 1);
        /// <summary>
        /// Any index other than 0 or 1 gives z, and there is no setter; Unity throws for an index
        /// outside 0 to 2.
        /// </summary>
        public float this[int i] => i == 0 ? x : i == 1 ? y : z;

        public static implicit operator N3(Vector3 v) => new N3(v.x, v.y, v.z);
        public static implicit operator Vector3(N3 v) => new Vector3(v.X, v.Y, v.Z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => (N3)a + (N3)b;
        public static Vector3 operator -(Vector3 a, Vector3 b) => (N3)a - (N3)b;
        public static Vector3 operator *(Vector3 a, float d) => (N3)a * d;
        public static Vector3 operator /(Vector3 a, float d) => (N3)a / d;
        public static bool operator ==(Vector3 a, Vector3 b) => N3.DistanceSquared(a, b) < 1e-10f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object o) => o is Vector3 v && this == v;
        public override int GetHashCode() => ((N3)this).GetHashCode();
        public static float Distance(Vector3 a, Vector3 b) => N3.Distance(a, b);
        public static Vector3 Scale(Vector3 a, Vector3 b) => (N3)a * (N3)b;
        internal static Vector3 Divide(Vector3 a, Vector3 b) => (N3)a / (N3)b;
        public override string ToString() => FormattableString.Invariant($"({x:0.##}, {y:0.##}, {z:0.##})");
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public static implicit operator NQ(Quaternion q) => new NQ(q.x, q.y, q.z, q.w);
        public static implicit operator Quaternion(NQ q) => new Quaternion(q.X, q.Y, q.Z, q.W);
        public static Quaternion operator *(Quaternion a, Quaternion b) => (NQ)a * (NQ)b;
        public static Vector3 operator *(Quaternion q, Vector3 v) => N3.Transform(v, NQ.Normalize(q));
        public static Quaternion Inverse(Quaternion q) => NQ.Inverse(q);
        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => NQ.Slerp(a, b, Math.Clamp(t, 0, 1));

        // Euler angles in degrees, applied z, then x, then y, as in the engine.
        public static Quaternion Euler(Vector3 e) => NQ.CreateFromYawPitchRoll(e.y * MathF.PI / 180, e.x * MathF.PI / 180, e.z * MathF.PI / 180);

        // The rotation that turns +z to the given direction, with y up.
        public static Quaternion LookRotation(Vector3 forward) =>
            NQ.CreateFromYawPitchRoll(MathF.Atan2(forward.x, forward.z), -MathF.Atan2(forward.y, MathF.Sqrt(forward.x * forward.x + forward.z * forward.z)), 0);
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public bool Contains(Vector3 point) => point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
    }

    public static class Mathf
    {
        public static int RoundToInt(float f) => (int)Math.Round(f);
    }

    public static class Random
    {
        /// <summary>
        /// The generator is seeded with a fixed 1, so every run gives the same numbers; Unity seeds
        /// differently at each start.
        /// </summary>
        internal static System.Random generator = new System.Random(1);
        public static int Range(int min, int max) => generator.Next(min, max);

        public static Vector2 insideUnitCircle
        {
            get
            {
                double angle = generator.NextDouble() * 2 * Math.PI, radius = Math.Sqrt(generator.NextDouble());
                return new Vector2((float)(radius * Math.Cos(angle)), (float)(radius * Math.Sin(angle)));
            }
        }
    }
}
