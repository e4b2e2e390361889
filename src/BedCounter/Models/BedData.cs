/*
 * Holds one refresh's bed counts for the panel. BedCounterLogic fills the parts; each total is
 * the sum of its two parts. Unowned beds split into Single and Double, free medical beds into
 * Regular and Hospital, each for colonists, slaves and prisoners. A new object is all zero.
 */
namespace CylaRa.BedCounter.Models
{
    /// <summary>
    /// Bed counts per assignment type
    /// </summary>
    public class BedData
    {
        // Unowned beds
        public int ColonistSingleUnowned { get; set; }
        public int ColonistDoubleUnowned { get; set; }
        public int SlaveSingleUnowned { get; set; }
        public int SlaveDoubleUnowned { get; set; }
        public int PrisonerSingleUnowned { get; set; }
        public int PrisonerDoubleUnowned { get; set; }

        public int ColonistTotalUnowned => ColonistSingleUnowned + ColonistDoubleUnowned;
        public int SlaveTotalUnowned => SlaveSingleUnowned + SlaveDoubleUnowned;
        public int PrisonerTotalUnowned => PrisonerSingleUnowned + PrisonerDoubleUnowned;

        // Free medical beds
        public int ColonistMedicalRegular { get; set; }
        public int ColonistMedicalHospital { get; set; }
        public int SlaveMedicalRegular { get; set; }
        public int SlaveMedicalHospital { get; set; }
        public int PrisonerMedicalRegular { get; set; }
        public int PrisonerMedicalHospital { get; set; }

        public int ColonistMedicalTotal => ColonistMedicalRegular + ColonistMedicalHospital;
        public int SlaveMedicalTotal => SlaveMedicalRegular + SlaveMedicalHospital;
        public int PrisonerMedicalTotal => PrisonerMedicalRegular + PrisonerMedicalHospital;
    }
}
