/*
 * Persists the mod's options: whether the bed panel runs, how often it refreshes in seconds, and
 * the title colour as three channels from 0 to 1. CylaRaMod puts the loaded object into
 * Instance. The settings window edits its fields in place. BedCounterComponent reads Instance on
 * every tick and frame, and turns the period into ticks through UpdateIntervalTicks, so 4 s × 60 =
 * 240 ticks.
 */
using UnityEngine;
using Verse;

namespace CylaRa.Settings
{
    /// <summary>
    /// Mod settings for CylaRa
    /// </summary>
    public class CylaRaSettings : ModSettings
    {
        // Singleton instance
        private static CylaRaSettings _instance;
        /// <summary>
        /// If read before CylaRaMod's constructor assigns the loaded object, this returns a new
        /// object that holds only the field initialiser values.
        /// </summary>
        public static CylaRaSettings Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new CylaRaSettings();
                }
                return _instance;
            }
            internal set => _instance = value;
        }

        // Bed Counter Settings
        public float updateIntervalSeconds = 4f;           // Update interval in seconds
        public bool bedCounterEnabled = true;              // Enable/disable bed counter

        // Title Color Settings (RGB values)
        public float titleColorR = 1f;  // Red component (0-1)
        public float titleColorG = 1f;  // Green component (0-1)
        public float titleColorB = 1f;  // Blue component (0-1)

        /// <summary>
        /// Get the title color as UnityEngine.Color
        /// </summary>
        public Color TitleColor
        {
            // Alpha is left at Color's default of 1, so the title is always drawn opaque.
            get { return new Color(titleColorR, titleColorG, titleColorB); }
        }

        /// <summary>
        /// Convert update interval from seconds to game ticks (60 ticks = 1 second)
        /// </summary>
        public int UpdateIntervalTicks => (int)(updateIntervalSeconds * 60f);

        public override void ExposeData()
        {
            base.ExposeData();
            // On load, a key that is absent keeps the default given here. Each default matches the
            // field initialiser, so a new or old save behaves the same.
            Scribe_Values.Look(ref updateIntervalSeconds, "updateIntervalSeconds", 4f);  // Default: 4 seconds
            Scribe_Values.Look(ref bedCounterEnabled, "bedCounterEnabled", true);
            Scribe_Values.Look(ref titleColorR, "titleColorR", 1f);
            Scribe_Values.Look(ref titleColorG, "titleColorG", 1f);
            Scribe_Values.Look(ref titleColorB, "titleColorB", 1f);
        }
    }
}
