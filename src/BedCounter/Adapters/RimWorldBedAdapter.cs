/*
 * Wraps one of the game's beds and tells BedCounterLogic what it needs of it: the assignment its
 * owner type gives, whether it is medical, owned, occupied or a hospital bed, and whether it has
 * more than one sleeping slot.
 */
using System.Linq;
using RimWorld;

namespace CylaRa.BedCounter.Adapters
{
    /// <summary>
    /// Adapter from the game's Building_Bed to the bed counting logic
    /// </summary>
    public class RimWorldBedAdapter
    {
        private readonly Building_Bed bed;

        public RimWorldBedAdapter(Building_Bed bed)
        {
            this.bed = bed;
        }

        /// <summary>
        /// The assignment type for the bed's owner type.
        /// </summary>
        public AssignmentType Assignment => bed.ForOwnerType switch
        {
            BedOwnerType.Prisoner => AssignmentType.PrisonerType,
            BedOwnerType.Slave => AssignmentType.SlaveType,
            _ => AssignmentType.ColonistType
        };

        public bool IsMedical => bed.Medical;

        public bool HasOwner => bed.OwnersForReading.Any();

        public bool IsOccupied => bed.CurOccupants.Any();

        /// <summary>
        /// More than one sleeping slot makes a double bed.
        /// </summary>
        public bool IsDouble => bed.SleepingSlotsCount > 1;

        public bool IsHospitalBed => bed.def.defName == "HospitalBed";
    }
}
