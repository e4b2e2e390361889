/*
 * The example program: does the game's part for the mod, on the stand-in of stubs/. At start it
 * reads the mod's About/About.xml, creates its Mod subclass, runs each [StaticConstructorOnStartup]
 * class and makes a paused 1920x1080 map with one instance of each MapComponent subclass. Then it
 * reads commands from standard input, one a line (see README.md).
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using CylaRa.Core;
using RimWorld;
using UnityEngine;
using Verse;

namespace CylaRa.Example
{
    public static class Program
    {
        public static void Main()
        {
            Game game = new Game();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (Console.IsInputRedirected) Console.WriteLine("> " + line);
                game.Run(line);
            }
        }
    }

    /// <summary>
    /// The game's side: one mod, one current map, and the settings window when it is open.
    /// </summary>
    public class Game
    {
        private static readonly Rect SettingsWindow = new Rect(0f, 0f, 600f, 600f);
        private readonly Assembly modAssembly = typeof(CylaRaMod).Assembly;
        private readonly Mod mod;
        private Map map;
        private bool settingsOpen;

        public Game()
        {
            mod = new CylaRaMod(new ModContentPack(AppContext.BaseDirectory));
            foreach (Type type in modAssembly.GetTypes().Where(t => t.IsDefined(typeof(StaticConstructorOnStartup))))
            {
                RuntimeHelpers.RunClassConstructor(type.TypeHandle);
            }
            UI.screenWidth = 1920;
            UI.screenHeight = 1080;
            Find.TickManager.Paused = true;
            map = NewMap();
            Find.CurrentMap = map;
        }

        private Map NewMap()
        {
            Map newMap = new Map { uniqueID = 0 };
            newMap.components.AddRange(modAssembly.GetTypes()
                .Where(t => t.IsSubclassOf(typeof(MapComponent)) && !t.IsAbstract)
                .Select(t => (MapComponent)Activator.CreateInstance(t, newMap)));
            return newMap;
        }

        public void Run(string line)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) return;
            try
            {
                switch (words[0])
                {
                    case "bed": AddBed(words); break;
                    case "pause": Find.TickManager.Paused = true; break;
                    case "unpause": Find.TickManager.Paused = false; break;
                    case "tick": Tick(int.Parse(words[1])); break;
                    case "gui": SendEvent(EventType.Repaint, default); break;
                    case "down": SendEvent(EventType.MouseDown, Point(words)); break;
                    case "drag": SendEvent(EventType.MouseDrag, Point(words)); break;
                    case "up": SendEvent(EventType.MouseUp, Point(words)); break;
                    case "settings":
                        Console.WriteLine("Mod settings: " + mod.SettingsCategory());
                        settingsOpen = true;
                        break;
                    case "close":
                        mod.WriteSettings();
                        settingsOpen = false;
                        break;
                    case "save": Scribe.SaveTo(words[1], map); break;
                    case "load": Load(words[1]); break;
                    default: Console.WriteLine("Unknown command: " + words[0]); break;
                }
            }
            catch (Exception e) when (e is FormatException or ArgumentException or IndexOutOfRangeException or IOException)
            {
                Console.WriteLine($"Cannot run '{line}': {e.Message}");
            }
        }

        /// <summary>
        /// bed colonist|prisoner|slave SLOTS [owned] [medical] [hospital] [occupied]
        /// </summary>
        private void AddBed(string[] words)
        {
            Building_Bed bed = new Building_Bed
            {
                ForOwnerType = Enum.Parse<BedOwnerType>(words[1], true),
                SleepingSlotsCount = int.Parse(words[2]),
                Medical = words.Contains("medical")
            };
            bed.def.defName = words.Contains("hospital") ? "HospitalBed" : "Bed";
            if (words.Contains("owned")) bed.OwnersForReading.Add(new Pawn());
            if (words.Contains("occupied")) bed.CurOccupants.Add(new Pawn());
            map.listerBuildings.allBuildingsColonist.Add(bed);
        }

        /// <summary>
        /// The game runs ticks only while it is not paused.
        /// </summary>
        private void Tick(int count)
        {
            if (Find.TickManager.Paused)
            {
                Console.WriteLine("The game is paused: no ticks run.");
                return;
            }
            for (int i = 0; i < count; i++)
            {
                map.components.ForEach(component => component.MapComponentTick());
            }
        }

        private static Vector2 Point(string[] words) => new Vector2(
            float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));

        /// <summary>
        /// Sends one left-button or repaint event to the open settings window, else to the map.
        /// </summary>
        private void SendEvent(EventType type, Vector2 position)
        {
            Event.current = new Event { type = type, button = 0, mousePosition = position };
            if (settingsOpen)
            {
                mod.DoSettingsWindowContents(SettingsWindow);
                return;
            }
            map.components.ForEach(component => component.MapComponentOnGUI());
        }

        /// <summary>
        /// Loads a save into a new map with new components. The stand-in saves no buildings, so
        /// the map's beds are carried over.
        /// </summary>
        private void Load(string path)
        {
            Map loaded = NewMap();
            loaded.listerBuildings = map.listerBuildings;
            Scribe.LoadFrom(path, loaded);
            map = loaded;
            Find.CurrentMap = map;
        }
    }
}
