namespace PSI
{
    /// <summary>
    /// The rate at which PSI polls for changes.
    /// </summary>
    public enum PsiPollingRate
    {
        /// <summary>
        /// The default polling rate.
        /// </summary>
        Default,

        /// <summary>
        /// The maximum polling rate.
        /// </summary>
        Max,

        /// <summary>
        /// A high polling rate.
        /// </summary>
        High,

        /// <summary>
        /// A low polling rate.
        /// </summary>
        Low,

        /// <summary>
        /// Polling is turned off.
        /// </summary>
        Off
    }
}
