/*
 * Writes a line to the game log once at startup to record that the mod loaded.
 */
using Verse;

namespace CylaRa.Core
{
    /// <summary>
    /// Static constructor to initialize the CylaRa mod
    /// </summary>
    [StaticConstructorOnStartup]
    public static class ModCore
    {
        static ModCore()
        {
            Log.Message("[CylaRa] Mod loaded successfully. Bed Counter active.");
        }
    }
}
