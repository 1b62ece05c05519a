// Stands in for the Unity engine's math types and clocks; System.Numerics does the rotations, whose
// conventions (Euler order z, x, y; a * b applies b first) match Unity's.
using System;
using N = System.Numerics;

namespace UnityEngine
{
    /// <summary>
    /// As a record struct, == compares the three floats exactly. Unity's Vector3 == treats vectors
    /// that differ by a tiny amount as equal.
    /// </summary>
    public record struct Vector3(float x, float y, float z)
    {
        public static readonly Vector3 zero = new Vector3(0, 0, 0), one = new Vector3(1, 1, 1);
        public static readonly Vector3 up = new Vector3(0, 1, 0), forward = new Vector3(0, 0, 1), back = new Vector3(0, 0, -1);

        public float magnitude { get { return MathF.Sqrt(x * x + y * y + z * z); } }
        public Vector3 normalized { get { return magnitude > 1e-5f ? this / magnitude : zero; } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator *(float d, Vector3 a) { return a * d; }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

        public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Math.Clamp(t, 0, 1); }
        public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }

        internal N.Vector3 N { get { return new N.Vector3(x, y, z); } }
        internal static Vector3 From(N.Vector3 v) { return new Vector3(v.X, v.Y, v.Z); }
        public override string ToString() { return $"({x:F2}, {y:F2}, {z:F2})"; }
    }

    public record struct Vector2(float x, float y)
    {
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public static float Distance(Vector2 a, Vector2 b) { return MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y)); }
    }

    public record struct Quaternion(float x, float y, float z, float w)
    {
        public static readonly Quaternion identity = new Quaternion(0, 0, 0, 1);
        const float Deg2Rad = MathF.PI / 180;

        N.Quaternion N { get { return new N.Quaternion(x, y, z, w); } }
        static Quaternion From(N.Quaternion q) { return new Quaternion(q.X, q.Y, q.Z, q.W); }
        internal Quaternion Normalized() { return N.Length() < 1e-6f ? identity : From(System.Numerics.Quaternion.Normalize(N)); }

        public static Quaternion Euler(float x, float y, float z) { return From(System.Numerics.Quaternion.CreateFromYawPitchRoll(y * Deg2Rad, x * Deg2Rad, z * Deg2Rad)); }
        public static Quaternion LookRotation(Vector3 forward) { return LookRotation(forward, Vector3.up); }

        /// <summary>
        /// A zero forward gives a NaN rotation here, from normalizing a zero vector. Unity logs a
        /// message and returns the identity instead.
        /// </summary>
        public static Quaternion LookRotation(Vector3 forward, Vector3 up)
        {
            N.Vector3 f = System.Numerics.Vector3.Normalize(forward.N);
            N.Vector3 r = System.Numerics.Vector3.Normalize(System.Numerics.Vector3.Cross(up.N, f));
            N.Vector3 u = System.Numerics.Vector3.Cross(f, r);
            return From(System.Numerics.Quaternion.CreateFromRotationMatrix(new N.Matrix4x4(r.X, r.Y, r.Z, 0, u.X, u.Y, u.Z, 0, f.X, f.Y, f.Z, 0, 0, 0, 0, 1)));
        }

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) { return From(System.Numerics.Quaternion.Slerp(a.N, b.N, Math.Clamp(t, 0, 1))); }
        public static Quaternion Inverse(Quaternion q) { return From(System.Numerics.Quaternion.Inverse(q.N)); }

        public static float Angle(Quaternion a, Quaternion b)
        {
            float dot = Math.Min(Math.Abs(System.Numerics.Quaternion.Dot(a.N, b.N)), 1);
            return dot > 0.999999f ? 0 : MathF.Acos(dot) * 2 / Deg2Rad;
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) { return From(a.N * b.N); }
        public static Vector3 operator *(Quaternion q, Vector3 v) { return Vector3.From(System.Numerics.Vector3.Transform(v.N, q.N)); }
    }

    public static class Mathf
    {
        public static float Repeat(float t, float length) { return t - MathF.Floor(t / length) * length; }
        public static float Atan(float f) { return MathF.Atan(f); }
        public static float Pow(float f, float p) { return MathF.Pow(f, p); }
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static int seed { set { random = new System.Random(value); } }
        public static int Range(int min, int max) { return random.Next(min, max); }
    }

    /// <summary>
    /// Unity's deltaTime is read-only and measured each frame, but here it is a fixed field that
    /// any code can change.
    /// </summary>
    public static class Time
    {
        /// <summary>One fixed step for every frame: 50 frames a second.</summary>
        public static float deltaTime = 0.02f;
    }
}
