/*
 * Stand-in for the game's RimWorld namespace, not the game itself: a bed with what the mod's
 * adapter reads of it.
 */
using System.Collections.Generic;
using Verse;

namespace RimWorld
{
    public enum BedOwnerType { Colonist, Prisoner, Slave }

    public class Building_Bed : Building
    {
        public BedOwnerType ForOwnerType;
        public bool Medical;
        public int SleepingSlotsCount = 1;
        public List<Pawn> OwnersForReading = new List<Pawn>();
        public List<Pawn> CurOccupants = new List<Pawn>();
    }
}
