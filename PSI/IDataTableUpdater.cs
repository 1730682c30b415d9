namespace PSI
{
    using System.Collections.Generic;
    using System.Data;

    /// <summary>
    /// Interface defining the methods that provide data to be stored in the static database.
    /// </summary>
    public interface IDataTableUpdater
    {
        /// <summary>
        /// Updates the data table.
        /// </summary>
        IEnumerable<DataRow> UpdateDataTable(int updateId, DataSet staticSystemDataSet, Dictionary<int, object> systemState);

        /// <summary>
        /// Name of the table in the static dataset that this updater writes.
        /// </summary>
        string TableNameInstance { get; }
    }
}
