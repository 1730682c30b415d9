namespace PSI
{
    /// <summary>
    /// Interface for connection with the computer.
    /// </summary>
    public enum ConnectionInterfaceDomain
    {
        /// <summary>
        /// Zero is the default of an unassigned field, so an interface that was never determined
        /// reads as Unknown rather than Unsupported.
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// Unsupported connection interface.
        /// </summary>
        Unsupported = 1,
        /// <summary>
        /// Advanced host controller interface.
        /// </summary>
        Ahci = 2,
        /// <summary>
        /// NVM express host controller interface.
        /// </summary>
        Nvme = 3,
    }
}
