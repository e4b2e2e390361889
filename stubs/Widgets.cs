/*
 * Stand-in for the game's GUI helpers (Verse.Widgets, Text, Listing_Standard), not the game
 * itself. The screen is standard output: on a Repaint event each label and filled box is printed
 * as "x,y  text", with its colour where that is not white. A click is a left-button MouseUp inside
 * a control's rect; a slider takes its value from the mouse's x on MouseDown or MouseDrag.
 */
using System;
using UnityEngine;

namespace Verse
{
    public enum GameFont { Tiny, Small, Medium }

    public static class Text
    {
        public static GameFont Font = GameFont.Small;
        public static TextAnchor Anchor = TextAnchor.UpperLeft;

        /// <summary>
        /// Each character is taken as 5, 7 or 9 px wide in the Tiny, Small and Medium fonts.
        /// </summary>
        public static Vector2 CalcSize(string text) => new Vector2(text.Length * (5 + 2 * (int)Font), 22f);
    }

    public static class Widgets
    {
        public static void Label(Rect rect, string label) => Show(rect, label, GUI.color);

        public static void DrawBoxSolid(Rect rect, Color color) => Show(rect, $"box {rect.width}x{rect.height}", color);

        /// <summary>
        /// The outline adds nothing to the printed screen.
        /// </summary>
        public static void DrawBox(Rect rect) { }

        public static bool ButtonInvisible(Rect butRect, bool doMouseoverSound = true)
        {
            Event e = Event.current;
            if (e.type == EventType.MouseUp && e.button == 0 && butRect.Contains(e.mousePosition))
            {
                e.Use();
                return true;
            }
            return false;
        }

        private static void Show(Rect rect, string text, Color color)
        {
            if (Event.current.type != EventType.Repaint) return;
            string tint = color == Color.white ? "" : FormattableString.Invariant(
                $"  [color {color.r:0.##} {color.g:0.##} {color.b:0.##} {color.a:0.##}]");
            Console.WriteLine(FormattableString.Invariant($"{rect.x:0.#},{rect.y:0.#}  {text}{tint}"));
        }
    }

    /// <summary>
    /// Lays controls out in one column, each below the last.
    /// </summary>
    public class Listing_Standard
    {
        private Rect area;
        private float curY;

        public void Begin(Rect rect)
        {
            area = rect;
            curY = rect.y;
        }

        public Rect GetRect(float height)
        {
            Rect rect = new Rect(area.x, curY, area.width, height);
            curY += height;
            return rect;
        }

        public void Gap(float gapHeight = 12f) => curY += gapHeight;

        public void CheckboxLabeled(string label, ref bool checkOn, string tooltip = null)
        {
            Rect rect = GetRect(24f);
            Widgets.Label(rect, label + (checkOn ? "  [X]" : "  [ ]"));
            if (Widgets.ButtonInvisible(rect))
            {
                checkOn = !checkOn;
            }
        }

        public float Slider(float val, float min, float max)
        {
            Rect rect = GetRect(22f);
            Widgets.Label(rect, FormattableString.Invariant($"slider {min} |---| {max} over {rect.width} px: {val:0.##}"));
            Event e = Event.current;
            if ((e.type == EventType.MouseDown || e.type == EventType.MouseDrag) && rect.Contains(e.mousePosition))
            {
                val = Mathf.Clamp(min + (e.mousePosition.x - rect.x) / rect.width * (max - min), min, max);
                e.Use();
            }
            return val;
        }

        public bool ButtonText(string label)
        {
            Rect rect = GetRect(30f);
            Widgets.Label(rect, $"[ {label} ]");
            return Widgets.ButtonInvisible(rect);
        }

        public void End() { }
    }
}
