/*
 * Stand-in for the game's Verse namespace, not the game itself: only the members that the mod and
 * the example program call. Mods, settings, maps and their components work as the mod expects;
 * loading mods and running ticks and GUI passes is left to the example program.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;

namespace Verse
{
    /// <summary>
    /// The game runs the static constructor of each class with this attribute once at start-up.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class StaticConstructorOnStartup : Attribute { }

    public static class Log
    {
        public static void Message(string text) => Console.WriteLine(text);
    }

    /// <summary>
    /// A mod's folder, with the package id read from its About/About.xml.
    /// </summary>
    public class ModContentPack
    {
        public string PackageId { get; }

        public ModContentPack(string rootDir)
        {
            PackageId = XElement.Load(Path.Combine(rootDir, "About", "About.xml")).Element("packageId")?.Value;
        }
    }

    public interface IExposable
    {
        void ExposeData();
    }

    public abstract class ModSettings : IExposable
    {
        public virtual void ExposeData() { }
    }

    public abstract class Mod
    {
        /// <summary>
        /// The folder that holds each mod's settings file, relative to the working directory.
        /// </summary>
        public static string ConfigFolder = "Config";

        private ModSettings modSettings;

        public ModContentPack Content { get; }

        protected Mod(ModContentPack content)
        {
            Content = content;
        }

        /// <summary>
        /// Loads the settings from the mod's file on the first call, or makes new ones when there
        /// is no file; later calls return the same object.
        /// </summary>
        public T GetSettings<T>() where T : ModSettings, new()
        {
            if (modSettings == null)
            {
                modSettings = new T();
                if (File.Exists(SettingsPath(typeof(T))))
                {
                    Scribe.LoadFrom(SettingsPath(typeof(T)), modSettings);
                }
            }
            return (T)modSettings;
        }

        public void WriteSettings()
        {
            if (modSettings == null) return;
            Directory.CreateDirectory(ConfigFolder);
            Scribe.SaveTo(SettingsPath(modSettings.GetType()), modSettings);
        }

        private string SettingsPath(Type type) =>
            Path.Combine(ConfigFolder, $"Mod_{Content.PackageId}_{type.Name}.xml");

        public virtual string SettingsCategory() => "";

        public virtual void DoSettingsWindowContents(Rect inRect) { }
    }

    public class ThingDef
    {
        public string defName;
    }

    public class Pawn { }

    public class Building
    {
        public ThingDef def = new ThingDef();
    }

    public class ListerBuildings
    {
        public List<Building> allBuildingsColonist = new List<Building>();

        public IEnumerable<T> AllBuildingsColonistOfClass<T>() where T : Building =>
            allBuildingsColonist.OfType<T>();
    }

    /// <summary>
    /// A map with its colony's buildings and one instance of each mod's map components; a save
    /// holds the components' own data.
    /// </summary>
    public class Map : IExposable
    {
        public int uniqueID;
        public ListerBuildings listerBuildings = new ListerBuildings();
        public List<MapComponent> components = new List<MapComponent>();

        public void ExposeData()
        {
            foreach (MapComponent component in components)
            {
                Scribe.Look(component, component.GetType().Name);
            }
        }
    }

    public abstract class MapComponent : IExposable
    {
        public Map map;

        protected MapComponent(Map map)
        {
            this.map = map;
        }

        public virtual void MapComponentTick() { }

        public virtual void MapComponentOnGUI() { }

        public virtual void ExposeData() { }
    }

    public class TickManager
    {
        public bool Paused;
    }

    public static class Find
    {
        public static TickManager TickManager = new TickManager();
        public static Map CurrentMap;
    }

    public static class UI
    {
        public static int screenWidth = 1920;
        public static int screenHeight = 1080;
    }
}
