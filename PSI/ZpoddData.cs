using System.Collections.Generic;
using System.Data;
using PsiData;
using StorageCommon;

namespace PSI
{
    /// <summary>
    /// ZPODD  Information.
    /// </summary>
    public class ZpoddData : PsiTableData, IDataTableUpdater
    {
        /// <summary>
        /// Common table name.
        /// This is the "ZPODD" table's name used in the static dataset.
        /// </summary>
        public const string TableName = "Zpodd";

        #region Update data table method
        /// <summary>
        /// Update the table from the system state.
        /// </summary>
        /// <param name="updateId">update number</param>
        /// <param name="staticSystemDataSet">Static dataset used to read and write data.</param>
        /// <param name="systemState">System Data Model Instance.</param>
        /// <returns>List of DataRows.</returns>
        public IEnumerable<DataRow> UpdateDataTable(int updateId, DataSet staticSystemDataSet, Dictionary<int,object> systemState)
        {
            // One entry, the added or existing row, is returned per ZPODD device in the system
            // state.
            List<DataRow> rowsReturn = new List<DataRow>();

            //
            // Update each ZPODD device's information.
            //
            foreach (managed_ZpoddInfo  zpoddInfo in
                PsiSystemDataModel.GetItemsFromSystemState<managed_ZpoddInfo>(systemState.Values))
            {
                // The end device handle is the key, so a device reported twice resolves to the
                // same row.
                DeviceID = zpoddInfo.endDeviceHandle;
                DevicePowered = zpoddInfo.devicePowered;
                MediaInserted = zpoddInfo.mediaInserted;
                PowerUpTime = zpoddInfo.powerUpTime;
                PowerStatus = zpoddInfo.powerStatus;
                TrayOpen = zpoddInfo.trayOpen;
                SlotOrTray = zpoddInfo.slotOrTray;
                NonGesnWakeUp = zpoddInfo.nonGesnWakeUp;
                // UpdateNumber is required by CreateOrUpdate, which reads its Value.
                UpdateNumber = updateId;

                // This must follow the property assignments, because CreateOrUpdate writes this
                // instance's current values.
                rowsReturn.Add(CreateOrUpdate(staticSystemDataSet));
            }

            return rowsReturn;
        }
        #endregion

        #region Additional PsiTableData Abstract Members
        /// <inheritdoc/>
        public override string TableNameInstance
        {
            get { return TableName; }
        }
        #endregion

        #region Instance Partial Methods

        /// <inheritdoc/>
        public override string Key
        {
            get { return "DeviceID"; }
        }
        #endregion

        #region Constuctors
        /// <summary>
        /// Initializes a new instance of the <see cref="ZpoddData"/> class.
        /// </summary>
        public ZpoddData()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ZpoddData"/> class.
        /// </summary>
        /// <param name="row">Data Row.</param>
        public ZpoddData(DataRow row)
        {
            // Only live rows of the Zpodd table are accepted.
            if(row == null) throw new System.ArgumentNullException("row");
            if(row.RowState == DataRowState.Detached) throw new System.ArgumentException("RowState cannot be 'Detached'", "row");
            if(row.RowState == DataRowState.Deleted) throw new System.ArgumentException("RowState cannot be 'Deleted'", "row");
            if(row.Table == null) throw new System.ArgumentException("Table cannot be null", "row");
            if(row.Table.TableName != TableName) throw new System.ArgumentException(string.Format("DataRow of wrong table, expected \"Zpodd.\", but received \"{0}\"", row.Table.TableName));

            Row = row;
            var ts_row = new TypeSafeRow(row);

            // DeviceID is read as uint and every other column as int; each column's stored type
            // must match what is read here.
            this.DeviceID = ts_row.Field<uint>("DeviceID"); 
            this.DevicePowered = ts_row.Field<int>("DevicePowered"); 
            this.MediaInserted = ts_row.Field<int>("MediaInserted"); 
            this.PowerUpTime = ts_row.Field<int>("PowerUpTime"); 
            this.PowerStatus = ts_row.Field<int>("PowerStatus"); 
            this.TrayOpen = ts_row.Field<int>("TrayOpen"); 
            this.SlotOrTray = ts_row.Field<int>("SlotOrTray"); 
            this.NonGesnWakeUp = ts_row.Field<int>("NonGesnWakeUp"); 
        }
        #endregion
        #region SetID Method.
        /// <summary>
        /// Set the stored procedure output parameter.
        /// </summary>
        /// <param name="input">the value read back out of the parameter after a stored procedure call</param>
        public override void SetID(object input)
        {
            // input must be a boxed uint; any other boxed numeric type fails to unbox.
            this.DeviceID = (uint) input;
        }
        #endregion

        #region Columns 
        
        /// <summary>
        /// DeviceID property.
        /// </summary>
        public uint DeviceID { get; set; } 
        /// <summary>
        /// DevicePowered property.
        /// </summary>
        public int DevicePowered { get; set; } 
        /// <summary>
        /// MediaInserted property.
        /// </summary>
        public int MediaInserted { get; set; } 
        /// <summary>
        /// PowerUpTime property.
        /// </summary>
        public int PowerUpTime { get; set; } 
        /// <summary>
        /// PowerStatus property.
        /// </summary>
        public int PowerStatus { get; set; } 
        /// <summary>
        /// TrayOpen property.
        /// </summary>
        public int TrayOpen { get; set; } 
        /// <summary>
        /// SlotOrTray property.
        /// </summary>
        public int SlotOrTray { get; set; } 
        /// <summary>
        /// NonGesnWakeUp property.
        /// </summary>
        public int NonGesnWakeUp { get; set; } 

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
            // Rows match on DeviceID alone. The cast throws for a non-ZpoddData argument.
            return this.DeviceID == ((ZpoddData)item).DeviceID;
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
            if (datasetToSearch == null)
            {
                throw new System.ArgumentNullException("datasetToSearch");
            }

            if (!datasetToSearch.Tables.Contains(TableName))
            {
                throw new System.ArgumentException("datasetToSearch missing table \"Zpodd.\"");
            }

            // The table's primary key must be DeviceID alone for this single-value lookup.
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
            DataRow rowReturn = null;
            if (datasetToUpdate == null)
            {
                throw new System.ArgumentNullException("datasetToUpdate");
            }

            if (!datasetToUpdate.Tables.Contains(TableName))
            {
                throw new System.ArgumentException("datasetToUpdate missing table \"Zpodd.\"");
            }

            // Staging happens in a detached row of a schema-only clone, so the target table is
            // changed only by the copy or add below.
            var tempTable = datasetToUpdate.Tables[TableName].Clone();
            DataRow newRow = tempTable.NewRow();
            TypeSafeRow ts_row = new TypeSafeRow(newRow);

            ts_row.SetField("DeviceID", this.DeviceID); 
            ts_row.SetField("DevicePowered", this.DevicePowered); 
            ts_row.SetField("MediaInserted", this.MediaInserted); 
            ts_row.SetField("PowerUpTime", this.PowerUpTime); 
            ts_row.SetField("PowerStatus", this.PowerStatus); 
            ts_row.SetField("TrayOpen", this.TrayOpen); 
            ts_row.SetField("SlotOrTray", this.SlotOrTray); 
            ts_row.SetField("NonGesnWakeUp", this.NonGesnWakeUp); 
            ts_row.SetField("UpdateNumber", this.UpdateNumber.Value);

            rowReturn = Find(datasetToUpdate);
            if (rowReturn != null)
            {
                var ts_search_row = new TypeSafeRow(rowReturn);
                // UpdateNumber is excluded from the test, so an unchanged device keeps its old
                // update number.
                if (ts_search_row.Field<uint>("DeviceID") == ts_row.Field<uint>("DeviceID") &&
                        ts_search_row.Field<int>("DevicePowered") == ts_row.Field<int>("DevicePowered") &&
                        ts_search_row.Field<int>("MediaInserted") == ts_row.Field<int>("MediaInserted") &&
                        ts_search_row.Field<int>("PowerUpTime") == ts_row.Field<int>("PowerUpTime") &&
                        ts_search_row.Field<int>("PowerStatus") == ts_row.Field<int>("PowerStatus") &&
                        ts_search_row.Field<int>("TrayOpen") == ts_row.Field<int>("TrayOpen") &&
                        ts_search_row.Field<int>("SlotOrTray") == ts_row.Field<int>("SlotOrTray") &&
                        ts_search_row.Field<int>("NonGesnWakeUp") == ts_row.Field<int>("NonGesnWakeUp"))
                {   // nothing to do.
                }
                else
                {
                    // Every writable column is overwritten, including UpdateNumber, as soon as any
                    // compared field differs.
                    foreach (DataColumn column in datasetToUpdate.Tables[TableName].Columns)
                    {
                        if (!column.ReadOnly && !column.AutoIncrement)
                        {
                            rowReturn[column] = newRow[column.ColumnName];
                        }
                    }
                }
            }
            else
            {
                DataRow addedRow = datasetToUpdate.Tables[TableName].NewRow();
                foreach (DataColumn column in datasetToUpdate.Tables[TableName].Columns)
                {
                    if (!column.ReadOnly && !column.AutoIncrement)
                    {
                        addedRow[column] = newRow[column.ColumnName];
                    }
                }

                // The row is attached only after all writable columns are filled, so constraints
                // are checked against complete values.
                datasetToUpdate.Tables[TableName].Rows.Add(addedRow);
                rowReturn = addedRow;
            }
          
            tempTable.Clear();
            tempTable.Dispose();
            tempTable = null;
            newRow = null;
            return rowReturn;
        }
        #endregion
    }
}
