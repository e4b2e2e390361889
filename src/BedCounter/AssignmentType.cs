namespace CylaRa.BedCounter;

/// <summary>
/// Abstract base record representing assignment types.
/// All types are immutable singletons used as type markers for extension methods.
/// </summary>
public abstract record AssignmentType
{
    // Private constructor prevents external instantiation
    private AssignmentType() { }

    /// <summary>
    /// Represents the Colonist assignment type.
    /// </summary>
    public sealed record Colonist : AssignmentType
    {
        // Private constructor - only instance is the singleton
        private Colonist() { }

        /// <summary>
        /// Singleton instance representing the Colonist assignment type.
        /// </summary>
        public static readonly Colonist Instance = new();
    }

    /// <summary>
    /// Represents the Prisoner assignment type.
    /// </summary>
    public sealed record Prisoner : AssignmentType
    {
        // Private constructor - only instance is the singleton
        private Prisoner() { }

        /// <summary>
        /// Singleton instance representing the Prisoner assignment type.
        /// </summary>
        public static readonly Prisoner Instance = new();
    }

    /// <summary>
    /// Represents the Slave assignment type.
    /// </summary>
    public sealed record Slave : AssignmentType
    {
        // Private constructor - only instance is the singleton
        private Slave() { }

        /// <summary>
        /// Singleton instance representing the Slave assignment type.
        /// </summary>
        public static readonly Slave Instance = new();
    }

    // Static type markers for convenient access
    /// <summary>
    /// Static accessor for the Colonist type instance.
    /// </summary>
    public static Colonist ColonistType => Colonist.Instance;

    /// <summary>
    /// Static accessor for the Prisoner type instance.
    /// </summary>
    public static Prisoner PrisonerType => Prisoner.Instance;

    /// <summary>
    /// Static accessor for the Slave type instance.
    /// </summary>
    public static Slave SlaveType => Slave.Instance;

    /// <summary>
    /// Gets an array of all assignment type instances for iteration.
    /// </summary>
    public static AssignmentType[] All => [ColonistType, PrisonerType, SlaveType];
}
