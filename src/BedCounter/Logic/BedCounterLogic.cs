/*
 * Counts a map's beds for the panel. A bed that is not medical and has no owner is unowned for
 * its assignment: Single with one sleeping slot, Double with more. A medical bed with no occupant
 * is a free medical bed: Hospital when it is the hospital bed, Regular otherwise. Owned beds and
 * occupied medical beds are not counted.
 */
using System.Collections.Generic;
using CylaRa.BedCounter.Adapters;
using CylaRa.BedCounter.Models;

namespace CylaRa.BedCounter.Logic
{
    /// <summary>
    /// Turns a list of beds into BedData
    /// </summary>
    public class BedCounterLogic
    {
        public BedData CountBeds(IEnumerable<RimWorldBedAdapter> beds)
        {
            BedData data = new BedData();
            foreach (RimWorldBedAdapter bed in beds)
            {
                if (!bed.IsMedical && !bed.HasOwner)
                {
                    CountUnowned(data, bed.Assignment, bed.IsDouble);
                }
                else if (bed.IsMedical && !bed.IsOccupied)
                {
                    CountMedical(data, bed.Assignment, bed.IsHospitalBed);
                }
            }
            return data;
        }

        private static void CountUnowned(BedData data, AssignmentType assignment, bool isDouble)
        {
            switch (assignment)
            {
                case AssignmentType.Colonist:
                    if (isDouble) data.ColonistDoubleUnowned++; else data.ColonistSingleUnowned++;
                    break;
                case AssignmentType.Slave:
                    if (isDouble) data.SlaveDoubleUnowned++; else data.SlaveSingleUnowned++;
                    break;
                case AssignmentType.Prisoner:
                    if (isDouble) data.PrisonerDoubleUnowned++; else data.PrisonerSingleUnowned++;
                    break;
            }
        }

        private static void CountMedical(BedData data, AssignmentType assignment, bool isHospital)
        {
            switch (assignment)
            {
                case AssignmentType.Colonist:
                    if (isHospital) data.ColonistMedicalHospital++; else data.ColonistMedicalRegular++;
                    break;
                case AssignmentType.Slave:
                    if (isHospital) data.SlaveMedicalHospital++; else data.SlaveMedicalRegular++;
                    break;
                case AssignmentType.Prisoner:
                    if (isHospital) data.PrisonerMedicalHospital++; else data.PrisonerMedicalRegular++;
                    break;
            }
        }
    }
}
