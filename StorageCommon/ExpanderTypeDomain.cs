namespace StorageCommon
{
    /// <summary>
    /// Unknown,
    /// EdgeExpander,
    /// FanoutExpander
    /// </summary>
    public enum ExpanderTypeDomain
    {
        /// <summary>
        /// Zero is Unknown, so an uninitialized value means Unknown; later members count up from
        /// here.
        /// </summary>
        Unknown = 0,
        EdgeExpander,
        FanoutExpander
    }
}
