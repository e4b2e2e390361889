/*
 * Drives the example program's Game with the same text commands a person types and checks the
 * printed screen lines. Run swaps Console.Out for a fresh writer, so each call returns only what
 * its own commands printed. Tests must not run at once because they share Console.Out,
 * Mod.ConfigFolder, the Find statics and CylaRaSettings.Instance. CountedGame builds the shared
 * five-bed map and ticks it until the panel shows counts.
 */
using System;
using System.Diagnostics;
using System.IO;
using CylaRa.Example;
using CylaRa.Settings;
using Verse;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CylaRa.Tests
{
    /// <summary>
    /// One test a job of ../shared/JOBS.md, run through the example program as a person runs it.
    /// </summary>
    public class JobTests
    {
        // Two free single colonist beds, a free double prisoner bed, an owned slave bed, a free hospital bed.
        internal static readonly string[] Beds =
        {
            "bed colonist 1", "bed colonist 1", "bed prisoner 2", "bed slave 1 owned", "bed colonist 1 medical hospital"
        };

        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets an empty settings folder and
        /// starts with no settings file.
        /// </summary>
        public JobTests()
        {
            Mod.ConfigFolder = Directory.CreateTempSubdirectory().FullName;
        }

        /// <summary>
        /// Runs the commands and returns what they printed.
        /// </summary>
        internal static string Run(Game game, params string[] commands)
        {
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            foreach (string command in commands) game.Run(command);
            return output.ToString();
        }

        internal static Game CountedGame()
        {
            Game game = new Game();
            Run(game, Beds);
            // The panel still shows Loading... after 239 ticks and shows counts from the 240th on.
            Run(game, "unpause", "tick 240");
            return game;
        }

        [Fact]
        public void ModLoadLogsItsLineAtStart()
        {
            // Runs as a separate process so that the start-up log line is the first output. With
            // the default relative Config folder, the working directory keeps any settings file
            // inside the temporary folder.
            ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "CylaRa.Example.dll"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                WorkingDirectory = Mod.ConfigFolder
            };
            using Process example = Process.Start(start);
            example.StandardInput.WriteLine("gui");
            // Closing input makes ReadLine return null, which ends Main's loop, so ReadToEnd can
            // return and the process can exit.
            example.StandardInput.Close();
            string output = example.StandardOutput.ReadToEnd();
            example.WaitForExit();

            Assert.StartsWith("[CylaRa] Mod loaded successfully. Bed Counter active.", output);
            Assert.Contains("Loading...", output);
        }

        [Fact]
        public void SettingsWindowEditsAreWrittenOnCloseAndLoadedAtTheNextStart()
        {
            Game game = new Game();
            // The interval slider runs from x 0 to 600 at y 86; the red one at y 215; the checkbox at y 36.
            string output = Run(game, "settings", "down 300 90", "down 300 220", "gui", "close");
            Assert.Contains("Mod settings: CylaRa", output);
            Assert.Contains("0,66  Update Interval: 30.5 seconds", output);
            Assert.Contains("0,195  Red: 127", output);
            // The preview box mixes the new red of 0.5 with green and blue still at 1.
            Assert.Contains("0,169  box 60x20  [color 0.5 1 1 1]", output);

            // A new Game builds a new mod, whose settings are loaded from the file written by
            // close.
            game = new Game();
            Assert.Equal(30.5f, CylaRaSettings.Instance.updateIntervalSeconds);
            Assert.Equal(0.5f, CylaRaSettings.Instance.titleColorR);

            // The click at y 40 falls in the checkbox's 24 px row from y 36 and turns the counter
            // off, which hides the interval slider. The click at y 340 is expected to bring red
            // back to 1.
            output = Run(game, "settings", "up 10 340", "up 10 40", "gui", "close");
            Assert.Contains("Enable Bed Counter  [ ]", output);
            Assert.DoesNotContain("Update Interval", output);

            new Game();
            Assert.False(CylaRaSettings.Instance.bedCounterEnabled);
            Assert.Equal(1f, CylaRaSettings.Instance.titleColorR);
        }

        [Fact]
        public void BedsAreCountedAfterTheIntervalAndDrawnOnThePanel()
        {
            Game game = new Game();
            Run(game, Beds);
            Assert.Contains("1700,90  Loading...", Run(game, "unpause", "tick 239", "gui"));

            // Setting blue to zero while red and green stay at 1 turns the title yellow.
            CylaRaSettings.Instance.titleColorB = 0f;
            string output = Run(game, "tick 1", "gui");
            Assert.Contains("1700,60  Available Beds ▲  [color 1 1 0 1]", output);
            Assert.Contains("1775,110  2 ▶", output);                // unowned colonist
            // The slave bed is owned, so the slave row counts 0 and is drawn in red without an
            // arrow.
            Assert.Contains("1754,130  0  [color 1 0 0 1]", output); // unowned slave
            Assert.Contains("1775,150  1 ▶", output);                // unowned prisoner
            Assert.Contains("1775,190  1 ▶", output);                // free medical colonist
        }

        [Fact]
        public void ClickingARowWithBedsExpandsIt()
        {
            Game game = CountedGame();
            // Each expanded row pushes the rows below it down by 20 px.
            string output = Run(game, "up 1720 115", "up 1720 175", "up 1720 235", "gui");
            Assert.Contains("1736,130  2 Single", output);
            Assert.Contains("1736,190  1 Double", output);
            Assert.Contains("1736,250  1 Hospital", output);
        }

        [Fact]
        public void HeaderDragsSnapsAndCollapsesOnClick()
        {
            Game game = CountedGame();
            // Pressed 100 px into the header and released with the panel at x 12: it snaps to 0.
            string output = Run(game, "down 1800 70", "drag 800 270", "drag 112 270", "up 112 270", "gui");
            Assert.Contains("0,260  Available Beds ▲", output);

            // The mouse moves only 2 px between press and release, so this counts as a click and
            // collapses the panel.
            output = Run(game, "down 100 270", "up 102 272", "gui");
            Assert.Contains("0,260  Available Beds ▼", output);
            Assert.DoesNotContain("Unowned", output);
        }

        [Fact]
        public void PanelPlaceAndCollapseAreSavedWithTheMap()
        {
            string save = Path.Combine(Mod.ConfigFolder, "map.xml");
            Game game = CountedGame();
            Run(game, "down 1800 70", "drag 112 270", "up 112 270", "down 100 270", "up 100 270", "save " + save);

            string output = Run(game, "load " + save, "gui");
            Assert.Contains("0,260  Available Beds ▼", output);

            // The component's element is present but holds no values, so each one falls back to
            // its default, which puts the panel back at its starting place and expanded.
            File.WriteAllText(save, "<savedata><BedCounterComponent /></savedata>");
            output = Run(game, "load " + save, "gui");
            Assert.Contains("1700,60  Available Beds ▲", output);
        }
    }
}
