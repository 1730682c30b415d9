namespace StorageCommon
{
    /// <summary>
    /// Unknown,
    /// PortMultiplier,
    /// Expander
    /// </summary>
    public enum RoutingDeviceTypeDomain
    {
        /// <summary>
        /// Zero is Unknown, so a default or unset value reads as Unknown; later members count up
        /// from here.
        /// </summary>
        Unknown = 0,
        PortMultiplier,
        Expander
    }
}
