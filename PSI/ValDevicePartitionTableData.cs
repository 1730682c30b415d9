using System;
using System.Data;

namespace PSI
{
    using System.Collections.Generic;

    /// <summary>
    /// Holds one partition record, identified by the pair DeviceNumber and Number, and copies it
    /// into the matching table of a DataSet.
    /// </summary>
    public class ValDevicePartitionTableData : PsiTableData, IDataTableUpdater
    {
        public const string TableName = "ValDevicePartitionTable";

        /// <summary>
        /// The instance is reused for each partition item, so its properties end up holding the
        /// last item's values. With no partition items, the returned list is empty.
        /// </summary>
        public IEnumerable<DataRow> UpdateDataTable(int updateId, DataSet staticSystemDataSet,
            Dictionary<int, object> systemState)
        {
            var rowsUpdated = new List<DataRow>();

            foreach (var item in PsiSystemDataModel.GetItemsFromSystemState<PsiData.managed_ValDevicePartitionTable>(systemState.Values))
            {
                DeviceNumber = item.deviceNumber;

                Active = item.active;

                Style = item.style;

                Size = item.size;

                Type = item.type;

                Number = item.number;

                UpdateNumber = updateId;

                rowsUpdated.Add(CreateOrUpdate(staticSystemDataSet));
            }

            return rowsUpdated;
        }

        // TableNameInstance and the TableName are the same here.
        // It happens that way since there is 1:1 entriy:dataTable
        public override string TableNameInstance { get { return TableName; } }

        /// <summary>
        /// Key names only DeviceNumber, while Find and KeysMatch identify a partition by
        /// DeviceNumber together with Number.
        /// </summary>
        public override string Key { get { return nameof(this.DeviceNumber); } }

        //Empty constructor
        public ValDevicePartitionTableData() { }

        /// <summary>
        /// Throws ArgumentNullException, if source DataRow is Null.
        /// Throws ArgumentException, if DataRow.RowState is Detached.
        /// Throws ArgumentException, if DataRow.RowState is Deleted.
        /// Throws ArgumentException, if DataRow is wrong type.
        /// </summary>
        /// <param name="row">DataRow, of type ValDevicePartitionTable. to initialize this object.
        /// </param>
        public ValDevicePartitionTableData(DataRow row)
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

            // UpdateNumber is not read here, so it stays null until it is set again, and
            // CreateOrUpdate would throw until then.
            var tsr = new TypeSafeRow(row);

            // Initialize data:

            // Initialize Number from the row
            Number = tsr.Field<System.Int32>(nameof(Number));

            // Initialize DeviceNumber from the row
            DeviceNumber = tsr.Field<System.UInt32>(nameof(DeviceNumber));

            // Initialize Active from the row
            Active = tsr.Field<System.Int32>(nameof(Active));

            // Initialize Style from the row
            Style = tsr.Field<System.Int32>(nameof(Style));

            // Initialize Size from the row
            Size = tsr.Field<System.UInt64>(nameof(Size));

            // Initialize Type from the row
            Type = tsr.Field<System.Int32>(nameof(Type));

        }

        /// <summary>
        /// Sets only DeviceNumber and needs a boxed UInt32 exactly, or it throws
        /// InvalidCastException. Number is left as it was.
        /// </summary>
        public override void SetID(object input)
        {
            DeviceNumber = (System.UInt32)input;
        }

        #region Table Columns
        //Getters & Setters for table columns
        #region Column: Number
        public System.Int32 Number { get; set; }

        #endregion
        #region Column: DeviceNumber
        public System.UInt32 DeviceNumber { get; set; }

        #endregion
        #region Column: Active
        public System.Int32 Active { get; set; }

        #endregion
        #region Column: Style
        public System.Int32 Style { get; set; }

        #endregion
        #region Column: Size
        public System.UInt64 Size { get; set; }

        #endregion
        #region Column: Type
        public System.Int32 Type { get; set; }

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
        /// Two partitions match only when both DeviceNumber and Number are equal. Throws
        /// InvalidCastException when item is another PsiTableData type.
        /// </summary>
        public override bool KeysMatch(PsiTableData item)
        {
            return (
                this.DeviceNumber == ((ValDevicePartitionTableData)item).DeviceNumber
                && this.Number == ((ValDevicePartitionTableData)item).Number);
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
            if (!datasetToSearch.Tables.Contains(ValDevicePartitionTableData.TableName))
            {
                throw new ArgumentException(
                    String.Format("datasetToSearch missing table \"{0}.\"", TableName));
            }

            // The order of the values must match the order of the table's primary key columns:
            // DeviceNumber first, then Number. Rows.Find throws when the key is missing or has a
            // different number of columns.
            object[] lookForData = new object[2];
            lookForData[0] = this.DeviceNumber;
            lookForData[1] = this.Number;

            return datasetToSearch.Tables[ValDevicePartitionTableData.TableName].Rows.Find(lookForData);            
        }

        /// <summary>
        /// Create a new DataRow or Update a matching one in the DataSet
        /// </summary>
        /// <param name="datasetToUpdate">DataSet to Update with the DataRow</param>
        /// <returns>The DataRow, if it was added or updated, otherwise returns null</returns>
        public DataRow CreateOrUpdate(DataSet datasetToUpdate) 
        {
             // Never null once the argument checks pass: the result is the found row or the newly
             // added one.
             DataRow rowUpdated = null;

            //Test if the dataSet is null
            if (datasetToUpdate == null)
            {
                throw new ArgumentNullException("datasetToUpdate");
            }

            //Test if the DataSet contains the table that it should
            if (!datasetToUpdate.Tables.Contains(ValDevicePartitionTableData.TableName))
            {
                throw new ArgumentException(
                    String.Format("datasetToUpdate missing table \"{0}.\"", TableName));
            }

            //Make a dummy version of the table we are looking to update
            var dataTableToUpdate = datasetToUpdate.Tables[TableName].Clone();

            //Make a temporary new row, with the data we use here
            DataRow tempRow = dataTableToUpdate.NewRow();
            // The cloned schema keeps this row detached; it only converts the values through the
            // real column types.
            var typeSafeTempRow = new TypeSafeRow(tempRow);

            //Initialize the row with the data held here
            typeSafeTempRow.SetField<System.Int32>("Number", this.Number);
            typeSafeTempRow.SetField<System.UInt32>("DeviceNumber", this.DeviceNumber);
            typeSafeTempRow.SetField<System.Int32>("Active", this.Active);
            typeSafeTempRow.SetField<System.Int32>("Style", this.Style);
            typeSafeTempRow.SetField<System.UInt64>("Size", this.Size);
            typeSafeTempRow.SetField<System.Int32>("Type", this.Type);
            // Throws InvalidOperationException when UpdateNumber is null.
            typeSafeTempRow.SetField<System.Int32>("UpdateNumber", (System.Int32)this.UpdateNumber);

            //See if this row exists in the data table already
            rowUpdated = this.Find(datasetToUpdate);

            //If this is a matching item to one already in the datatable
            if (rowUpdated != null)
            {
                //Do a generic test for equality between two DataRows
                var typeSaferowUpdated = new TypeSafeRow(rowUpdated);
                // UpdateNumber is not compared, so a partition that is unchanged apart from its
                // run number keeps its earlier number.
                if (
                    typeSaferowUpdated.Field<System.Int32>("Number") == typeSafeTempRow.Field<System.Int32>("Number")
                    && typeSaferowUpdated.Field<System.UInt32>("DeviceNumber") == typeSafeTempRow.Field<System.UInt32>("DeviceNumber")
                    && typeSaferowUpdated.Field<System.Int32>("Active") == typeSafeTempRow.Field<System.Int32>("Active")
                    && typeSaferowUpdated.Field<System.Int32>("Style") == typeSafeTempRow.Field<System.Int32>("Style")
                    && typeSaferowUpdated.Field<System.UInt64>("Size") == typeSafeTempRow.Field<System.UInt64>("Size")
                    && typeSaferowUpdated.Field<System.Int32>("Type") == typeSafeTempRow.Field<System.Int32>("Type"))
                {
                    //The found row is the same as the new row,
                    // so we don't need to do anything
                }
                //If the rows were not the same, update the columns that are different
                else
                {
                    // All writable columns are copied, including UpdateNumber. Read-only and
                    // auto-increment columns are kept.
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
            // Only the clone is disposed; the returned row belongs to datasetToUpdate.
            dataTableToUpdate.Dispose();
            dataTableToUpdate = null;
            tempRow = null;

            return rowUpdated;
        }

    }
}
