// A plain stand-in for the Unity engine: vectors and colours. Like Unity's, == and != are approximate:
// two values are equal when the squared distance between them is under 1e-10.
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

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static bool operator ==(Vector3 a, Vector3 b)
        {
            return Color.Near(a.x - b.x, a.y - b.y, a.z - b.z, 0);
        }

        public static bool operator !=(Vector3 a, Vector3 b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Vector3 v && x == v.x && y == v.y && z == v.z;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(x, y, z);
        }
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
        public static Color black => new Color(0, 0, 0, 1);

        internal static bool Near(float d1, float d2, float d3, float d4)
        {
            return d1 * d1 + d2 * d2 + d3 * d3 + d4 * d4 < 1e-10f;
        }

        public static bool operator ==(Color x, Color y)
        {
            return Near(x.r - y.r, x.g - y.g, x.b - y.b, x.a - y.a);
        }

        public static bool operator !=(Color x, Color y)
        {
            return !(x == y);
        }

        public override bool Equals(object other)
        {
            return other is Color c && r == c.r && g == c.g && b == c.b && a == c.a;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(r, g, b, a);
        }

        /// <summary>
        /// Each component prints with default float formatting in the current culture, so black
        /// shows as RGBA(0, 0, 0, 1). Unity's prints three decimals in the invariant culture:
        /// RGBA(0.000, 0.000, 0.000, 1.000).
        /// </summary>
        public override string ToString()
        {
            return $"RGBA({r}, {g}, {b}, {a})";
        }
    }
}
