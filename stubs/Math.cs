// Stand-in for the game engine's maths: vectors, rotations, colours and seeded random numbers,
// written from what this game's scripts ask of them.
using System;

namespace UnityEngine
{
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

        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
        public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
        public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }

        public float sqrMagnitude { get { return x * x + y * y + z * z; } }
        public float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }
        public Vector3 normalized { get { return magnitude > 1e-5f ? this * (1f / magnitude) : zero; } }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator -(Vector3 a)
        {
            return new Vector3(-a.x, -a.y, -a.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        internal static float Dot(Vector3 a, Vector3 b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z;
        }

        internal static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }

        private static float Angle(Vector3 a, Vector3 b)
        {
            return (float)Math.Acos(Math.Clamp(Dot(a.normalized, b.normalized), -1f, 1f));
        }

        /// <summary>
        /// The direction of a, turned toward b by the given radians.
        /// </summary>
        private static Vector3 Turn(Vector3 a, Vector3 b, float radians)
        {
            float angle = Angle(a, b);
            float sin = (float)Math.Sin(angle);
            if (sin < 1e-5f)
            {
                return radians < angle / 2f ? a.normalized : b.normalized;
            }
            return a.normalized * ((float)Math.Sin(angle - radians) / sin) + b.normalized * ((float)Math.Sin(radians) / sin);
        }

        /// <summary>
        /// Eases from a to b along the arc between them: t of the angle and t of the change in length.
        /// </summary>
        public static Vector3 Slerp(Vector3 a, Vector3 b, float t)
        {
            t = Mathf.Clamp01(t);
            return Turn(a, b, Angle(a, b) * t) * (a.magnitude + (b.magnitude - a.magnitude) * t);
        }

        /// <summary>
        /// Turns current toward target by at most maxRadiansDelta, and changes its length toward the
        /// target's by at most maxMagnitudeDelta.
        /// </summary>
        public static Vector3 RotateTowards(Vector3 current, Vector3 target, float maxRadiansDelta, float maxMagnitudeDelta)
        {
            float length = current.magnitude + Math.Clamp(target.magnitude - current.magnitude, -maxMagnitudeDelta, maxMagnitudeDelta);
            return Turn(current, target, Math.Min(maxRadiansDelta, Angle(current, target))) * length;
        }

        public static Vector3 ClampMagnitude(Vector3 vector, float maxLength)
        {
            return vector.sqrMagnitude > maxLength * maxLength ? vector.normalized * maxLength : vector;
        }
    }

    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Vector3 axis = new Vector3(q.x, q.y, q.z);
            Vector3 t = Vector3.Cross(axis, v) * 2f;
            return v + t * q.w + Vector3.Cross(axis, t);
        }

        /// <summary>
        /// The shortest turn from one direction to another; opposite ones turn about z, the plane's normal.
        /// </summary>
        internal static Quaternion FromToRotation(Vector3 from, Vector3 to)
        {
            float dot = Vector3.Dot(from.normalized, to.normalized);
            if (dot < -0.99999f)
            {
                return new Quaternion(0f, 0f, 1f, 0f);
            }
            Vector3 axis = Vector3.Cross(from.normalized, to.normalized);
            Quaternion q = new Quaternion(axis.x, axis.y, axis.z, 1f + dot);
            float length = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return new Quaternion(q.x / length, q.y / length, q.z / length, q.w / length);
        }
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
    }

    public static class Mathf
    {
        public const float Deg2Rad = (float)(Math.PI / 180.0);

        public static float Abs(float f)
        {
            return Math.Abs(f);
        }

        public static float Min(float a, float b)
        {
            return Math.Min(a, b);
        }

        public static float Max(float a, float b)
        {
            return Math.Max(a, b);
        }

        public static float Clamp01(float value)
        {
            return Math.Clamp(value, 0f, 1f);
        }
    }

    public static class Random
    {
        private static System.Random generator = new System.Random();

        /// <summary>
        /// The same seed gives the same sequence.
        /// </summary>
        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        /// <summary>
        /// Both ends can come out.
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * generator.Next(16777217) / 16777216f;
        }

        /// <summary>
        /// The top end never comes out.
        /// </summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            return maxExclusive > minInclusive ? generator.Next(minInclusive, maxExclusive) : minInclusive;
        }

        /// <summary>
        /// A random turn in the plane of the game.
        /// </summary>
        public static Quaternion rotation
        {
            get
            {
                double half = Range(0f, 360f) * Mathf.Deg2Rad / 2f;
                return new Quaternion(0f, 0f, (float)Math.Sin(half), (float)Math.Cos(half));
            }
        }
    }
}
