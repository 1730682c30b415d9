using System;
using System.Data;

namespace PSI
{
    using System.Collections.Generic;

    /// <summary>
    /// Holds one ValEndDeviceDict record in its properties and copies it into the matching table of
    /// a DataSet, keyed on DeviceID.
    /// </summary>
    public class ValEndDeviceDictData : PsiTableData, IDataTableUpdater
    {
        public const string TableName = "ValEndDeviceDict";

        /// <summary>
        /// The same instance is reused for every item: its properties are overwritten on each pass,
        /// so after the loop they hold the last item's values. With no matching items in the system
        /// state, nothing is written and the list is empty.
        /// </summary>
        public IEnumerable<DataRow> UpdateDataTable(int updateId, DataSet staticSystemDataSet,
            Dictionary<int, object> systemState)
        {
            var rowsUpdated = new List<DataRow>();

            // Rows are returned in the order the items are enumerated, one per item. Two items
            // with the same handle both resolve to the same table row, so that row appears twice
            // in the result and keeps the second item's values.
            foreach (var item in PsiSystemDataModel.GetItemsFromSystemState<PsiData.managed_EndDeviceInfo>(systemState.Values))
            {
                DeviceID = item.endDeviceHandle;

                PeripheralDeviceType = item.dictPeripheralDeviceType;

                SerialNumber = item.dictSerialNumber;

                SerialNumberLength = item.dictSerialNumberLength;

                Model = item.dictModel;

                PortId = item.dictPortId;

                PathId = item.dictPathId;

                TargetId = item.dictTargetId;

                // Lun is always stored as 0 for these records, whatever the source item holds.
                Lun = 0;

                LbaCount = item.dictLbaCount;

                QueueDepth = item.dictQueueDepth;

                Firmware = item.dictFirmware;

                // UpdateNumber must be set before CreateOrUpdate, because that method casts it
                // from int? to int and the cast throws InvalidOperationException when it is null.
                UpdateNumber = updateId;

                rowsUpdated.Add(CreateOrUpdate(staticSystemDataSet));
            }

            return rowsUpdated;
        }

        // TableNameInstance and the TableName are the same here.
        // It happens that way since there is 1:1 entriy:dataTable
        public override string TableNameInstance { get { return TableName; } }

        /// <summary>
        /// The key column is named through nameof, so renaming DeviceID also renames the key column
        /// this reports.
        /// </summary>
        public override string Key { get { return nameof(DeviceID); } }

        //Empty constructor
        public ValEndDeviceDictData() { }

        /// <summary>
        /// Throws ArgumentNullException, if source DataRow is Null.
        /// Throws ArgumentException, if DataRow.RowState is Detached.
        /// Throws ArgumentException, if DataRow.RowState is Deleted.
        /// Throws ArgumentException, if DataRow is wrong type.
        /// </summary>
        /// <param name="row">DataRow, of type ValEndDeviceDict. to initialize this object.
        /// </param>
        public ValEndDeviceDictData(DataRow row)
        {
            // Test if the row is Null:
            if (row == null)
                throw new System.ArgumentNullException("row");

            // Make sure the row state is valid:
            if (row.RowState == DataRowState.Detached)
                throw new System.ArgumentException("RowState cannot be 'Detached'", "row");
            // A deleted row's current values cannot be read, so it is refused before any field
            // access.
            if (row.RowState == DataRowState.Deleted)
                throw new System.ArgumentException("RowState cannot be 'Deleted'", "row");

            // Make sure the row came from a data table:
            if (row.Table == null)
                throw new System.ArgumentException("Table cannot be null", "row");

            // Check that the source table is the same type as here:
            if (row.Table.TableName != TableName)
                throw new System.ArgumentException(
                    string.Format("DataRow of wrong table, expected \"{0}.\", but received \"{1}\""
                    , TableName, row.Table.TableName)); 

            // Assign the row:
            Row = row;

            // Every column read below must exist in the row with the stated type. UpdateNumber is
            // not read here, so an instance built from a row has a null UpdateNumber until it is
            // set again.
            var tsr = new TypeSafeRow(row);

            // Initialize data:

            // Initialize DeviceID from the row
            DeviceID = tsr.Field<System.UInt32>(nameof(DeviceID));

            // Initialize PeripheralDeviceType from the row
            PeripheralDeviceType = tsr.Field<System.Int32>(nameof(PeripheralDeviceType));

            // Initialize SerialNumber from the row
            SerialNumber = tsr.Field<System.String>(nameof(SerialNumber));

            // Initialize SerialNumberLength from the row
            SerialNumberLength = tsr.Field<System.Int32>(nameof(SerialNumberLength));

            // Initialize Model from the row
            Model = tsr.Field<System.String>(nameof(Model));

            // Initialize PortId from the row
            PortId = tsr.Field<System.Int32>(nameof(PortId));

            // Initialize PathId from the row
            PathId = tsr.Field<System.Int32>(nameof(PathId));

            // Initialize TargetId from the row
            TargetId = tsr.Field<System.Int32>(nameof(TargetId));

            // Initialize Lun from the row
            Lun = tsr.Field<System.Int32>(nameof(Lun));

            // Initialize LbaCount from the row
            LbaCount = tsr.Field<System.UInt64>(nameof(LbaCount));

            // Initialize QueueDepth from the row
            QueueDepth = tsr.Field<System.UInt32>(nameof(QueueDepth));

            // Initialize Firmware from the row
            Firmware = tsr.Field<System.String>(nameof(Firmware));

        }

        /// <summary>
        /// Unboxing needs a boxed UInt32 exactly. A boxed int or long throws InvalidCastException
        /// even when the value fits.
        /// </summary>
        public override void SetID(object input)
        {
            DeviceID = (System.UInt32)input;
        }

        #region Table Columns
        //Getters & Setters for table columns
        #region Column: DeviceID
        /// <summary>
        /// Auto-increment identifier for each unique ValEndDeviceDict
        /// </summary>
        public System.UInt32 DeviceID { get; set; }

        #endregion
        #region Column: PeripheralDeviceType
        /// <summary>
        /// Device type for the device
        /// </summary>
        public System.Int32 PeripheralDeviceType { get; set; }

        #endregion
        #region Column: SerialNumber
        /// <summary>
        /// Serial number of the device
        /// </summary>
        public System.String SerialNumber { get; set; }

        #endregion
        #region Column: SerialNumberLength
        /// <summary>
        /// Length of the serial number
        /// </summary>
        public System.Int32 SerialNumberLength { get; set; }

        #endregion
        #region Column: Model
        /// <summary>
        /// Device model name
        /// </summary>
        public System.String Model { get; set; }

        #endregion
        #region Column: PortId
        /// <summary>
        /// Port number the device is connected to
        /// </summary>
        public System.Int32 PortId { get; set; }

        #endregion
        #region Column: PathId
        /// <summary>
        /// Path IDs associated with this device
        /// </summary>
        public System.Int32 PathId { get; set; }

        #endregion
        #region Column: TargetId
        /// <summary>
        /// Target IDs associated with this device
        /// </summary>
        public System.Int32 TargetId { get; set; }

        #endregion
        #region Column: Lun
        /// <summary>
        /// Target Lun number to send test to for generic 
        /// SCSI pass through commands.
        /// </summary>
        public System.Int32 Lun { get; set; }

        #endregion
        #region Column: LbaCount
        /// <summary>
        /// Count of accessible Logical Block Addresses
        /// </summary>
        public System.UInt64 LbaCount { get; set; }

        #endregion
        #region Column: QueueDepth
        /// <summary>
        /// Max queue depth of this device
        /// </summary>
        public System.UInt32 QueueDepth { get; set; }

        #endregion
        #region Column: Firmware
        /// <summary>
        /// Firmware
        /// </summary>
        public System.String Firmware { get; set; }

        #endregion
        #region Column: UpdateNumber
        /// <summary>
        /// Test runtime serial number used to identify data added at run time 
        /// and when instanced by an Engine Driver. 
        /// </summary>
        public System.Int32? UpdateNumber { get; set; }

        #endregion
        #endregion
        /// <summary>
        /// Throws InvalidCastException when item is another PsiTableData type. Only DeviceID is
        /// compared, not the other columns.
        /// </summary>
        public override bool KeysMatch(PsiTableData item)
        {
            return (
                this.DeviceID == ((ValEndDeviceDictData)item).DeviceID);
        }

        /// <summary>
        /// Search a given DataSet for a Row
        /// </summary>
        /// <param name="datasetToSearch">DataSet to search for this Row</param>
        /// <returns>The matching DataRow found, otherwise returns null</returns>
        public DataRow Find(DataSet datasetToSearch) 
        {
            if (datasetToSearch == null)
            {
                throw new ArgumentNullException("datasetToSearch");
            }
            if (!datasetToSearch.Tables.Contains(ValEndDeviceDictData.TableName))
            {
                throw new ArgumentException(
                    String.Format("datasetToSearch missing table \"{0}.\"", TableName));
            }

            object[] lookForData = new object[1];
            lookForData[0] = this.DeviceID;

            // Rows.Find needs a primary key on the table and throws MissingPrimaryKeyException
            // without one. The single value here must match a one-column key on DeviceID.
            return datasetToSearch.Tables[ValEndDeviceDictData.TableName].Rows.Find(lookForData);            
        }

        /// <summary>
        /// Create a new DataRow or Update a matching one in the DataSet
        /// </summary>
        /// <param name="datasetToUpdate">DataSet to Update with the DataRow</param>
        /// <returns>The DataRow, if it was added or updated, otherwise returns null</returns>
        public DataRow CreateOrUpdate(DataSet datasetToUpdate) 
        {
             // Once the argument checks pass, this method never returns null: it returns either
             // the existing row or a newly added one.
             DataRow rowUpdated = null;

            //Test if the dataSet is null
            if (datasetToUpdate == null)
            {
                throw new ArgumentNullException("datasetToUpdate");
            }

            //Test if the DataSet contains the table that it should
            if (!datasetToUpdate.Tables.Contains(ValEndDeviceDictData.TableName))
            {
                throw new ArgumentException(
                    String.Format("datasetToUpdate missing table \"{0}.\"", TableName));
            }

            //Make a dummy version of the table we are looking to update
            var dataTableToUpdate = datasetToUpdate.Tables[TableName].Clone();

            //Make a temporary new row, with the data we use here
            DataRow tempRow = dataTableToUpdate.NewRow();
            // Clone copies only the schema, so the temporary row never joins the live table. It is
            // used only to convert this object's values through the real column types before they
            // are compared or copied.
            var typeSafeTempRow = new TypeSafeRow(tempRow);

            //Initialize the row with the data held here
            typeSafeTempRow.SetField<System.UInt32>("DeviceID", this.DeviceID);
            typeSafeTempRow.SetField<System.Int32>("PeripheralDeviceType", this.PeripheralDeviceType);
            typeSafeTempRow.SetField<System.String>("SerialNumber", this.SerialNumber);
            typeSafeTempRow.SetField<System.Int32>("SerialNumberLength", this.SerialNumberLength);
            typeSafeTempRow.SetField<System.String>("Model", this.Model);
            typeSafeTempRow.SetField<System.Int32>("PortId", this.PortId);
            typeSafeTempRow.SetField<System.Int32>("PathId", this.PathId);
            typeSafeTempRow.SetField<System.Int32>("TargetId", this.TargetId);
            typeSafeTempRow.SetField<System.Int32>("Lun", this.Lun);
            typeSafeTempRow.SetField<System.UInt64>("LbaCount", this.LbaCount);
            typeSafeTempRow.SetField<System.UInt32>("QueueDepth", this.QueueDepth);
            typeSafeTempRow.SetField<System.String>("Firmware", this.Firmware);
            // Throws InvalidOperationException when UpdateNumber is null.
            typeSafeTempRow.SetField<System.Int32>("UpdateNumber", (System.Int32)this.UpdateNumber);

            //See if this row exists in the data table already
            rowUpdated = this.Find(datasetToUpdate);

            //If this is a matching item to one already in the datatable
            if (rowUpdated != null)
            {
                //Do a generic test for equality between two DataRows
                var typeSaferowUpdated = new TypeSafeRow(rowUpdated);
                // UpdateNumber is left out of this comparison. A row that differs only in its
                // update number is therefore left untouched and keeps the number of the run that
                // last changed it. String columns compare by value, and two nulls count as equal.
                if (
                    typeSaferowUpdated.Field<System.UInt32>("DeviceID") == typeSafeTempRow.Field<System.UInt32>("DeviceID")
                    && typeSaferowUpdated.Field<System.Int32>("PeripheralDeviceType") == typeSafeTempRow.Field<System.Int32>("PeripheralDeviceType")
                    && typeSaferowUpdated.Field<System.String>("SerialNumber") == typeSafeTempRow.Field<System.String>("SerialNumber")
                    && typeSaferowUpdated.Field<System.Int32>("SerialNumberLength") == typeSafeTempRow.Field<System.Int32>("SerialNumberLength")
                    && typeSaferowUpdated.Field<System.String>("Model") == typeSafeTempRow.Field<System.String>("Model")
                    && typeSaferowUpdated.Field<System.Int32>("PortId") == typeSafeTempRow.Field<System.Int32>("PortId")
                    && typeSaferowUpdated.Field<System.Int32>("PathId") == typeSafeTempRow.Field<System.Int32>("PathId")
                    && typeSaferowUpdated.Field<System.Int32>("TargetId") == typeSafeTempRow.Field<System.Int32>("TargetId")
                    && typeSaferowUpdated.Field<System.Int32>("Lun") == typeSafeTempRow.Field<System.Int32>("Lun")
                    && typeSaferowUpdated.Field<System.UInt64>("LbaCount") == typeSafeTempRow.Field<System.UInt64>("LbaCount")
                    && typeSaferowUpdated.Field<System.UInt32>("QueueDepth") == typeSafeTempRow.Field<System.UInt32>("QueueDepth")
                    && typeSaferowUpdated.Field<System.String>("Firmware") == typeSafeTempRow.Field<System.String>("Firmware"))
                {
                    //The found row is the same as the new row,
                    // so we don't need to do anything
                }
                //If the rows were not the same, update the columns that are different
                else
                {
                    // All writable columns are copied, not only the ones that differ, and this
                    // includes UpdateNumber. Read-only and auto-increment columns keep their
                    // stored values.
                    foreach (DataColumn dataColumn in datasetToUpdate.Tables[TableName].Columns)
                    {
                        if (!dataColumn.ReadOnly && !dataColumn.AutoIncrement)
                        {
                            rowUpdated[dataColumn] = tempRow[dataColumn.ColumnName];
                        }
                    }
                }
            }
            //If the new row is new in the datatable, then a new row need to be added to the DataTable
            else
            {
                //Make a new row for the DataTable
                rowUpdated = datasetToUpdate.Tables[TableName].NewRow();

                //Copy the columns from the temp row over, but skip Autoincrement
                foreach (DataColumn dataColumn in datasetToUpdate.Tables[TableName].Columns)
                {
                    // Auto-increment columns are skipped so the table generates their values when
                    // the row is added.
                    if (!dataColumn.ReadOnly && !dataColumn.AutoIncrement)
                    {
                        rowUpdated[dataColumn] = tempRow[dataColumn.ColumnName];
                    }
                }

                //Add the new row to the DataTable
                datasetToUpdate.Tables[TableName].Rows.Add(rowUpdated);
            }

            //Cleanup everything from this function:
            dataTableToUpdate.Clear();
            // The cloned table is discarded here; the returned row belongs to datasetToUpdate, not
            // to the clone.
            dataTableToUpdate.Dispose();
            dataTableToUpdate = null;
            tempRow = null;

            return rowUpdated;
        }

    }
}
