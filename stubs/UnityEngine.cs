/*
 * Stand-in for the game engine's UnityEngine namespace, not the engine itself: only the members
 * that the mod and the example program call. The "screen" is standard output (see Widgets).
 */
using System;

namespace UnityEngine
{
    public record struct Vector2(float x, float y)
    {
        public float magnitude => MathF.Sqrt(x * x + y * y);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
    }

    public record struct Rect(float x, float y, float width, float height)
    {
        public bool Contains(Vector2 point) =>
            point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
    }

    public record struct Color(float r, float g, float b, float a = 1f)
    {
        public static Color white => new Color(1f, 1f, 1f);
        public static Color red => new Color(1f, 0f, 0f);
        public static Color yellow => new Color(1f, 1f, 0f);
    }

    public static class GUI
    {
        public static Color color = Color.white;
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => Math.Max(min, Math.Min(max, value));
    }

    public enum EventType { MouseDown, MouseUp, MouseDrag, Repaint, Used }

    public enum TextAnchor { UpperLeft, MiddleLeft, MiddleCenter }

    /// <summary>
    /// The event being handled by the GUI code; the example program sets it before each GUI pass.
    /// </summary>
    public class Event
    {
        public static Event current;
        public EventType type;
        public int button;
        public Vector2 mousePosition;

        public void Use() => type = EventType.Used;
    }
}
