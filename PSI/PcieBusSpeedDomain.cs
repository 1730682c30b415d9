namespace PSI
{
    /// <summary>
    /// Bus speed of PCIe interface.
    /// </summary>
    public enum PcieBusSpeedDomain
    {
        /// <summary>
        /// Zero stays the default for an undetermined speed; generations start at two, so GEN1 is 2
        /// and the numeric value is not the generation number.
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// Unsupported bus speed.
        /// </summary>
        Unsupported = 1,
        /// <summary>
        /// 2.5 GT/s at 8b/10b encoding. Also known as “PCIe 1.0”.
        /// </summary>
        GEN1 = 2,
        /// <summary>
        /// 5 GT/s (GigaTransfers per Second) at 8b/10b encoding. Also known as “PCIe 2.0”.
        /// </summary>
        GEN2 = 3,
        /// <summary>
        /// 8 GT/s at 128b/130b encoding. Also known as “PCIe 3.0”.
        /// </summary>
        GEN3 = 4,
    }
}
