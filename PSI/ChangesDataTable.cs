/*
 * Builds a flat change log from the pending edits in a DataSet, one row per added or deleted
 * record and one per changed column of a modified record. Create reads the highest-numbered row of
 * the "Updates" table first, then walks every other non-domain table and stamps each entry with
 * that update's number, reason and time. The source DataRow is stored alongside each entry so
 * callers can reach the record itself. A null dataset yields an empty table, while an "Updates"
 * table with no rows yields null.
 */
using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;

namespace PSI
{
    public class ChangesDataTable : DataTable
    {
        /// <summary>
        /// Private so instances come only from Create; the columns are fixed here and Create fills
        /// them by name.
        /// </summary>
        private ChangesDataTable()
            : base("Changes")
        {
            this.Columns.AddRange(new System.Data.DataColumn[]
            {
                new System.Data.DataColumn("TableName", typeof(string)),
                new System.Data.DataColumn("ColumnName", typeof(string)),
                new System.Data.DataColumn("RowState", typeof(System.Data.DataRowState)),
                new System.Data.DataColumn("OldValue", typeof(object)),
                new System.Data.DataColumn("NewValue", typeof(object)),
                new System.Data.DataColumn("UpdateNumber", typeof(int)),
                new System.Data.DataColumn("Reason", typeof(string)),
                new System.Data.DataColumn("Timestamp", typeof(DateTime)),
                new System.Data.DataColumn("DataRow", typeof(object)),
            });
        }

        /// <summary>
        /// The dataset must hold an "Updates" table with int UpdateNumber, DateTime UpdateTime and
        /// string UpdateReason columns, since they are indexed and cast without checks.
        /// </summary>
        public static ChangesDataTable Create(DataSet dataset)
        {
            ChangesDataTable result = new ChangesDataTable();
            if (dataset != null)
            {
                // Sorting by UpdateNumber and taking the last row picks the highest number, not
                // the last row inserted: numbers 3, 7, 5 give the row with 7.
                DataRow row = dataset.Tables["Updates"].Rows.Cast<DataRow>().OrderBy(dataRow => (int)dataRow["UpdateNumber"]).LastOrDefault();

                if (row == null)
                {
                    return null;
                }

                int updateNumber = (int)row["UpdateNumber"];
                DateTime updateTime = (DateTime)row["UpdateTime"];
                string updateReason = (string)row["UpdateReason"];

                foreach (DataTable table in dataset.Tables)
                {
                    // Only tables that implement IKnowDomains and report IsDomainTable false are
                    // logged, so domain lookup tables and the "Updates" table itself never produce
                    // entries.
                    if ((table != null) && (table is IKnowDomains) && (!((IKnowDomains)table).IsDomainTable) && (!(table.TableName == "Updates")))
                    {
                        foreach (DataRow dataRow in table.Rows)
                        {
                            switch (dataRow.RowState)
                            {
                                // Added and Deleted rows get a single entry with no column or
                                // values, since a deleted row has no Current version to read;
                                // Unchanged and Detached rows match no case and are skipped.
                                case DataRowState.Added:
                                case DataRowState.Deleted:
                                    DataRow changeRow = result.NewRow();
                                    changeRow["TableName"] = table.TableName;
                                    changeRow["ColumnName"] = DBNull.Value;
                                    changeRow["RowState"] = dataRow.RowState;
                                    changeRow["OldValue"] = DBNull.Value;
                                    changeRow["NewValue"] = DBNull.Value;
                                    changeRow["UpdateNumber"] = updateNumber;
                                    changeRow["Reason"] = updateReason;
                                    changeRow["Timestamp"] = updateTime;
                                    changeRow["DataRow"] = dataRow;
                                    result.Rows.Add(changeRow);
                                    break;

                                case DataRowState.Modified:
                                    // Both versions are needed to read old and new values below; a
                                    // modified row lacking either adds nothing.
                                    if (dataRow.HasVersion(DataRowVersion.Original) && dataRow.HasVersion(DataRowVersion.Current))
                                    {
                                        foreach (DataColumn dataColumn in table.Columns)
                                        {
                                            // UpdateNumber is left out because it is bookkeeping
                                            // that changes with every update rather than data.
                                            if (dataColumn.ColumnName != "UpdateNumber")
                                            {
                                                changeRow = result.NewRow();
                                                changeRow["TableName"] = table.TableName;
                                                changeRow["ColumnName"] = dataColumn.ColumnName;
                                                changeRow["RowState"] = dataRow.RowState;
                                                changeRow["OldValue"] = dataRow[dataColumn, DataRowVersion.Original];
                                                changeRow["NewValue"] = dataRow[dataColumn, DataRowVersion.Current];
                                                changeRow["UpdateNumber"] = updateNumber;
                                                changeRow["Reason"] = updateReason;
                                                changeRow["Timestamp"] = updateTime;
                                                changeRow["DataRow"] = dataRow;
                                                // Values are compared as text, so an unchanged
                                                // column is dropped and so is any pair whose strings
                                                // match, such as DBNull and an empty string, which
                                                // both give "".
                                                if (changeRow["OldValue"].ToString() != changeRow["NewValue"].ToString())
                                                {
                                                    result.Rows.Add(changeRow);
                                                }
                                            }
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                }
            }
            // Holds only the entries found; if no table had pending changes it is empty but not
            // null.
            return result;
        }
    }
}
