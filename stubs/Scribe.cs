/*
 * Stand-in for the game's save system (Verse.Scribe), not the game itself: an IExposable writes
 * or reads its values as child elements of an XML file. On load, a key that is missing gives the
 * default passed to Look.
 */
using System;
using System.Globalization;
using System.Xml.Linq;
using UnityEngine;

namespace Verse
{
    public enum LoadSaveMode { Inactive, Saving, LoadingVars }

    public static class Scribe
    {
        public static LoadSaveMode mode = LoadSaveMode.Inactive;
        internal static XElement curNode;

        public static void SaveTo(string path, IExposable root)
        {
            curNode = new XElement("savedata");
            mode = LoadSaveMode.Saving;
            root.ExposeData();
            mode = LoadSaveMode.Inactive;
            curNode.Save(path);
        }

        public static void LoadFrom(string path, IExposable root)
        {
            curNode = XElement.Load(path);
            mode = LoadSaveMode.LoadingVars;
            root.ExposeData();
            mode = LoadSaveMode.Inactive;
        }

        /// <summary>
        /// Writes or reads one object's values under a child element named label.
        /// </summary>
        public static void Look(IExposable item, string label)
        {
            XElement parent = curNode;
            curNode = parent.Element(label);
            if (curNode == null)
            {
                curNode = new XElement(label);
                if (mode == LoadSaveMode.Saving) parent.Add(curNode);
            }
            item.ExposeData();
            curNode = parent;
        }
    }

    public static class Scribe_Values
    {
        public static void Look<T>(ref T value, string label, T defaultValue = default)
        {
            if (Scribe.mode == LoadSaveMode.Saving)
            {
                string text = value is Vector2 v
                    ? FormattableString.Invariant($"({v.x}, {v.y})")
                    : Convert.ToString(value, CultureInfo.InvariantCulture);
                Scribe.curNode.Add(new XElement(label, text));
            }
            else if (Scribe.mode == LoadSaveMode.LoadingVars)
            {
                string text = Scribe.curNode.Element(label)?.Value;
                value = text == null ? defaultValue : Parse<T>(text);
            }
        }

        private static T Parse<T>(string text)
        {
            if (typeof(T) == typeof(Vector2))
            {
                string[] parts = text.Trim('(', ')').Split(',');
                return (T)(object)new Vector2(
                    float.Parse(parts[0], CultureInfo.InvariantCulture),
                    float.Parse(parts[1], CultureInfo.InvariantCulture));
            }
            return (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
        }
    }
}
