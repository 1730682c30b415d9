/*
 * Copies per-disk identify data from the system state into the "ValDiskIdentifyData" table of a
 * DataSet, one row per DeviceID, and can read such a row back into an object. UpdateDataTable
 * walks every managed_ValDiskIdentifyData item, loads its values into this same instance's
 * properties and then calls CreateOrUpdate, so the instance works as a reused buffer and
 * afterwards holds the values of the last disk processed. CreateOrUpdate fills a staging row in a
 * schema-only clone of the table, asks Find for the existing row by primary key, and then either
 * overwrites that row when any compared column differs or adds a new one. UpdateNumber must hold a
 * value before CreateOrUpdate runs, because its Value is read unconditionally.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using PsiData;
using StorageCommon;


namespace PSI
{
    /// <summary>
    /// Validation Disk Identify Data.
    /// </summary>
    public class ValDiskIdentifyDataData : PsiTableData, IDataTableUpdater
    {
        /// <summary>
        /// Common table name.
        /// This is the "Validation Disk Identify Data" table's name used in the static dataset.
        /// </summary>
        public const string TableName = "ValDiskIdentifyData";

        #region Update data table method
        /// <summary>
        /// Update the table from the system state.
        /// </summary>
        /// <param name="updateId">update number</param>
        /// <param name="staticSystemDataSet">Static dataset used to read and write data.</param>
        /// <param name="systemState">System Data Model Instance.</param>
        /// <returns>List of DataRows.</returns>
        public IEnumerable<DataRow> UpdateDataTable(int updateId, DataSet staticSystemDataSet, Dictionary<int, object> systemState)
        {
            // The returned list holds one entry, the added or existing row, per disk found in the
            // system state and is empty when there are none.
            List<DataRow> rowsReturn = new List<DataRow>();

            //
            // Update each Disk's Identify Data.
            //
            foreach (managed_ValDiskIdentifyData  diskIdentifyData in
                PsiSystemDataModel.GetItemsFromSystemState<managed_ValDiskIdentifyData>(systemState.Values))
            {
                // EndDeviceHandle becomes the key; if two items in one pass share a handle, both
                // map to the same row, the later values win, and that row appears twice in the
                // returned list.
                DeviceID = diskIdentifyData.EndDeviceHandle;
                AdvancedPowerManagedEnabled = diskIdentifyData.AdvancedPowerManagedEnabled;
                AdvancedPowerManagementLevel = diskIdentifyData.AdvancedPowerManagementLevel;
                AdvancedPowerManagementSupported = diskIdentifyData.AdvancedPowerManagementSupported;
                AsyncNotification = diskIdentifyData.AsyncNotification;
                DeterminateTrimSupported = diskIdentifyData.DeterminateTrimSupported;
                DeviceSleepSupported = diskIdentifyData.DeviceSleepSupported;
                DeviceSleepEnabled = diskIdentifyData.DeviceSleepEnabled;
                DipmEnabled = diskIdentifyData.DipmEnabled;
                DipmSupported = diskIdentifyData.DipmSupported;
                FuaSupported = diskIdentifyData.FuaSupported;
                HipmSupported = diskIdentifyData.HipmSupported;
                HpaSupported = diskIdentifyData.HpaSupported;
                HybridHintingSupported = diskIdentifyData.HybridHintingSupported;
                HybridHintingEnabled = diskIdentifyData.HybridHintingEnabled;
                Ieee1667Supported = diskIdentifyData.Ieee1667Supported;
                Lba48Supported = diskIdentifyData.Lba48Supported;
                MaxLba = diskIdentifyData.MaxLba;
                PasswordProtected = diskIdentifyData.PasswordProtected;
                PuisEnabled = diskIdentifyData.PuisEnabled;
                PuisSupported = diskIdentifyData.PuisSupported;
                ReturnsZeroTrimSupported = diskIdentifyData.ReturnsZeroTrimSupported;
                TrimEnabled = diskIdentifyData.TrimEnabled;
                TrimSupported = diskIdentifyData.TrimSupported;
                TrustedComputingFeatureSetSupported = diskIdentifyData.TrustedComputingFeatureSetSupported;
                WriteUnc = diskIdentifyData.WriteUnc;
                NcqSupported = diskIdentifyData.NcqSupported;
                // Each pass sets UpdateNumber here, which keeps CreateOrUpdate from throwing; a
                // caller that uses CreateOrUpdate directly has to set it first.
                UpdateNumber = updateId;

                // CreateOrUpdate reads the properties at the moment of the call, so every
                // assignment above has to come before it; the row it returns is the table's own
                // row, not a copy.
                rowsReturn.Add(CreateOrUpdate(staticSystemDataSet));
            }
            // The list is empty when the system state holds no identify-data items, and no rows
            // are removed for disks that are no longer present.
            return rowsReturn;
        }
        #endregion

        #region Additional PsiTableData Abstract Members
        /// <inheritdoc/>
        public override string TableNameInstance
        {
            // Returns the same constant used by Find, CreateOrUpdate and the row constructor's
            // table check, so all of them address one table.
            get { return TableName; }
        }
        #endregion

        #region Instance Partial Methods

        /// <inheritdoc/>
        public override string Key
        {
            // Names the same single column that Find searches by and KeysMatch compares.
            get { return "DeviceID"; }
        }
        #endregion

        #region Constuctors
        /// <summary>
        /// Initializes a new instance of the <see cref="ValDiskIdentifyDataData"/> class.
        /// </summary>
        public ValDiskIdentifyDataData()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ValDiskIdentifyDataData"/> class.
        /// </summary>
        /// <param name="row">Data Row.</param>
        public ValDiskIdentifyDataData(DataRow row)
        {
            // The checks run in this order: null, Detached, Deleted, no owning table, then wrong
            // table name. Any failure throws an ArgumentException or ArgumentNullException before
            // any property is set.
            if(row == null) throw new System.ArgumentNullException("row");
            if(row.RowState == DataRowState.Detached) throw new System.ArgumentException("RowState cannot be 'Detached'", "row");
            if(row.RowState == DataRowState.Deleted) throw new System.ArgumentException("RowState cannot be 'Deleted'", "row");
            if(row.Table == null) throw new System.ArgumentException("Table cannot be null", "row");
            if(row.Table.TableName != TableName) throw new System.ArgumentException(string.Format("DataRow of wrong table, expected \"ValDiskIdentifyData.\", but received \"{0}\"", row.Table.TableName));

            // Keeps a reference to the source row in the base class; the values below are copied
            // into properties and later edits to the row do not flow back into them.
            Row = row;
            var ts_row = new TypeSafeRow(row);

            // Each Field<T> type has to match the column's stored type: uint for DeviceID, ushort
            // for the power management level, ulong for MaxLba and bool for the rest. UpdateNumber
            // is not read here, so it stays null until it is set.
            this.DeviceID = ts_row.Field<uint>("DeviceID"); 
            this.AdvancedPowerManagedEnabled = ts_row.Field<bool>("AdvancedPowerManagedEnabled"); 
            this.AdvancedPowerManagementLevel = ts_row.Field<ushort>("AdvancedPowerManagementLevel"); 
            this.AdvancedPowerManagementSupported = ts_row.Field<bool>("AdvancedPowerManagementSupported"); 
            this.AsyncNotification = ts_row.Field<bool>("AsyncNotification"); 
            this.DeterminateTrimSupported = ts_row.Field<bool>("DeterminateTrimSupported"); 
            this.DeviceSleepSupported = ts_row.Field<bool>("DeviceSleepSupported"); 
            this.DeviceSleepEnabled = ts_row.Field<bool>("DeviceSleepEnabled"); 
            this.DipmEnabled = ts_row.Field<bool>("DipmEnabled"); 
            this.DipmSupported = ts_row.Field<bool>("DipmSupported"); 
            this.FuaSupported = ts_row.Field<bool>("FuaSupported"); 
            this.HipmSupported = ts_row.Field<bool>("HipmSupported"); 
            this.HpaSupported = ts_row.Field<bool>("HpaSupported"); 
            this.HybridHintingSupported = ts_row.Field<bool>("HybridHintingSupported"); 
            this.HybridHintingEnabled = ts_row.Field<bool>("HybridHintingEnabled"); 
            this.Ieee1667Supported = ts_row.Field<bool>("Ieee1667Supported"); 
            this.Lba48Supported = ts_row.Field<bool>("Lba48Supported"); 
            this.MaxLba = ts_row.Field<ulong>("MaxLba"); 
            this.PasswordProtected = ts_row.Field<bool>("PasswordProtected"); 
            this.PuisEnabled = ts_row.Field<bool>("PuisEnabled"); 
            this.PuisSupported = ts_row.Field<bool>("PuisSupported"); 
            this.ReturnsZeroTrimSupported = ts_row.Field<bool>("ReturnsZeroTrimSupported"); 
            this.TrimEnabled = ts_row.Field<bool>("TrimEnabled"); 
            this.TrimSupported = ts_row.Field<bool>("TrimSupported"); 
            this.TrustedComputingFeatureSetSupported = ts_row.Field<bool>("TrustedComputingFeatureSetSupported"); 
            this.WriteUnc = ts_row.Field<bool>("WriteUnc"); 
            this.NcqSupported = ts_row.Field<bool>("NcqSupported"); 
        }
        #endregion
        #region SetID Method.
        /// <summary>
        /// Set the stored procedure output parameter.
        /// </summary>
        /// <param name="input">the value read back out of the parameter after a stored procedure call</param>
        public override void SetID(object input)
        {
            // Unboxing with (uint) needs a boxed uint exactly; a boxed int such as 5 throws
            // InvalidCastException even though the number would fit.
            this.DeviceID = (uint) input;
        }
        #endregion

        #region Columns 
        
        /// <summary>
        /// DeviceID property.
        /// </summary>
        public uint DeviceID { get; set; } 
        /// <summary>
        /// AdvancedPowerManagedEnabled property.
        /// </summary>
        public bool AdvancedPowerManagedEnabled { get; set; } 
        /// <summary>
        /// AdvancedPowerManagementLevel property.
        /// </summary>
        public ushort AdvancedPowerManagementLevel { get; set; } 
        /// <summary>
        /// AdvancedPowerManagementSupported property.
        /// </summary>
        public bool AdvancedPowerManagementSupported { get; set; } 
        /// <summary>
        /// AsyncNotification property.
        /// </summary>
        public bool AsyncNotification { get; set; } 
        /// <summary>
        /// DeterminateTrimSupported property.
        /// </summary>
        public bool DeterminateTrimSupported { get; set; } 
        /// <summary>
        /// DeviceSleepSupported property.
        /// </summary>
        public bool DeviceSleepSupported { get; set; } 
        /// <summary>
        /// DeviceSleepEnabled property.
        /// </summary>
        public bool DeviceSleepEnabled { get; set; } 
        /// <summary>
        /// DipmEnabled property.
        /// </summary>
        public bool DipmEnabled { get; set; } 
        /// <summary>
        /// DipmSupported property.
        /// </summary>
        public bool DipmSupported { get; set; } 
        /// <summary>
        /// FuaSupported property.
        /// </summary>
        public bool FuaSupported { get; set; } 
        /// <summary>
        /// HipmSupported property.
        /// </summary>
        public bool HipmSupported { get; set; } 
        /// <summary>
        /// HpaSupported property.
        /// </summary>
        public bool HpaSupported { get; set; } 
        /// <summary>
        /// HybridHintingSupported property.
        /// </summary>
        public bool HybridHintingSupported { get; set; } 
        /// <summary>
        /// HybridHintingEnabled property.
        /// </summary>
        public bool HybridHintingEnabled { get; set; } 
        /// <summary>
        /// Ieee1667Supported property.
        /// </summary>
        public bool Ieee1667Supported { get; set; } 
        /// <summary>
        /// Lba48Supported property.
        /// </summary>
        public bool Lba48Supported { get; set; } 
        /// <summary>
        /// MaxLba property.
        /// </summary>
        public ulong MaxLba { get; set; } 
        /// <summary>
        /// PasswordProtected property.
        /// </summary>
        public bool PasswordProtected { get; set; } 
        /// <summary>
        /// PuisEnabled property.
        /// </summary>
        public bool PuisEnabled { get; set; } 
        /// <summary>
        /// PuisSupported property.
        /// </summary>
        public bool PuisSupported { get; set; } 
        /// <summary>
        /// ReturnsZeroTrimSupported property.
        /// </summary>
        public bool ReturnsZeroTrimSupported { get; set; } 
        /// <summary>
        /// TrimEnabled property.
        /// </summary>
        public bool TrimEnabled { get; set; } 
        /// <summary>
        /// TrimSupported property.
        /// </summary>
        public bool TrimSupported { get; set; } 
        /// <summary>
        /// TrustedComputingFeatureSetSupported property.
        /// </summary>
        public bool TrustedComputingFeatureSetSupported { get; set; } 
        /// <summary>
        /// WriteUnc property.
        /// </summary>
        public bool WriteUnc { get; set; } 
        /// <summary>
        /// NcqSupported property.
        /// </summary>
        public bool NcqSupported { get; set; } 

        /// <summary>
        /// UpdateNumber property.
        /// </summary>
        public int? UpdateNumber { get; set; }
        #endregion
        
        #region KeysMatch method
        /// <summary>
        /// Check to see if an object passed in match the keys of this type.
        /// </summary>
        /// <param name="item">Object to cast from.</param>
        /// <returns>true if keys match</returns>
        public override bool KeysMatch(PsiTableData item)
        {
            // Only DeviceID is compared. Passing any other PsiTableData subtype throws
            // InvalidCastException, and passing null throws NullReferenceException.
            return this.DeviceID == ((ValDiskIdentifyDataData)item).DeviceID;
        }
        #endregion
    
        #region Find Data Methods
        /// <summary>
        /// Finds out if the current instance already exists in a given dataset.
        /// </summary>
        /// <param name="datasetToSearch">Dataset that one wishes to search in.</param>
        /// <returns>Row if found, Null if not.</returns>
        public DataRow Find(DataSet datasetToSearch)
        {
            // The same two guards as in CreateOrUpdate, so a call to Find alone fails the same way
            // on a null dataset or a missing table.
            if (datasetToSearch == null)
            {
                throw new System.ArgumentNullException("datasetToSearch");
            }

            if (!datasetToSearch.Tables.Contains(TableName))
            {
                throw new System.ArgumentException("datasetToSearch missing table \"ValDiskIdentifyData.\"");
            }

            // The key array has one element because the table's primary key is expected to be the
            // single DeviceID column; DataRowCollection.Find throws MissingPrimaryKeyException if
            // the table has no primary key and returns null when no row matches.
            var keysForEntry = new object[] { this.DeviceID};
            return datasetToSearch.Tables[TableName].Rows.Find(keysForEntry);            
        }

        #endregion


        #region AccessorUpdate method
        
        /// <summary>
        /// Update in the given dataset. Creates the row if it does not exist.
        /// </summary>
        /// <param name="datasetToUpdate">Dataset to update.</param>
        /// <returns>Row found in the dataset, or the row added.</returns>
        public DataRow CreateOrUpdate(DataSet datasetToUpdate)
        {
            // Stays null only until one of the two branches below assigns it, so the method never
            // returns null once the guards pass.
            DataRow rowReturn = null;
            if (datasetToUpdate == null)
            {
                throw new System.ArgumentNullException("datasetToUpdate");
            }

            if (!datasetToUpdate.Tables.Contains(TableName))
            {
                throw new System.ArgumentException("datasetToUpdate missing table \"ValDiskIdentifyData.\"");
            }

            // Clone copies the schema and constraints but no rows, so the staging row gets the
            // same column types and names without touching the real table before the
            // compare-or-add decision.
            var tempTable = datasetToUpdate.Tables[TableName].Clone();
            // NewRow creates a detached row; it is never added to the clone or to the dataset, and
            // it serves only as a typed source of values.
            DataRow newRow = tempTable.NewRow();
            TypeSafeRow ts_row = new TypeSafeRow(newRow);

            // Each property is written through TypeSafeRow in column order; the staging row then
            // holds exactly what this instance would store.
            ts_row.SetField("DeviceID", this.DeviceID); 
            ts_row.SetField("AdvancedPowerManagedEnabled", this.AdvancedPowerManagedEnabled); 
            ts_row.SetField("AdvancedPowerManagementLevel", this.AdvancedPowerManagementLevel); 
            ts_row.SetField("AdvancedPowerManagementSupported", this.AdvancedPowerManagementSupported); 
            ts_row.SetField("AsyncNotification", this.AsyncNotification); 
            ts_row.SetField("DeterminateTrimSupported", this.DeterminateTrimSupported); 
            ts_row.SetField("DeviceSleepSupported", this.DeviceSleepSupported); 
            ts_row.SetField("DeviceSleepEnabled", this.DeviceSleepEnabled); 
            ts_row.SetField("DipmEnabled", this.DipmEnabled); 
            ts_row.SetField("DipmSupported", this.DipmSupported); 
            ts_row.SetField("FuaSupported", this.FuaSupported); 
            ts_row.SetField("HipmSupported", this.HipmSupported); 
            ts_row.SetField("HpaSupported", this.HpaSupported); 
            ts_row.SetField("HybridHintingSupported", this.HybridHintingSupported); 
            ts_row.SetField("HybridHintingEnabled", this.HybridHintingEnabled); 
            ts_row.SetField("Ieee1667Supported", this.Ieee1667Supported); 
            ts_row.SetField("Lba48Supported", this.Lba48Supported); 
            ts_row.SetField("MaxLba", this.MaxLba); 
            ts_row.SetField("PasswordProtected", this.PasswordProtected); 
            ts_row.SetField("PuisEnabled", this.PuisEnabled); 
            ts_row.SetField("PuisSupported", this.PuisSupported); 
            ts_row.SetField("ReturnsZeroTrimSupported", this.ReturnsZeroTrimSupported); 
            ts_row.SetField("TrimEnabled", this.TrimEnabled); 
            ts_row.SetField("TrimSupported", this.TrimSupported); 
            ts_row.SetField("TrustedComputingFeatureSetSupported", this.TrustedComputingFeatureSetSupported); 
            ts_row.SetField("WriteUnc", this.WriteUnc); 
            ts_row.SetField("NcqSupported", this.NcqSupported); 
            // Reading .Value on a null UpdateNumber throws InvalidOperationException, and at this
            // point the dataset has not been changed yet.
            ts_row.SetField("UpdateNumber", this.UpdateNumber.Value);

            // Find looks up the key from this instance's DeviceID property, not from the staging
            // row; the two are equal because DeviceID was just written above.
            rowReturn = Find(datasetToUpdate);
            if (rowReturn != null)
            {
                var ts_search_row = new TypeSafeRow(rowReturn);
                // Every data column is compared except UpdateNumber. For example, if a row was
                // stored with UpdateNumber 3 and the next pass with updateId 4 brings identical
                // values, the row keeps UpdateNumber 3 because this branch does nothing.
                if (ts_search_row.Field<uint>("DeviceID") == ts_row.Field<uint>("DeviceID") &&
                        ts_search_row.Field<bool>("AdvancedPowerManagedEnabled") == ts_row.Field<bool>("AdvancedPowerManagedEnabled") &&
                        ts_search_row.Field<ushort>("AdvancedPowerManagementLevel") == ts_row.Field<ushort>("AdvancedPowerManagementLevel") &&
                        ts_search_row.Field<bool>("AdvancedPowerManagementSupported") == ts_row.Field<bool>("AdvancedPowerManagementSupported") &&
                        ts_search_row.Field<bool>("AsyncNotification") == ts_row.Field<bool>("AsyncNotification") &&
                        ts_search_row.Field<bool>("DeterminateTrimSupported") == ts_row.Field<bool>("DeterminateTrimSupported") &&
                        ts_search_row.Field<bool>("DeviceSleepSupported") == ts_row.Field<bool>("DeviceSleepSupported") &&
                        ts_search_row.Field<bool>("DeviceSleepEnabled") == ts_row.Field<bool>("DeviceSleepEnabled") &&
                        ts_search_row.Field<bool>("DipmEnabled") == ts_row.Field<bool>("DipmEnabled") &&
                        ts_search_row.Field<bool>("DipmSupported") == ts_row.Field<bool>("DipmSupported") &&
                        ts_search_row.Field<bool>("FuaSupported") == ts_row.Field<bool>("FuaSupported") &&
                        ts_search_row.Field<bool>("HipmSupported") == ts_row.Field<bool>("HipmSupported") &&
                        ts_search_row.Field<bool>("HpaSupported") == ts_row.Field<bool>("HpaSupported") &&
                        ts_search_row.Field<bool>("HybridHintingSupported") == ts_row.Field<bool>("HybridHintingSupported") &&
                        ts_search_row.Field<bool>("HybridHintingEnabled") == ts_row.Field<bool>("HybridHintingEnabled") &&
                        ts_search_row.Field<bool>("Ieee1667Supported") == ts_row.Field<bool>("Ieee1667Supported") &&
                        ts_search_row.Field<bool>("Lba48Supported") == ts_row.Field<bool>("Lba48Supported") &&
                        ts_search_row.Field<ulong>("MaxLba") == ts_row.Field<ulong>("MaxLba") &&
                        ts_search_row.Field<bool>("PasswordProtected") == ts_row.Field<bool>("PasswordProtected") &&
                        ts_search_row.Field<bool>("PuisEnabled") == ts_row.Field<bool>("PuisEnabled") &&
                        ts_search_row.Field<bool>("PuisSupported") == ts_row.Field<bool>("PuisSupported") &&
                        ts_search_row.Field<bool>("ReturnsZeroTrimSupported") == ts_row.Field<bool>("ReturnsZeroTrimSupported") &&
                        ts_search_row.Field<bool>("TrimEnabled") == ts_row.Field<bool>("TrimEnabled") &&
                        ts_search_row.Field<bool>("TrimSupported") == ts_row.Field<bool>("TrimSupported") &&
                        ts_search_row.Field<bool>("TrustedComputingFeatureSetSupported") == ts_row.Field<bool>("TrustedComputingFeatureSetSupported") &&
                        ts_search_row.Field<bool>("WriteUnc") == ts_row.Field<bool>("WriteUnc") &&
                        ts_search_row.Field<bool>("NcqSupported") == ts_row.Field<bool>("NcqSupported"))
                {   // nothing to do.
                }
                else
                {
                    // When any compared value differs, every writable column is copied,
                    // UpdateNumber included, matched by name against the clone, which has the same
                    // schema.
                    foreach (DataColumn column in datasetToUpdate.Tables[TableName].Columns)
                    {
                        if (!column.ReadOnly && !column.AutoIncrement)
                        {
                            // Assigning into an Unchanged row moves its RowState to Modified, so
                            // later change tracking on the dataset will see this row.
                            rowReturn[column] = newRow[column.ColumnName];
                        }
                    }
                }
            }
            else
            {
                // The new row comes from the real table, so read-only and auto-increment columns
                // that are skipped below keep the table's defaults or generated values.
                DataRow addedRow = datasetToUpdate.Tables[TableName].NewRow();
                foreach (DataColumn column in datasetToUpdate.Tables[TableName].Columns)
                {
                    if (!column.ReadOnly && !column.AutoIncrement)
                    {
                        addedRow[column] = newRow[column.ColumnName];
                    }
                }

                // Adding enforces the table's constraints; the key cannot already exist here
                // because Find returned null just before.
                datasetToUpdate.Tables[TableName].Rows.Add(addedRow);
                rowReturn = addedRow;
            }
          
            // The clone and its detached staging row are discarded; nothing from them stays
            // attached to the dataset, only the values copied above.
            tempTable.Clear();
            tempTable.Dispose();
            tempTable = null;
            newRow = null;
            // Returns the existing row, changed or not, or the row just added; callers cannot tell
            // from the result which of these three cases happened.
            return rowReturn;
        }
        #endregion
    }
}
