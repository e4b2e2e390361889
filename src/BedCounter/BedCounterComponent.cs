/*
 * Adds a per-map overlay that counts colonist-owned beds and draws a draggable, collapsible panel
 * of totals. MapComponentTick counts game ticks and, once the interval from settings is reached,
 * wraps the map's beds in adapters and replaces bedData with BedCounterLogic.CountBeds.
 * MapComponentOnGUI draws the panel from the last bedData on every GUI event. Layout, drag, snap
 * and collapse state live in fields shared by those paths. Only the panel position and collapsed
 * flag are saved with the map. The six expand flags start collapsed each time the component is
 * created.
 */
using CylaRa.BedCounter.Adapters;
using CylaRa.BedCounter.Logic;
using CylaRa.BedCounter.Models;
using System.Linq;
using RimWorld;
using UnityEngine;
using Verse;

namespace CylaRa.BedCounter
{
    /// <summary>
    /// MapComponent that displays available bed counts in the top-right corner of the screen
    /// </summary>
    public class BedCounterComponent : MapComponent
    {
        /// <summary>
        /// Replaced as a whole on each refresh. It starts empty, so the panel counts are zero until
        /// the first update.
        /// </summary>
        private BedData bedData;
        private readonly BedCounterLogic logic;
        /// <summary>
        /// Counts ticks since the last refresh. It is not saved, so after a load the first refresh
        /// waits a full interval.
        /// </summary>
        private int tickCounter = 0;
        
        // UI Position and Dragging
        private Vector2 windowPosition = new Vector2(-1f, -1f); // -1 = not set yet
        private bool isDragging = false;
        /// <summary>
        /// Moves with each drag event, so every delta is measured from the previous event and not
        /// from the press.
        /// </summary>
        private Vector2 dragStartPosition;
        /// <summary>
        /// Stays fixed at the press point, so the release can tell a click (under 5 px) from a
        /// drag.
        /// </summary>
        private Vector2 mouseDownPosition;                      // Position where mouse was pressed down (for click detection)
        /// <summary>
        /// A panel released within 20 px of a screen edge jumps flush to it. For example, x = 15
        /// becomes 0.
        /// </summary>
        private const float SNAP_THRESHOLD = 20f;               // Pixels from edge to snap to
        
        // UI State
        private bool isLoading = true;
        private bool wasGamePausedLastTick = true;
        private bool isPanelCollapsed = false;
        
        // Expandable category states (true = expanded)
        private bool colonistUnownedExpanded = false;
        private bool slaveUnownedExpanded = false;
        private bool prisonerUnownedExpanded = false;
        private bool colonistMedicalExpanded = false;
        private bool slaveMedicalExpanded = false;
        private bool prisonerMedicalExpanded = false;

        /// <summary>
        /// Each map gets its own component, with its own counts, position and expand state.
        /// </summary>
        public BedCounterComponent(Map map) : base(map)
        {
            bedData = new BedData();
            logic = new BedCounterLogic();
            Log.Message("[AB's Utilities] BedCounterComponent initialized for map: " + map.uniqueID);
        }

        /// <summary>
        /// Save and load data
        /// </summary>
        public override void ExposeData()
        {
            base.ExposeData();
            // Stores the panel position per map. An old save without the key gets the (-1, -1)
            // marker, which the next draw replaces with the default position.
            Scribe_Values.Look(ref windowPosition, "windowPosition", new Vector2(-1f, -1f));
            Scribe_Values.Look(ref isPanelCollapsed, "isPanelCollapsed", false);
        }
        
        /// <summary>
        /// Called every tick - updates bed counts at configured interval
        /// </summary>
        public override void MapComponentTick()
        {
            base.MapComponentTick();

            // Check if Bed Counter is enabled
            if (!Settings.CylaRaSettings.Instance.bedCounterEnabled)
            {
                return;
            }

            // Check if game just unpaused
            bool isGamePaused = Find.TickManager.Paused;
            // On the change from paused to running, the panel switches to the loading view until
            // the next refresh, which can take up to a full interval.
            if (wasGamePausedLastTick && !isGamePaused)
            {
                // Game just unpaused - show loading until the next update
                isLoading = true;
            }
            wasGamePausedLastTick = isGamePaused;

            tickCounter++;

            // Get configured update interval from settings (default: every 4 seconds)
            int updateInterval = Settings.CylaRaSettings.Instance.UpdateIntervalTicks;

            // With the default 4 s interval (240 ticks), the counts refresh every 240 ticks. Using
            // >= also triggers at once if the interval is lowered below the current count.
            if (tickCounter >= updateInterval)
            {
                tickCounter = 0;
                UpdateBedCounts();
                // Cleared only after the new counts are stored, so the panel never shows the
                // loading view and stale numbers together.
                isLoading = false;
            }
        }

        /// <summary>
        /// Fetch and update bed counts from the map
        /// </summary>
        private void UpdateBedCounts()
        {
            if (map == null) return;

            // Get all colonist beds
            var colonistBedAdapters = map.listerBuildings.AllBuildingsColonistOfClass<Building_Bed>()
                .Select(bed => new RimWorldBedAdapter(bed));

            // Count and update data
            bedData = logic.CountBeds(colonistBedAdapters);
        }

        /// <summary>
        /// Called when the map is drawn - draws the UI overlay
        /// </summary>
        public override void MapComponentOnGUI()
        {
            base.MapComponentOnGUI();

            // Check if Bed Counter is enabled
            if (!Settings.CylaRaSettings.Instance.bedCounterEnabled)
            {
                return;
            }

            // Ticks do not run while the game is paused, so the pause is noted here, where the GUI
            // still runs, for the first tick after it to show the loading view.
            if (Find.TickManager.Paused)
            {
                wasGamePausedLastTick = true;
            }

            // Only draw on the current map
            if (map != Find.CurrentMap)
            {
                return;
            }

            DrawBedCounterUI();
        }

        /// <summary>
        /// Draws the bed counter UI in the top-right corner with dragging support
        /// </summary>
        private void DrawBedCounterUI()
        {
            // Initialize position if not set (top-right corner)
            if (windowPosition.x < 0)
            {
                // The default places the panel 10 px from the right edge and 60 px from the top.
                // On a 1920-wide screen that is x = 1700.
                windowPosition = new Vector2(UI.screenWidth - 220f, 60f);
            }
            
            float windowWidth = 210f;
            float lineHeight = 20f;
            float headerHeight = 25f;
            
            // Calculate window height based on state
            float windowHeight;
            // The height has to predict exactly what the drawing below produces. Each sub-row is
            // counted only under the conditions DrawExpandableCategory uses: expanded, total above
            // zero, and that sub-count above zero.
            if (isPanelCollapsed)
            {
                windowHeight = headerHeight;
            }
            else
            {
                // Base height: the two section headers
                int totalLines = 2;
                
                totalLines += 3; // 3 unowned category labels (always visible)
                
                // Add expanded rows for unowned categories (single + double for each expanded category)
                if (colonistUnownedExpanded && bedData.ColonistTotalUnowned > 0)
                {
                    if (bedData.ColonistSingleUnowned > 0) totalLines++;
                    if (bedData.ColonistDoubleUnowned > 0) totalLines++;
                }
                if (slaveUnownedExpanded && bedData.SlaveTotalUnowned > 0)
                {
                    if (bedData.SlaveSingleUnowned > 0) totalLines++;
                    if (bedData.SlaveDoubleUnowned > 0) totalLines++;
                }
                if (prisonerUnownedExpanded && bedData.PrisonerTotalUnowned > 0)
                {
                    if (bedData.PrisonerSingleUnowned > 0) totalLines++;
                    if (bedData.PrisonerDoubleUnowned > 0) totalLines++;
                }
                
                // Medical section: 3 categories + expanded rows for categories with beds
                totalLines += 3; // 3 medical category labels (always visible)
                
                if (colonistMedicalExpanded && bedData.ColonistMedicalTotal > 0)
                {
                    if (bedData.ColonistMedicalRegular > 0) totalLines++;
                    if (bedData.ColonistMedicalHospital > 0) totalLines++;
                }
                if (slaveMedicalExpanded && bedData.SlaveMedicalTotal > 0)
                {
                    if (bedData.SlaveMedicalRegular > 0) totalLines++;
                    if (bedData.SlaveMedicalHospital > 0) totalLines++;
                }
                if (prisonerMedicalExpanded && bedData.PrisonerMedicalTotal > 0)
                {
                    if (bedData.PrisonerMedicalRegular > 0) totalLines++;
                    if (bedData.PrisonerMedicalHospital > 0) totalLines++;
                }
                
                // With everything collapsed: 2 headers + 3 + 3 rows = 8 lines, so 25 + 160 + 10 =
                // 195 px. Expanding a colonist category that has 2 single and 0 double beds adds 1
                // line, giving 215 px. The extra 10 px covers the 5 px gap under the header.
                windowHeight = headerHeight + (lineHeight * totalLines) + 10f;
            }

            // Clamp to screen bounds
            ClampPositionToBounds(windowWidth, windowHeight);

            // Draw bed counter box
            Rect backgroundRect = new Rect(windowPosition.x, windowPosition.y, windowWidth, windowHeight);
            // A translucent dark fill, drawn before the text, so the labels sit on top of it.
            Widgets.DrawBoxSolid(backgroundRect, new Color(0.1f, 0.1f, 0.1f, 0.8f));
            Widgets.DrawBox(backgroundRect);

            Text.Font = GameFont.Small;

            // Draw header (draggable title bar)
            float currentY = windowPosition.y;
            Rect headerRect = new Rect(windowPosition.x, currentY, windowWidth, headerHeight);
            Widgets.DrawBoxSolid(headerRect, new Color(0.2f, 0.2f, 0.2f, 0.9f));

            Text.Anchor = TextAnchor.MiddleCenter;
            // GUI.color tints every later label until it is reset, so it goes back to white right
            // after the title.
            GUI.color = Settings.CylaRaSettings.Instance.TitleColor;
            string collapseIcon = isPanelCollapsed ? " ▼" : " ▲";
            Widgets.Label(headerRect, "Available Beds" + collapseIcon);
            GUI.color = Color.white;
            Text.Anchor = TextAnchor.MiddleLeft;

            // Handle dragging vs clicking
            Event currentEvent = Event.current;
            // Only a left-button press inside the header starts a drag. Use() consumes the event
            // so the map beneath does not also react.
            if (currentEvent.type == EventType.MouseDown && currentEvent.button == 0 && headerRect.Contains(currentEvent.mousePosition))
            {
                isDragging = true;
                mouseDownPosition = currentEvent.mousePosition;
                dragStartPosition = currentEvent.mousePosition;
                currentEvent.Use();
            }
            else if (currentEvent.type == EventType.MouseDrag && isDragging)
            {
                // Moves the panel by the mouse movement since the last drag event, then re-clamps
                // so it cannot be dragged off screen.
                Vector2 delta = currentEvent.mousePosition - dragStartPosition;
                windowPosition += delta;
                ClampPositionToBounds(windowWidth, windowHeight);
                dragStartPosition = currentEvent.mousePosition;
                currentEvent.Use();
            }
            else if (currentEvent.type == EventType.MouseUp && currentEvent.button == 0 && isDragging)
            {
                isDragging = false;
                // Snapping runs on release only, so the panel moves freely during the drag.
                SnapToEdges(windowWidth, windowHeight);
                
                // If mouse didn't move much, treat it as a click (toggle collapse)
                float moveDistance = (currentEvent.mousePosition - mouseDownPosition).magnitude;
                // The release must also fall inside the header, which has the post-snap position,
                // for the click to toggle.
                if (moveDistance < 5f && headerRect.Contains(currentEvent.mousePosition))
                {
                    isPanelCollapsed = !isPanelCollapsed;
                }
                
                currentEvent.Use();
            }

            currentY += headerHeight;

            // Draw content only if not collapsed
            if (isPanelCollapsed)
            {
                // The anchor is reset before the early return because it is global state that
                // later GUI code would inherit.
                Text.Anchor = TextAnchor.UpperLeft;
                return;
            }

            // A 5 px gap below the header, paid for by the 10 px padding in the height
            // calculation.
            currentY += 5f;

            // Show loading state if game just unpaused
            if (isLoading)
            {
                Text.Anchor = TextAnchor.MiddleCenter;
                GUI.color = Color.yellow;
                Widgets.Label(new Rect(windowPosition.x, currentY, windowWidth, lineHeight), "Loading...");
                currentY += lineHeight;
                GUI.color = Color.white;
                
                // Show information messages below loading text
                Text.Font = GameFont.Tiny;
                // These two lines are drawn in Tiny and the font goes back to Small before
                // returning, for the same global-state reason as the anchor.
                Widgets.Label(new Rect(windowPosition.x + 5f, currentY, windowWidth - 10f, lineHeight), "Updating after few seconds");
                Widgets.Label(new Rect(windowPosition.x + 5f, currentY + lineHeight, windowWidth - 10f, lineHeight), "when unpaused");
                Text.Font = GameFont.Small;
                
                Text.Anchor = TextAnchor.UpperLeft;
                return;
            }

            // Draw Unowned beds section header
            Text.Anchor = TextAnchor.MiddleCenter;
            GUI.color = Settings.CylaRaSettings.Instance.TitleColor;
            Widgets.Label(new Rect(windowPosition.x, currentY, windowWidth, lineHeight), "=== Unowned Beds ===");
            GUI.color = Color.white;
            currentY += lineHeight;
            Text.Anchor = TextAnchor.MiddleLeft;

            // Draw Unowned categories with expandable rows
            currentY = DrawExpandableCategory(windowPosition.x, currentY, windowWidth, lineHeight, "Colonist",
                bedData.ColonistTotalUnowned, bedData.ColonistSingleUnowned, bedData.ColonistDoubleUnowned,
                ref colonistUnownedExpanded, BedType.Colonist, false);

            currentY = DrawExpandableCategory(windowPosition.x, currentY, windowWidth, lineHeight, "Slave",
                bedData.SlaveTotalUnowned, bedData.SlaveSingleUnowned, bedData.SlaveDoubleUnowned,
                ref slaveUnownedExpanded, BedType.Slave, false);

            currentY = DrawExpandableCategory(windowPosition.x, currentY, windowWidth, lineHeight, "Prisoner",
                bedData.PrisonerTotalUnowned, bedData.PrisonerSingleUnowned, bedData.PrisonerDoubleUnowned,
                ref prisonerUnownedExpanded, BedType.Prisoner, false);

            // Draw Medical beds section header
            Text.Anchor = TextAnchor.MiddleCenter;
            GUI.color = Settings.CylaRaSettings.Instance.TitleColor;
            Widgets.Label(new Rect(windowPosition.x, currentY, windowWidth, lineHeight), "=== Free Medical Beds ===");
            GUI.color = Color.white;
            currentY += lineHeight;
            Text.Anchor = TextAnchor.MiddleLeft;

            // Draw Medical categories with expandable rows
            // For medical, singleCount = Regular, doubleCount = Hospital
            currentY = DrawExpandableCategory(windowPosition.x, currentY, windowWidth, lineHeight, "Colonist",
                bedData.ColonistMedicalTotal, bedData.ColonistMedicalRegular, bedData.ColonistMedicalHospital,
                ref colonistMedicalExpanded, BedType.Colonist, true);

            currentY = DrawExpandableCategory(windowPosition.x, currentY, windowWidth, lineHeight, "Slave",
                bedData.SlaveMedicalTotal, bedData.SlaveMedicalRegular, bedData.SlaveMedicalHospital,
                ref slaveMedicalExpanded, BedType.Slave, true);

            currentY = DrawExpandableCategory(windowPosition.x, currentY, windowWidth, lineHeight, "Prisoner",
                bedData.PrisonerMedicalTotal, bedData.PrisonerMedicalRegular, bedData.PrisonerMedicalHospital,
                ref prisonerMedicalExpanded, BedType.Prisoner, true);

            Text.Anchor = TextAnchor.UpperLeft;
        }

        /// <summary>
        /// Draws an expandable category row with optional single/double breakdown
        /// </summary>
        private float DrawExpandableCategory(float xPos, float currentY, float width, float lineHeight, 
            string label, int total, int singleCount, int doubleCount, ref bool isExpanded, 
            BedType bedType, bool isMedical)
        {
            // Main category row with expand/collapse indicator
            Rect rowRect = new Rect(xPos + 5f, currentY, width - 10f, lineHeight);
            
            // Draw expand/collapse indicator
            string expandIndicator = "";
            // An arrow appears only when there is something to expand, and the row is clickable
            // under the same condition.
            if (total > 0)
            {
                expandIndicator = isExpanded ? " ◀" : " ▶";
            }
            
            // Draw main row: "Label: count" (entire row is clickable)
            string fullLabel = $"{label}: ";
            GUI.color = GetColorForBedType(bedType);
            Widgets.Label(rowRect, fullLabel);
            
            // Measure text width to position count correctly and inline
            float labelWidth = Text.CalcSize(fullLabel).x;
            // CalcSize measures with the current font, so the count starts right after the label
            // text instead of at a fixed column.
            Rect countRect = new Rect(rowRect.x + labelWidth, rowRect.y, rowRect.width - labelWidth, rowRect.height);
            // A zero total is drawn in red to flag an empty category.
            GUI.color = total == 0 ? Color.red : Color.white;
            Widgets.Label(countRect, $"{total}{expandIndicator}");
            GUI.color = Color.white;
            
            // Click to expand/collapse - entire row is clickable
            if (total > 0 && Widgets.ButtonInvisible(rowRect, true))
            {
                // Through ref this writes the component's own expand field, so the state survives
                // to the next frame.
                isExpanded = !isExpanded;
            }
            
            currentY += lineHeight;
            
            // Draw expanded rows if expanded and has beds
            if (isExpanded && total > 0)
            {
                // Regular/Single beds
                if (singleCount > 0)
                {
                    Rect indentedRect = new Rect(xPos + 15f, currentY, width - 20f, lineHeight);
                    string bullet1Label = " * ";
                    
                    // Draw bullet with bed type color
                    GUI.color = GetColorForBedType(bedType);
                    Widgets.Label(indentedRect, bullet1Label);
                    
                    // Measure bullet width to position count and text correctly
                    float bulletWidth = Text.CalcSize(bullet1Label).x;
                    Rect detailRect = new Rect(indentedRect.x + bulletWidth, indentedRect.y, 
                        indentedRect.width - bulletWidth, indentedRect.height);
                    
                    // Draw count in white
                    GUI.color = Color.white;
                    // For medical, "4 Regular". Otherwise, "4 Single".
                    string countText = isMedical ? $"{singleCount} Regular" : $"{singleCount} Single";
                    Widgets.Label(detailRect, countText);
                    
                    // Reset color
                    GUI.color = Color.white;
                    
                    currentY += lineHeight;
                }

                // Double/Hospital beds
                if (doubleCount > 0)
                {
                    Rect indentedRect = new Rect(xPos + 15f, currentY, width - 20f, lineHeight);
                    string bullet2Label = " * ";
                    
                    // Draw bullet with bed type color
                    GUI.color = GetColorForBedType(bedType);
                    Widgets.Label(indentedRect, bullet2Label);
                    
                    // Measure bullet width to position count and text correctly
                    float bulletWidth = Text.CalcSize(bullet2Label).x;
                    Rect detailRect = new Rect(indentedRect.x + bulletWidth, indentedRect.y, 
                        indentedRect.width - bulletWidth, indentedRect.height);
                    
                    // Draw count in white
                    GUI.color = Color.white;
                    // For medical, "2 Hospital". Otherwise, "2 Double".
                    string countText = isMedical ? $"{doubleCount} Hospital" : $"{doubleCount} Double";
                    Widgets.Label(detailRect, countText);
                    
                    // Reset color
                    GUI.color = Color.white;
                    
                    currentY += lineHeight;
                }
            }
            
            return currentY;
        }

        /// <summary>
        /// Get color for bed type
        /// </summary>
        private Color GetColorForBedType(BedType bedType)
        {
            // Gives the row label and bullet colour for each type. Colonist and any value without
            // its own case use the default branch.
            switch (bedType)
            {
                case BedType.Prisoner:
                    return new Color(0.95f, 0.68f, 0.41f); // Warm light orange
                case BedType.Medical:
                    return new Color(0.41f, 0.76f, 0.89f); // Warm light blue
                case BedType.Slave:
                    return new Color(0.77f, 0.68f, 0.24f); // Warm light yellow
                default:
                    return new Color(0.52f, 0.72f, 0.77f); // Colonist - Warm light cyan
            }
        }

        /// <summary>
        /// Keep window within screen bounds
        /// </summary>
        private void ClampPositionToBounds(float width, float height)
        {
            float minX = 0f;
            float minY = 0f;
            float maxX = UI.screenWidth - width;
            float maxY = UI.screenHeight - height;

            // Keeps the panel's top-left corner within 0 and screen size minus panel size. On a
            // 1080-high screen with a 195 px panel, y stays at or below 885.
            windowPosition.x = Mathf.Clamp(windowPosition.x, minX, maxX);
            windowPosition.y = Mathf.Clamp(windowPosition.y, minY, maxY);
        }

        /// <summary>
        /// Snap window to nearest edge if within threshold
        /// </summary>
        private void SnapToEdges(float width, float height)
        {
            // Snap to left edge
            if (windowPosition.x < SNAP_THRESHOLD)
            {
                // Example: a panel released at x = 12 is moved to 0.
                windowPosition.x = 0f;
            }

            // Snap to right edge
            if ((UI.screenWidth - (windowPosition.x + width)) < SNAP_THRESHOLD)
            {
                // With a 1920-wide screen and a 210 px panel, x = 1695 leaves a 15 px gap, so x
                // becomes 1710. This check runs after the left one, so it wins when both apply.
                windowPosition.x = UI.screenWidth - width;
            }

            // Snap to top edge
            if (windowPosition.y < SNAP_THRESHOLD)
            {
                windowPosition.y = 0f;
            }

            // Snap to bottom edge
            if ((UI.screenHeight - (windowPosition.y + height)) < SNAP_THRESHOLD)
            {
                // The same rule as the right edge, applied to the bottom, using the panel height
                // passed in for its current state.
                windowPosition.y = UI.screenHeight - height;
            }
        }
    }
}
