// Stand-in for the Unity engine (not a rebuild): the value types, maths, time and textures that the
// game's scripts and the start call.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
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

        public static Vector3 zero => new Vector3(0, 0, 0);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    /// <summary>A rotation about Y only, which is all the game turns by.</summary>
    public struct Quaternion
    {
        float degrees;

        public static Quaternion identity => new Quaternion();
        public Vector3 eulerAngles => new Vector3(0, (degrees % 360 + 360) % 360, 0);

        /// <summary>
        /// Only y is kept here; Unity's Quaternion.Euler builds a rotation from all three axes.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { degrees = y };
        public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);
        public static Quaternion Inverse(Quaternion q) => Euler(0, -q.degrees, 0);

        public static Quaternion operator *(Quaternion a, Quaternion b) => Euler(0, a.degrees + b.degrees, 0);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            double r = q.degrees * Math.PI / 180, sin = Math.Sin(r), cos = Math.Cos(r);
            return new Vector3((float)(v.x * cos + v.z * sin), v.y, (float)(v.z * cos - v.x * sin));
        }
    }

    public static class Mathf
    {
        public static int RoundToInt(float f) => (int)Math.Round(f);
        public static int FloorToInt(float f) => (int)Math.Floor(f);
        public static int CeilToInt(float f) => (int)Math.Ceiling(f);
        public static float Round(float f) => (float)Math.Round(f);
        public static float Abs(float f) => Math.Abs(f);
        public static int Abs(int value) => Math.Abs(value);
        public static float Sign(float f) => f < 0 ? -1 : 1;
        public static float Min(float a, float b) => Math.Min(a, b);
        public static int Min(int a, int b) => Math.Min(a, b);
        public static float Clamp(float value, float min, float max) => Math.Max(min, Math.Min(max, value));
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        /// <summary>From min up to, not including, max.</summary>
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>The frame's seconds times timeScale.</summary>
        public static float deltaTime;
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1, 1, 1);
        public static Color gray => new Color(0.5f, 0.5f, 0.5f);
    }

    public class Texture2D : Object
    {
        Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public int width { get; }
        public int height { get; }

        /// <summary>Row by row, the bottom row first.</summary>
        public Color[] GetPixels() => (Color[])pixels.Clone();
        /// <summary>
        /// Any length of array is accepted here, while Unity's SetPixels needs one colour per pixel
        /// of the texture.
        /// </summary>
        public void SetPixels(Color[] colors) => pixels = (Color[])colors.Clone();
    }

    public class WaitForSeconds
    {
        internal float seconds;

        /// <summary>Waits that many seconds of game time.</summary>
        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The header text is dropped; in Unity it labels a group of fields in the Inspector.
        /// </summary>
        public HeaderAttribute(string header)
        {
        }
    }
}
