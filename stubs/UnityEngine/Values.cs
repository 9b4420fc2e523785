// Stand-in for the Unity engine: not Unity's code, only the values and helpers that the game's
// scripts, the example and the tests call.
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

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 right { get { return new Vector3(1, 0, 0); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return a + (b - a) * Math.Clamp(t, 0f, 1f);
        }

        /// <summary>
        /// Leaves z out, unlike Unity, which prints all three components.
        /// </summary>
        public override string ToString()
        {
            return string.Format("({0:0.00}, {1:0.00})", x, y);
        }
    }

    /// <summary>
    /// Plain stand-in: keeps the Euler angles (each in 0 to 360) and turns vectors about z only,
    /// which is all that a 2D game asks of it.
    /// </summary>
    public struct Quaternion
    {
        private Vector3 angles;

        public static Quaternion identity { get { return default(Quaternion); } }
        public Vector3 eulerAngles { get { return angles; } }

        public static Quaternion Euler(float x, float y, float z)
        {
            return new Quaternion { angles = new Vector3(Wrap(x), Wrap(y), Wrap(z)) };
        }

        public static Quaternion Euler(Vector3 euler)
        {
            return Euler(euler.x, euler.y, euler.z);
        }

        private static float Wrap(float angle)
        {
            angle %= 360f;
            return angle < 0 ? angle + 360f : angle;
        }

        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            double radians = rotation.angles.z * Math.PI / 180.0;
            return new Vector3((float)(point.x * Math.Cos(radians) - point.y * Math.Sin(radians)),
                               (float)(point.x * Math.Sin(radians) + point.y * Math.Cos(radians)), point.z);
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color red { get { return new Color(1, 0, 0); } }
        public static Color green { get { return new Color(0, 1, 0); } }
        public static Color blue { get { return new Color(0, 0, 1); } }
        public static Color black { get { return new Color(0, 0, 0); } }

        public static Color operator *(Color c, float d) { return new Color(c.r * d, c.g * d, c.b * d, c.a * d); }
        /// <summary>
        /// Compares exactly here, unlike Unity, whose Color == allows a tiny tolerance.
        /// </summary>
        public static bool operator ==(Color x, Color y) { return x.Equals(y); }
        public static bool operator !=(Color x, Color y) { return !x.Equals(y); }

        public override bool Equals(object other)
        {
            return other is Color c && r == c.r && g == c.g && b == c.b && a == c.a;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(r, g, b, a);
        }

        public static Color Lerp(Color x, Color y, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            return new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
        }
    }

    public static class Mathf
    {
        public const float Rad2Deg = (float)(180.0 / Math.PI);

        public static float Atan2(float y, float x)
        {
            return (float)Math.Atan2(y, x);
        }
    }

    public static class Random
    {
        private static System.Random generator = new System.Random();

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        /// <summary>The maximum is excluded; an empty range answers the minimum.</summary>
        public static int Range(int min, int max)
        {
            return max > min ? generator.Next(min, max) : min;
        }

        public static float Range(float min, float max)
        {
            // Never returns max here, unlike Unity, whose float Range can return it.
            return min + (float)generator.NextDouble() * (max - min);
        }
    }

    public static class Time
    {
        /// <summary>Seconds at the start of this frame; the frame loop advances it.</summary>
        public static float time { get; internal set; }

        /// <summary>The fixed step that both FixedUpdate and Update read.</summary>
        public static float deltaTime { get { return 0.02f; } }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }
}
