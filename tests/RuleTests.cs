/*
 * Checks the rules the jobs rest on: how the adapter and BedCounterLogic sort beds, the refresh
 * interval, the enabled switch, drawing only on the current map, and clamping the panel to the
 * screen. It borrows Run, Beds and CountedGame from JobTests. Each test gets a fresh temporary
 * settings folder.
 */
using System;
using System.IO;
using System.Linq;
using CylaRa.BedCounter;
using CylaRa.BedCounter.Adapters;
using CylaRa.BedCounter.Logic;
using CylaRa.BedCounter.Models;
using CylaRa.Example;
using CylaRa.Settings;
using RimWorld;
using UnityEngine;
using Verse;
using Xunit;
using static CylaRa.Tests.JobTests;

namespace CylaRa.Tests
{
    /// <summary>
    /// The rules that the jobs rest on.
    /// </summary>
    public class RuleTests
    {
        public RuleTests()
        {
            Mod.ConfigFolder = Directory.CreateTempSubdirectory().FullName;
        }

        /// <summary>
        /// Builds a bed in the same way as the example program's bed command.
        /// </summary>
        private static Building_Bed Bed(BedOwnerType type, int slots = 1, bool medical = false,
            bool owned = false, bool occupied = false, string defName = "Bed")
        {
            Building_Bed bed = new Building_Bed { ForOwnerType = type, SleepingSlotsCount = slots, Medical = medical };
            bed.def.defName = defName;
            if (owned) bed.OwnersForReading.Add(new Pawn());
            if (occupied) bed.CurOccupants.Add(new Pawn());
            return bed;
        }

        [Fact]
        public void CountBedsSortsBedsByOwnerTypeOwnerOccupantSlotsAndDef()
        {
            Building_Bed[] beds =
            {
                Bed(BedOwnerType.Colonist), Bed(BedOwnerType.Colonist, slots: 2), Bed(BedOwnerType.Colonist, owned: true),
                Bed(BedOwnerType.Slave, medical: true), Bed(BedOwnerType.Slave, medical: true, occupied: true),
                Bed(BedOwnerType.Slave, medical: true, defName: "HospitalBed"),
                Bed(BedOwnerType.Prisoner, slots: 2), Bed(BedOwnerType.Prisoner, slots: 2, owned: true),
                Bed(BedOwnerType.Prisoner, medical: true, defName: "HospitalBed")
            };

            // Colonist: one single and one double are counted, and the owned bed is skipped.
            // Slave: one regular and one hospital medical bed are counted, and the occupied one is
            // skipped. Prisoner: one double and one hospital medical bed are counted, and the
            // owned double is skipped.
            BedData data = new BedCounterLogic().CountBeds(beds.Select(bed => new RimWorldBedAdapter(bed)));

            Assert.Equal((1, 1, 2), (data.ColonistSingleUnowned, data.ColonistDoubleUnowned, data.ColonistTotalUnowned));
            Assert.Equal(0, data.ColonistMedicalTotal);
            Assert.Equal(0, data.SlaveTotalUnowned);
            Assert.Equal((1, 1, 2), (data.SlaveMedicalRegular, data.SlaveMedicalHospital, data.SlaveMedicalTotal));
            Assert.Equal((0, 1, 1), (data.PrisonerSingleUnowned, data.PrisonerDoubleUnowned, data.PrisonerTotalUnowned));
            Assert.Equal((0, 1, 1), (data.PrisonerMedicalRegular, data.PrisonerMedicalHospital, data.PrisonerMedicalTotal));
        }

        [Fact]
        public void LoadingViewLastsUntilARefreshAtTheSettingsIntervalAndComesBackAfterAnUnpause()
        {
            Game game = new Game();
            Run(game, Beds);
            // At two seconds the counts are expected at the 120th tick, half the default 240.
            CylaRaSettings.Instance.updateIntervalSeconds = 2f;

            Assert.Contains("Loading...", Run(game, "unpause", "tick 119", "gui"));
            Assert.Contains("1775,110  2 ▶", Run(game, "tick 1", "gui"));
            // Pausing brings back the Loading view, and the count starts again after unpausing: 1
            // tick plus 119 ticks gives the 120 needed.
            Assert.Contains("Loading...", Run(game, "pause", "gui", "unpause", "tick 1", "gui"));
            Assert.Contains("1775,110  2 ▶", Run(game, "tick 119", "gui"));
        }

        [Fact]
        public void DisabledCounterNeitherCountsNorDraws()
        {
            Game game = new Game();
            Run(game, Beds);
            CylaRaSettings.Instance.bedCounterEnabled = false;
            // While disabled, nothing at all is printed, not even the Loading view.
            Assert.Empty(Run(game, "unpause", "tick 240", "gui"));

            CylaRaSettings.Instance.bedCounterEnabled = true;
            // No count was made during the 240 disabled ticks, so turning the counter back on
            // shows Loading... first.
            Assert.Contains("Loading...", Run(game, "gui"));
        }

        [Fact]
        public void PanelIsDrawnOnTheCurrentMapOnly()
        {
            Game game = new Game();
            // This map's uniqueID is 1, while Find.CurrentMap is the game's map with uniqueID 0.
            BedCounterComponent otherMap = new BedCounterComponent(new Map { uniqueID = 1 });
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            // Event.current is set by hand because this GUI pass bypasses Game.SendEvent.
            Event.current = new Event { type = EventType.Repaint };

            otherMap.MapComponentOnGUI();

            Assert.Empty(output.ToString());
            Assert.Contains("Available Beds", Run(game, "gui"));
        }

        [Fact]
        public void PanelIsKeptOnScreenAndSnapsOnlyWithinTwentyPixels()
        {
            Game game = CountedGame();
            // The panel is 210 x 195 on a 1920 x 1080 screen.
            Assert.Contains("1710,885  Available Beds ▲", Run(game, "down 1800 70", "drag 5000 5000", "up 5000 5000", "gui"));
            // Grabbed 90,5 into the header, which now sits at 1710,885. The drop at 115,500 puts
            // the panel at 25,495, which is more than 20 px from the edge, so it does not snap.
            Assert.Contains("25,495  Available Beds ▲", Run(game, "down 1800 890", "drag 115 500", "up 115 500", "gui"));
        }
    }
}
