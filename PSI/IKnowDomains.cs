namespace PSI
{
    /// <summary>
    /// An interface to signal whether a table is a domain table.
    /// </summary>
    public interface IKnowDomains
    {
        /// <summary>
        /// Gets a value indicating this table is a domain
        /// </summary>
        bool IsDomainTable { get; }
    }
}
