namespace PSI
{
    /// <summary>
    /// Type of connection with the computer.
    /// </summary>
    public enum ConnectionTypeDomain
    {
        /// <summary>
        /// Zero is the default value, so a type that was never set reads as None; Unsupported marks
        /// a connection that was detected but not handled.
        /// </summary>
        None = 0,
        /// <summary>
        /// Unsupported connection type.
        /// </summary>
        Unsupported = 1,
        /// <summary>
        /// Serial ATA. Also known as “eSATA”.
        /// </summary>
        Sata = 2,
        /// <summary>
        /// Peripheral Component Interconnect Express. Also known as “PCI Express”, or “PCIe”;
        /// not related to the “PCI” hardware interface for expansion cards.
        /// </summary>
        Pcie = 3,
    }
}
