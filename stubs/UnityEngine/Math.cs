// Stand-in for Unity's value types and camera maths (Vector2, Vector3, Color, Rect, Ray, Plane,
// Camera, RectTransformUtility, Random, Screen); nothing is drawn, so the camera is plain
// orthographic arithmetic over the 720x1280 screen.
using System;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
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
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 left => new Vector3(-1, 0, 0);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        /// <summary>
        /// Equality sums the absolute differences of the three axes and compares that with 1e-5,
        /// whereas Unity compares the squared length of the difference with the square of 1e-5, so
        /// vectors that are slightly off on several axes can be equal in Unity and unequal here.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b) => Math.Abs(a.x - b.x) + Math.Abs(a.y - b.y) + Math.Abs(a.z - b.z) < 1e-5f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

        public override bool Equals(object o) => o is Vector3 v && this == v;
        public override int GetHashCode() => (x, y, z).GetHashCode();
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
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
    }

    public static class ColorUtility
    {
        /// <summary>Parses "#RGB", "#RRGGBB" or "#RRGGBBAA"; anything else fails and gives the default colour.</summary>
        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = default;
            var hex = htmlString?.TrimStart('#');
            // Only hex forms are read here: colour names such as red and the four-digit #RGBA form
            // fail, though Unity's TryParseHtmlString accepts both.
            if (hex == null || !htmlString.StartsWith("#") || !uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out _))
            {
                return false;
            }
            if (hex.Length == 3)
            {
                hex = string.Concat(hex.Select(c => new string(c, 2)));
            }
            if (hex.Length == 6)
            {
                hex += "ff";
            }
            if (hex.Length != 8)
            {
                return false;
            }
            float Part(int i) => Convert.ToInt32(hex.Substring(i * 2, 2), 16) / 255f;
            color = new Color(Part(0), Part(1), Part(2), Part(3));
            return true;
        }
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

    public struct Ray
    {
        internal Vector3 origin, direction;

        public Vector3 GetPoint(float distance) => origin + direction * distance;
    }

    public struct Plane
    {
        readonly Vector3 normal;
        readonly float distance;

        public Plane(Vector3 inNormal, Vector3 inPoint)
        {
            float len = (float)Math.Sqrt(Dot(inNormal, inNormal));
            normal = inNormal / len;
            distance = -Dot(normal, inPoint);
        }

        static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;

        public bool Raycast(Ray ray, out float enter)
        {
            float along = Dot(ray.direction, normal);
            if (Math.Abs(along) < 1e-6f)
            {
                enter = 0;
                return false;
            }
            enter = -(Dot(ray.origin, normal) + distance) / along;
            return enter > 0;
        }
    }

    public static class Screen
    {
        public static int width => 720;
        public static int height => 1280;
        public static Rect safeArea => new Rect(0, 0, width, height);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>
        /// The maximum is never returned here, since NextDouble stays below 1, while Unity's float
        /// Range may return it.
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
    }

    /// <summary>An orthographic camera looking along +z; main is the first enabled one.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>
        /// Any active, enabled camera counts here, the first in creation order, whereas Unity's
        /// Camera.main needs the MainCamera tag.
        /// </summary>
        public static Camera main => Engine.objects.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.isActiveAndEnabled);

        float HalfWidth => orthographicSize * Screen.width / Screen.height;

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            var p = transform.position;
            return new Vector3(p.x + (v.x * 2 - 1) * HalfWidth, p.y + (v.y * 2 - 1) * orthographicSize, p.z + v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            var p = transform.position;
            return new Vector3(((w.x - p.x) / HalfWidth + 1) / 2 * Screen.width, ((w.y - p.y) / orthographicSize + 1) / 2 * Screen.height, w.z - p.z);
        }

        public Ray ScreenPointToRay(Vector3 pos) => new Ray { origin = ScreenToWorldPoint(new Vector3(pos.x, pos.y, 0)), direction = Vector3.forward };
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => cam != null ? cam.WorldToScreenPoint(worldPoint) : worldPoint;

        /// <summary>On an overlay canvas (no camera) one unit is one screen pixel.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            var origin = cam != null ? (Vector2)cam.WorldToScreenPoint(rect.position) : (Vector2)rect.position;
            localPoint = new Vector2(screenPoint.x - origin.x, screenPoint.y - origin.y);
            return true;
        }
    }
}
