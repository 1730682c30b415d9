namespace PSI
{
    /// <summary>
    /// Enumeration of all possible DataModelReadinesses.
    /// </summary>
    public enum DataModelReadiness
    {
        /// <summary>
        /// Initial state before the data model has loaded.
        /// </summary>
        Initializing,
        Ready,
        Error
    }
}
