/*
 * Registers the mod's settings object and draws its settings page with a Listing_Standard. The
 * constructor loads the settings and publishes them as CylaRaSettings.Instance. Each slider,
 * checkbox and button in the window then writes straight into that shared object, and
 * BedCounterComponent reads the same object each tick and frame, so changes take effect while the
 * game runs. The interval and colour controls appear only while the counter is enabled.
 */
using CylaRa.Settings;
using UnityEngine;
using Verse;

namespace CylaRa.Core
{
    /// <summary>
    /// Main mod class for CylaRa
    /// </summary>
    public class CylaRaMod : Mod
    {
        private CylaRaSettings settings;

        public CylaRaMod(ModContentPack content) : base(content)
        {
            // GetSettings loads the stored values into the object. Assigning it to Instance makes
            // the window and the map component share one object.
            settings = GetSettings<CylaRaSettings>();
            CylaRaSettings.Instance = settings;
        }

        /// <summary>
        /// Sets the label the game shows for this mod in its settings list.
        /// </summary>
        public override string SettingsCategory()
        {
            return "CylaRa";
        }

        public override void DoSettingsWindowContents(Rect inRect)
        {
            Listing_Standard listing = new Listing_Standard();
            // Begin opens a layout column over inRect. Each GetRect, Gap and control below moves
            // down by its height until End.
            listing.Begin(inRect);

            // Bed Counter Settings Section
            Text.Font = GameFont.Medium;
            // Text.Font and Text.Anchor are global drawing state used by every later label, so
            // they are set back to Small and UpperLeft right after the heading.
            Text.Anchor = TextAnchor.MiddleLeft;
            
            Widgets.Label(listing.GetRect(24f), "== Bed Counter ==");
            
            Text.Anchor = TextAnchor.UpperLeft;
            Text.Font = GameFont.Small;
            listing.Gap(12f);

            // Enable Bed Counter Checkbox
            listing.CheckboxLabeled(
                "Enable Bed Counter",
                ref settings.bedCounterEnabled,
                "When enabled, displays a real-time bed availability overlay in the top-right corner.");

            // When the checkbox is off, the controls below are not drawn, but their stored values
            // are kept and come back when it is turned on again.
            listing.Gap(6f);

            // Only show these options if Bed Counter is enabled
            if (settings.bedCounterEnabled)
            {
                // Update Interval Section
                string intervalLabel = $"Update Interval: {settings.updateIntervalSeconds:F1} seconds";
                // F1 shows one decimal, so 4 displays as "4.0 seconds". The slider below keeps the
                // value between 1 and 60, which gives 60 to 3600 ticks.
                Widgets.Label(listing.GetRect(20f), intervalLabel);

                // Slider for update interval (1 to 60 seconds)
                settings.updateIntervalSeconds = listing.Slider(settings.updateIntervalSeconds, 1f, 60f);

                listing.Gap(6f);

                // Info text
                Text.Font = GameFont.Tiny;
                // Switches to Tiny only for this hint and returns to Small so the following labels
                // keep their size.
                Widgets.Label(listing.GetRect(20f), "Lower values update more frequently but use more CPU.");
                Text.Font = GameFont.Small;

                listing.Gap(12f);

                // Title Color Section
                Widgets.Label(listing.GetRect(20f), "Title Color (RGB):");
                
                listing.Gap(3f);
                
                // Color preview box
                Rect previewRect = listing.GetRect(20f);
                // GetRect has already moved the listing down by a full-width row. Only the drawn
                // swatch is narrowed to 60 px.
                previewRect.width = 60f;
                // Fills the swatch with the current RGB values, so it updates on the same frame
                // the sliders move.
                Widgets.DrawBoxSolid(previewRect, settings.TitleColor);
                Widgets.DrawBox(previewRect);
                
                listing.Gap(6f);
                
                // Red slider
                Widgets.Label(listing.GetRect(20f), $"Red: {(int)(settings.titleColorR * 255f)}");
                // The label shows each channel truncated to 0–255, so 0.5 displays as 127.
                settings.titleColorR = listing.Slider(settings.titleColorR, 0f, 1f);
                
                // Green slider
                Widgets.Label(listing.GetRect(20f), $"Green: {(int)(settings.titleColorG * 255f)}");
                settings.titleColorG = listing.Slider(settings.titleColorG, 0f, 1f);
                
                // Blue slider
                Widgets.Label(listing.GetRect(20f), $"Blue: {(int)(settings.titleColorB * 255f)}");
                settings.titleColorB = listing.Slider(settings.titleColorB, 0f, 1f);
                
                listing.Gap(6f);
                
                // Reset to white button
                if (listing.ButtonText("Reset to White"))
                {
                    // All three channels go to 1, the same as the ExposeData defaults, so the
                    // title becomes white.
                    settings.titleColorR = 1f;
                    settings.titleColorG = 1f;
                    settings.titleColorB = 1f;
                }
            }

            // Closes the layout opened by Begin.
            listing.End();
            base.DoSettingsWindowContents(inRect);
        }
    }
}
