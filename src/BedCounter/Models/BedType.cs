/*
 * Picks the colour of a panel row in BedCounterComponent.GetColorForBedType.
 */
namespace CylaRa.BedCounter.Models
{
    /// <summary>
    /// Bed categories shown in the panel
    /// </summary>
    public enum BedType
    {
        Colonist,
        Prisoner,
        Medical,
        Slave
    }
}
