/*
 * Maps rows of the RaidWriteHoleMode DataTable to typed values and back. The DataRow constructor
 * checks the row and parses its string columns into enums, while CreateOrUpdate writes the current
 * property values into a DataSet after locating an existing row through Find. ControllerType,
 * RaidType and RaidWriteHoleMode together form the key used by Find and KeysMatch. UpdateNumber
 * must be set before CreateOrUpdate is called.
 */
namespace PSI
{
    using System;
    using System.Data;
    
    public class RaidWriteHoleModeData : PsiTableData
    {
        public const string TableName = "RaidWriteHoleMode";
        
        public RaidWriteHoleModeData()
        {
        }
        
        /// <summary>
        /// Rejects rows that are null, detached, deleted, tableless or from another table before
        /// keeping the row in Row.
        /// </summary>
        public RaidWriteHoleModeData(DataRow row)
        {
            if ((row == null))
            {
                throw new System.ArgumentNullException("row");
            }
            if ((row.RowState == DataRowState.Detached))
            {
                throw new System.ArgumentException("RowState cannot be \'Detached\'", "row");
            }
            if ((row.RowState == DataRowState.Deleted))
            {
                throw new System.ArgumentException("RowState cannot be \'Deleted\'", "row");
            }
            if ((row.Table == null))
            {
                throw new System.ArgumentException("Table cannot be null", "row");
            }
            if ((row.Table.TableName != TableName))
            {
                throw new System.ArgumentException(string.Format("DataRow of wrong table, expected \"RaidWriteHoleMode.\", but received \"{0}\"", row.Table.TableName));
            }
            this.Row = row;
            // Enum.Parse throws if the stored text is not a name of the enum; the mode is read
            // from the column whose name equals TableName.
            ControllerType = ((ControllerDomain)(Enum.Parse(typeof(ControllerDomain), (row["ControllerType"] as string))));
            RaidType = (row["RaidType"] as string);
            RaidWriteHoleMode = ((RaidWriteHoleDomain)(Enum.Parse(typeof(RaidWriteHoleDomain), (row[TableName] as string))));
        }
        
        public ControllerDomain ControllerType
        {
            get;
            set;
        }
        
        public string RaidType
        {
            get;
            set;
        }
        
        public RaidWriteHoleDomain RaidWriteHoleMode
        {
            get;
            set;
        }
        
        public int? UpdateNumber
        {
            get;
            set;
        }
        
        public DataRow CreateOrUpdate(DataSet datasetToUpdate)
        {
            DataRow ret = null;
            if ((datasetToUpdate == null))
            {
                throw new System.ArgumentNullException("datasetToUpdate");
            }
            if ((datasetToUpdate.Tables.Contains(TableName) == false))
            {
                throw new System.ArgumentException("datasetToUpdate missing table \"RaidWriteHoleMode.\"");
            }
            // Clone copies only the schema, so partialRow is a scratch row with the target's
            // columns that is never added to any table.
            DataTable table = datasetToUpdate.Tables[TableName].Clone();
            DataRow partialRow = table.NewRow();
            // Enums are stored by name; a value with no named member gives null from GetName.
            partialRow["ControllerType"] = System.Enum.GetName(typeof(ControllerDomain), ControllerType);
            partialRow["RaidType"] = RaidType;
            partialRow[TableName] = System.Enum.GetName(typeof(RaidWriteHoleDomain), RaidWriteHoleMode);
            // Value throws InvalidOperationException when UpdateNumber is null, before the DataSet
            // is changed.
            partialRow["UpdateNumber"] = this.UpdateNumber.Value;
            ret = Find(datasetToUpdate);
            if ((ret != null))
            {
                // An existing row is overwritten only when one of its three key columns differs
                // from the new values; then every column that is neither read-only nor
                // auto-increment is copied, UpdateNumber included.
                if (((((ret["ControllerType"] as string) != (partialRow["ControllerType"] as string)) 
                            || ((ret["RaidType"] as string) != (partialRow["RaidType"] as string)))
                            || ((ret[TableName] as string) != (partialRow[TableName] as string))))
                {
                    foreach (DataColumn column in datasetToUpdate.Tables[TableName].Columns)
                    {
                        if (((column.ReadOnly || column.AutoIncrement) == false))
                        {
                            ret[column] = partialRow[column.ColumnName];
                        }
                    }
                }
            }
            else
            {
                // With no match, a fresh row receives the same writable columns and is appended,
                // leaving auto-increment columns to the table.
                DataRow newRow = datasetToUpdate.Tables[TableName].NewRow();
                foreach (DataColumn column in datasetToUpdate.Tables[TableName].Columns)
                {
                    if (((column.ReadOnly || column.AutoIncrement) == false))
                    {
                        newRow[column] = partialRow[column.ColumnName];
                    }
                }
                datasetToUpdate.Tables[TableName].Rows.Add(newRow);
            }
            table.Clear();
            table.Dispose();
            table = null;
            partialRow = null;
            // Returns the matched, possibly updated row, or null when a new row was appended.
            return ret;
        }
        
        public DataRow Find(DataSet datasetToSearch)
        {
            if ((datasetToSearch == null))
            {
                throw new System.ArgumentNullException("datasetToSearch");
            }
            if ((datasetToSearch.Tables.Contains(TableName) == false))
            {
                throw new System.ArgumentException("datasetToSearch missing table \"RaidWriteHoleMode.\"");
            }
            // The key values go in the order ControllerType, RaidType, RaidWriteHoleMode and must
            // match the table's primary key columns; Rows.Find throws MissingPrimaryKeyException
            // if the table has none and returns null when nothing matches.
            object[] keys = new object[] {
                    ControllerType,
                    RaidType,
                    RaidWriteHoleMode};
            return datasetToSearch.Tables[TableName].Rows.Find(keys);
        }
        
        /// <summary>
        /// Compares the three key properties; an item of another type makes the cast throw, and a
        /// null item throws NullReferenceException.
        /// </summary>
        public override bool KeysMatch(PsiTableData item)
        {
            return (((ControllerType == ((RaidWriteHoleModeData)(item)).ControllerType) 
                        && (RaidType == ((RaidWriteHoleModeData)(item)).RaidType))
                        && (RaidWriteHoleMode == ((RaidWriteHoleModeData)(item)).RaidWriteHoleMode));
        }
    }
}
