namespace PSI
{
    using System;
    using System.ComponentModel;
    using System.Data;

    /// <summary>
    /// One row per storage feature, with an IsPresent flag telling
    /// whether that feature is present.
    /// </summary>
    public class StorageFilterData : PsiTableData
    {
        /// <summary>
        /// Table Name for DataTable definition in the FileSpecs class.
        /// </summary>
        public const string TableName = "StorageFilter";

        /// <summary>
        /// Initializes a new instance of the StorageFilterData class.
        /// </summary>
        public StorageFilterData()
        {
        }

        /// <summary>
        /// Initializes a new instance of the StorageFilterData class from an existing DataRow.
        /// </summary>
        /// <param name="row">The DataRow to copy from.</param>
        public StorageFilterData(DataRow row)
        {
            // Every check below throws before any property is assigned, so a rejected row never
            // leaves a half-built object.
            if (row == null)
            {
                throw new ArgumentNullException("row");
            }

            // A detached row has no table to check, and a deleted row throws when its current
            // values are read, so both are refused before the column reads below.
            if (row.RowState == DataRowState.Detached)
            {
                throw new ArgumentException("RowState cannot be 'Detached'", "row");
            }

            if (row.RowState == DataRowState.Deleted)
            {
                throw new ArgumentException("RowState cannot be 'Deleted'", "row");
            }
            
            if (row.Table == null)
            {
                throw new ArgumentException("Table cannot be null", "row");
            }
            
            // The name match is exact and case-sensitive; a row from a table with the same columns
            // but another name is still refused.
            if (row.Table.TableName != TableName)
            {
                throw new ArgumentException(
                    string.Format("DataRow of wrong table, expected \"StorageFilter.\", but received \"{0}\"", row.Table.TableName));
            }
            
            this.Row = row;
            // Feature is stored as the enum's name, not its number. Enum.Parse throws if the cell
            // holds null or a name that StorageFilterDomain does not define.
            this.Feature = (StorageFilterDomain)Enum.Parse(typeof(StorageFilterDomain), row["Feature"] as string);
            // This cast throws if IsPresent holds DBNull.
            this.IsPresent = (bool)row["IsPresent"];
            this.UpdateNumber = row.IsNull("UpdateNumber") ? (int?)null : (int?)row["UpdateNumber"];
        }
    
        /// <summary>
        /// Gets or sets the current value of Feature.
        /// </summary>
        public StorageFilterDomain Feature { get; set; }

        /// <summary>
        /// Gets or sets the current value of IsPresent.
        /// </summary>
        public bool IsPresent { get; set; }

        /// <summary>
        /// Gets or sets the current value of UpdateNumber.
        /// </summary>
        public int? UpdateNumber { get; set; }

        /// <summary>
        /// Update the DataRow that matches the current attribute values.
        /// </summary>
        /// <param name="datasetToUpdate">DataSet to update.</param>
        /// <returns>The updated row if found, else null.</returns>
        public DataRow CreateOrUpdate(DataSet datasetToUpdate)
        {
            DataRow rowFound = null;
            if (datasetToUpdate == null)
            {
                throw new ArgumentNullException("datasetToUpdate");
            }

            if (!datasetToUpdate.Tables.Contains(TableName))
            {
                throw new ArgumentException("datasetToUpdate missing table \"StorageFilter.\"");
            }

            // The clone copies only the schema, so the candidate row is built in a separate table
            // and never touches the target until its values are copied across.
            DataTable tableTemplate = datasetToUpdate.Tables[TableName].Clone();
            DataRow candidateRow = tableTemplate.NewRow();
            candidateRow["Feature"] = Enum.GetName(typeof(StorageFilterDomain), this.Feature);
            candidateRow["IsPresent"] = this.IsPresent;
            // UpdateNumber.Value throws when UpdateNumber is null, so it must be set before this
            // call; an object built from a row has the row's.
            candidateRow["UpdateNumber"] = this.UpdateNumber.Value;

            // Find the row
            rowFound = this.Find(datasetToUpdate);
            // Feature is the key used to find the row, so in practice only an IsPresent change
            // rewrites it. When nothing differs the row is left alone and keeps its old
            // UpdateNumber.
            if (rowFound != null)
            {
                // Update all columns if anything has been changed
                if (rowFound["Feature"] as string != candidateRow["Feature"] as string
                    || (bool)rowFound["IsPresent"] != (bool)candidateRow["IsPresent"])
                {
                    foreach (DataColumn column in datasetToUpdate.Tables[TableName].Columns)
                    {
                        // Read-only and auto-increment columns are skipped because assigning to
                        // them throws on a live row.
                        if ((!column.ReadOnly) && (!column.AutoIncrement))
                        {
                            rowFound[column] = candidateRow[column.ColumnName];
                        }
                    }
                }
            }
            else
            {
                // Create row from scratch with default data,
                DataRow newDataRow = datasetToUpdate.Tables[TableName].NewRow();

                // Insert values from the candidate row
                foreach (DataColumn column in datasetToUpdate.Tables[TableName].Columns)
                {
                    // The same columns are skipped on insert, so they keep the defaults that
                    // NewRow gave the new row.
                    if ((!column.ReadOnly) && (!column.AutoIncrement))
                    {
                        newDataRow[column] = candidateRow[column.ColumnName];
                    }
                }

                // Add the new row into the table
                datasetToUpdate.Tables[TableName].Rows.Add(newDataRow);
            }

            // No connection to DataSet, dispose of candidate row
            tableTemplate.Clear();
            tableTemplate.Dispose();
            tableTemplate = null;
            candidateRow = null;
            // This returns the row that existed before the call, so it is null after an insert
            // even though a row was added.
            return rowFound;
        }

        /// <summary>
        /// Find the DataRow that matches the current key values.  Null if not found.
        /// </summary>
        /// <param name="datasetToSearch">Dataset to search for matching Row.</param>
        /// <returns>The matching row if found, else null.</returns>
        public DataRow Find(DataSet datasetToSearch)
        {
            if (datasetToSearch == null)
            {
                throw new ArgumentNullException("datasetToSearch");
            }
            
            if (!datasetToSearch.Tables.Contains(TableName))
            {
                throw new ArgumentException("datasetToSearch missing table \"StorageFilter.\"");
            }

            // The key is the enum value, while the column holds its name; the lookup relies on the
            // table's primary key being Feature, and Rows.Find throws if the table has no primary
            // key.
            Object[] primaryKey = new Object[] 
            { 
                this.Feature
            };
            
            return datasetToSearch.Tables[TableName].Rows.Find(primaryKey);
        }

        /// <summary>
        /// Check to see if the item being passed in has the same key attributes
        /// as the current object.
        /// </summary>
        /// <param name="item">the object to be compared.</param>
        /// <returns>true if the key attributes match, else false. </returns>
        public override bool KeysMatch(PsiTableData item)
        {
            // The cast throws when the item is not a StorageFilterData, and a null item throws on
            // the member access.
            return this.Feature == ((StorageFilterData)item).Feature;
        }
    }
}
