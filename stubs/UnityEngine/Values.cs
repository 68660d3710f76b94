// Stand-in for the Unity engine: the value types, the GUI elements, textures, curves and attributes that the scripts use.
using System;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Equality on Vector2 and Vector3 here is the record's exact field comparison. Unity's == on
    /// vectors treats values that are very close as equal.
    /// </summary>
    public record struct Vector2(float x, float y)
    {
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
    }

    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public record struct Quaternion(float x, float y, float z, float w)
    {
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);
    }

    public record struct Rect(float x, float y, float width, float height);

    public sealed class RectOffset { }

    public record struct Color(float r, float g, float b, float a)
    {
        public static Color white => new Color(1, 1, 1, 1);

        public static Color Lerp(Color a, Color b, float t) =>
            new Color(Mathf.Lerp(a.r, b.r, t), Mathf.Lerp(a.g, b.g, t), Mathf.Lerp(a.b, b.b, t), Mathf.Lerp(a.a, b.a, t));

        public static implicit operator Color32(Color c) => new Color32(Byte(c.r), Byte(c.g), Byte(c.b), Byte(c.a));
        private static byte Byte(float f) => (byte) Math.Round(Math.Clamp(f, 0, 1) * 255);
    }

    public record struct Color32(byte r, byte g, byte b, byte a)
    {
        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
    }

    public struct Matrix4x4
    {
        [InlineArray(16)]
        private struct Values { private float _first; }

        private Values _values;

        public float this[int index] { get => _values[index]; set => _values[index] = value; }
    }

    public static class Mathf
    {
        public static float Round(float f) => (float) Math.Round(f);
        public static int FloorToInt(float f) => (int) Math.Floor(f);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
    }

    public record struct Keyframe(float time, float value);

    public enum WrapMode { Default, Once, Loop, PingPong, ClampForever }

    public sealed class AnimationCurve
    {
        private Keyframe[] _keys = new Keyframe[0];

        // as in Unity, the keys are copied in and out
        public Keyframe[] keys { get => (Keyframe[]) _keys.Clone(); set => _keys = (Keyframe[]) value.Clone(); }
        public WrapMode preWrapMode { get; set; }
        public WrapMode postWrapMode { get; set; }
    }

    public enum HideFlags { None, NotEditable, HideAndDontSave }

    // a blank placeholder: the stand-in draws nothing
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public sealed class GUITexture : Behaviour
    {
        public Texture texture { get; set; }
        public Rect pixelInset { get; set; }
        public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public RectOffset border { get; set; } = new RectOffset();

        /// <summary>
        /// Only pixelInset is tested here. Unity's hit test also applies the transform's position
        /// and scale to place the element on screen.
        /// </summary>
        public bool HitTest(Vector3 p) =>
            p.x >= pixelInset.x && p.x < pixelInset.x + pixelInset.width && p.y >= pixelInset.y && p.y < pixelInset.y + pixelInset.height;
    }

    public sealed class GUIText : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public sealed class RangeAttribute : Attribute
    {
        /// <summary>
        /// The limits are dropped in this stub. Unity keeps them as the attribute's min and max
        /// fields.
        /// </summary>
        public RangeAttribute(float min, float max) { }
    }

    public sealed class HideInInspector : Attribute { }

    public sealed class RequireComponent : Attribute
    {
        public readonly Type Type;
        public RequireComponent(Type type) { Type = type; }
    }
}
