namespace PSI
{
    /// <summary>
    /// Bus width of PCIe interface.
    /// </summary>
    public enum PcieBusWidthDomain
    {
        /// <summary>
        /// Widths start at two, so X4 is 4 by coincidence only; the numeric value is never the lane
        /// count.
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// Unsupported bus width.
        /// </summary>
        Unsupported = 1,
        /// <summary>
        /// Supports one PCIe lane.
        /// </summary>
        X1 = 2,
        /// <summary>
        /// Supports two PCIe lanes.
        /// </summary>
        X2 = 3,
        /// <summary>
        /// Supports four PCIe lanes.
        /// </summary>
        X4 = 4,
    }
}
