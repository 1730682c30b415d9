using System;
using System.Data;

namespace PSI
{
    using System.Collections.Generic;

    /// <summary>
    /// Holds one ValControllerAhciInformation record and copies it into the matching table of a
    /// DataSet, keyed on ControllerID.
    /// </summary>
    public class ValControllerAhciInformationData : PsiTableData, IDataTableUpdater
    {
        public const string TableName = "ValControllerAhciInformation";

        /// <summary>
        /// The same instance is reused for every controller item, so its properties end up holding
        /// the last item's values. With no controller items, nothing is written and the returned
        /// list is empty.
        /// </summary>
        public IEnumerable<DataRow> UpdateDataTable(int updateId, DataSet staticSystemDataSet,
            Dictionary<int, object> systemState)
        {
            var rowsUpdated = new List<DataRow>();

            // The capability flags come from item.capabilities, while port counts, implemented
            // masks and interface speed are read directly from the item.
            foreach (var item in PsiSystemDataModel.GetItemsFromSystemState<PsiData.managed_ControllerInfo>(systemState.Values))
            {
                Controller = item.controllerName;

                ControllerID = item.controllerHandle;

                AggressiveLpm = item.capabilities.AggressiveLpm;

                AutoPartialToSlumber = item.capabilities.AutoPartialToSlumber;

                AggressiveDeviceSleepManagementSupported = item.capabilities.AggressiveDeviceSleepManagementSupported;

                DeviceSleepSupported = item.capabilities.DeviceSleepSupported;

                DeviceSleepSlumberOnly = item.capabilities.DeviceSleepSlumberOnly;

                BiosOsHandoff = item.capabilities.BiosOsHandoff;

                CommandCompletionCoalescing = item.capabilities.CommandCompletionCoalescing;

                EnclosureManagementSupported = item.capabilities.EnclosureManagementSupported;

                NumberCommandSlotsPerPortSupported = item.NumberCommandSlotsPerPortSupported;

                NumberPorts = item.NumberPorts;

                NvmhciPresent = item.capabilities.NvmhciPresent;

                PartialStateCap = item.capabilities.PartialStateCap;

                PioMultipleDrqBlock = item.capabilities.PioMultipleDrqBlock;

                PortsImplemented = item.PortsImplemented;

                SlumberStateTransitionsSupported = item.capabilities.SlumberStateTransitionsSupported;

                StaggeredSpinUp = item.capabilities.StaggeredSpinUp;

                InterfaceSpeed = item.InterfaceSpeed;

                PathIDsImplemented = item.PathIDsImplemented;

                TargetIDsImplemented = item.TargetIDsImplemented;

                // This must be set before CreateOrUpdate, because its int? to int cast throws when
                // the value is null.
                UpdateNumber = updateId;

                rowsUpdated.Add(CreateOrUpdate(staticSystemDataSet));
            }

            return rowsUpdated;
        }

        // TableNameInstance and the TableName are the same here.
        // It happens that way since there is 1:1 entriy:dataTable
        public override string TableNameInstance { get { return TableName; } }

        /// <summary>
        /// Only ControllerID is the key. Controller names are not required to be unique by anything
        /// shown here.
        /// </summary>
        public override string Key { get { return nameof(this.ControllerID); } }

        //Empty constructor
        public ValControllerAhciInformationData() { }

        /// <summary>
        /// Throws ArgumentNullException, if source DataRow is Null.
        /// Throws ArgumentException, if DataRow.RowState is Detached.
        /// Throws ArgumentException, if DataRow.RowState is Deleted.
        /// Throws ArgumentException, if DataRow is wrong type.
        /// </summary>
        /// <param name="row">DataRow, of type ValControllerAhciInformation. to initialize this object.
        /// </param>
        public ValControllerAhciInformationData(DataRow row)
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

            // Every column read below must exist in the row with the stated type, or the read
            // throws.
            var tsr = new TypeSafeRow(row);

            // Initialize data:

            // Initialize Controller from the row
            Controller = tsr.Field<System.String>(nameof(Controller));

            // Initialize ControllerID from the row
            ControllerID = tsr.Field<System.UInt32>(nameof(ControllerID));

            AggressiveLpm = tsr.Field<System.Boolean>(nameof(AggressiveLpm));

            AutoPartialToSlumber = tsr.Field<System.Boolean>(nameof(AutoPartialToSlumber));

            AggressiveDeviceSleepManagementSupported = tsr.Field<System.Boolean>(nameof(AggressiveDeviceSleepManagementSupported));

            DeviceSleepSupported = tsr.Field<System.Boolean>(nameof(DeviceSleepSupported));

            DeviceSleepSlumberOnly = tsr.Field<System.Boolean>(nameof(DeviceSleepSlumberOnly));

            BiosOsHandoff = tsr.Field<System.Boolean>(nameof(BiosOsHandoff));

            CommandCompletionCoalescing = tsr.Field<System.Boolean>(nameof(CommandCompletionCoalescing));

            EnclosureManagementSupported = tsr.Field<System.Boolean>(nameof(EnclosureManagementSupported));

            NumberCommandSlotsPerPortSupported = tsr.Field<System.Int32>(nameof(NumberCommandSlotsPerPortSupported));

            NumberPorts = tsr.Field<System.Int32>(nameof(NumberPorts));

            NvmhciPresent = tsr.Field<System.Boolean>(nameof(NvmhciPresent));

            PartialStateCap = tsr.Field<System.Boolean>(nameof(PartialStateCap));

            PioMultipleDrqBlock = tsr.Field<System.Boolean>(nameof(PioMultipleDrqBlock));

            PortsImplemented = tsr.Field<System.UInt32>(nameof(PortsImplemented));

            PathIDsImplemented = tsr.Field<System.UInt32>(nameof(PathIDsImplemented));

            TargetIDsImplemented = tsr.Field<System.UInt32>(nameof(TargetIDsImplemented));

            SlumberStateTransitionsSupported = tsr.Field<System.Boolean>(nameof(SlumberStateTransitionsSupported));

            StaggeredSpinUp = tsr.Field<System.Boolean>(nameof(StaggeredSpinUp));

            InterfaceSpeed = tsr.Field<System.Int32>(nameof(InterfaceSpeed));

            //UpdateNumber stored in the table, but not loaded here.
        }

        /// <summary>
        /// Needs a boxed UInt32 exactly; any other boxed numeric type throws InvalidCastException.
        /// </summary>
        public override void SetID(object input)
        {
            ControllerID = (System.UInt32)input;
        }

        #region Table Columns
        //Getters & Setters for table columns
        #region Column: Controller
        /// <summary>
        /// Series of bytes representing the name of a unique, installed controller
        /// </summary>
        public System.String Controller { get; set; }

        #endregion
        #region Column: ControllerID
        /// <summary>
        /// Auto-increment identifier for each unique ValControllerInformation
        /// </summary>
        public System.UInt32 ControllerID { get; set; }

        #endregion
        #region Column: AggressiveLpm
        public System.Boolean AggressiveLpm { get; set; }

        #endregion
        #region Column: AutoPartialToSlumber
        public System.Boolean AutoPartialToSlumber { get; set; }

        #endregion
        #region Column: AggressiveDeviceSleepManagementSupported
        public System.Boolean AggressiveDeviceSleepManagementSupported { get; set; }

        #endregion
        #region Column: DeviceSleepSupported
        public System.Boolean DeviceSleepSupported { get; set; }

        #endregion
        #region Column: DeviceSleepSlumberOnly
        public System.Boolean DeviceSleepSlumberOnly { get; set; }

        #endregion
        #region Column: BiosOsHandoff
        public System.Boolean BiosOsHandoff { get; set; }

        #endregion
        #region Column: CommandCompletionCoalescing
        public System.Boolean CommandCompletionCoalescing { get; set; }

        #endregion
        #region Column: EnclosureManagementSupported
        public System.Boolean EnclosureManagementSupported { get; set; }

        #endregion
        #region Column: NumberCommandSlotsPerPortSupported
        public System.Int32 NumberCommandSlotsPerPortSupported { get; set; }

        #endregion
        #region Column: NumberPorts
        public System.Int32 NumberPorts { get; set; }

        #endregion
        #region Column: NvmhciPresent
        public System.Boolean NvmhciPresent { get; set; }

        #endregion
        #region Column: PartialStateCap
        public System.Boolean PartialStateCap { get; set; }

        #endregion
        #region Column: PioMultipleDrqBlock
        public System.Boolean PioMultipleDrqBlock { get; set; }

        #endregion
        #region Column: PortsImplemented
        public System.UInt32 PortsImplemented { get; set; }

        #endregion
        #region Column: PathIDsImplemented
        public System.UInt32 PathIDsImplemented { get; set; }

        #endregion
        #region Column: TargetIDsImplemented
        public System.UInt32 TargetIDsImplemented { get; set; }

        #endregion
        #region Column: SlumberStateTransitionsSupported
        public System.Boolean SlumberStateTransitionsSupported { get; set; }

        #endregion
        #region Column: StaggeredSpinUp
        public System.Boolean StaggeredSpinUp { get; set; }

        #endregion
        #region Column: InterfaceSpeed
        public System.Int32 InterfaceSpeed { get; set; }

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
        /// Throws InvalidCastException when item is not a ValControllerAhciInformationData. Only
        /// the IDs are compared.
        /// </summary>
        public override bool KeysMatch(PsiTableData item)
        {
            return (
                this.ControllerID == ((ValControllerAhciInformationData)item).ControllerID);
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
            if (!datasetToSearch.Tables.Contains(ValControllerAhciInformationData.TableName))
            {
                throw new ArgumentException(
                    String.Format("datasetToSearch missing table \"{0}.\"", TableName));
            }

            object[] lookForData = new object[1];
            lookForData[0] = this.ControllerID;

            // Needs a primary key on the table, made of ControllerID alone, or Rows.Find throws
            // MissingPrimaryKeyException.
            return datasetToSearch.Tables[ValControllerAhciInformationData.TableName].Rows.Find(lookForData);            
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
            if (!datasetToUpdate.Tables.Contains(ValControllerAhciInformationData.TableName))
            {
                throw new ArgumentException(
                    String.Format("datasetToUpdate missing table \"{0}.\"", TableName));
            }

            //Make a dummy version of the table we are looking to update
            var dataTableToUpdate = datasetToUpdate.Tables[TableName].Clone();

            //Make a temporary new row, with the data we use here
            DataRow tempRow = dataTableToUpdate.NewRow();
            // The clone shares only the schema, so this row stays detached and serves only to
            // convert the values through the real column types.
            var typeSafeTempRow = new TypeSafeRow(tempRow);

            //Initialize the row with the data held here
            typeSafeTempRow.SetField<System.String>("Controller", this.Controller);
            typeSafeTempRow.SetField<System.UInt32>("ControllerID", this.ControllerID);
            typeSafeTempRow.SetField<System.Boolean>("AggressiveLpm", this.AggressiveLpm);
            typeSafeTempRow.SetField<System.Boolean>("AutoPartialToSlumber", this.AutoPartialToSlumber);
            typeSafeTempRow.SetField<System.Boolean>("AggressiveDeviceSleepManagementSupported", this.AggressiveDeviceSleepManagementSupported);
            typeSafeTempRow.SetField<System.Boolean>("DeviceSleepSupported", this.DeviceSleepSupported);
            typeSafeTempRow.SetField<System.Boolean>("DeviceSleepSlumberOnly", this.DeviceSleepSlumberOnly);
            typeSafeTempRow.SetField<System.Boolean>("BiosOsHandoff", this.BiosOsHandoff);
            typeSafeTempRow.SetField<System.Boolean>("CommandCompletionCoalescing", this.CommandCompletionCoalescing);
            typeSafeTempRow.SetField<System.Boolean>("EnclosureManagementSupported", this.EnclosureManagementSupported);
            typeSafeTempRow.SetField<System.Int32>("NumberCommandSlotsPerPortSupported", this.NumberCommandSlotsPerPortSupported);
            typeSafeTempRow.SetField<System.Int32>("NumberPorts", this.NumberPorts);
            typeSafeTempRow.SetField<System.Boolean>("NvmhciPresent", this.NvmhciPresent);
            typeSafeTempRow.SetField<System.Boolean>("PartialStateCap", this.PartialStateCap);
            typeSafeTempRow.SetField<System.Boolean>("PioMultipleDrqBlock", this.PioMultipleDrqBlock);
            typeSafeTempRow.SetField<System.UInt32>("PortsImplemented", this.PortsImplemented);
            typeSafeTempRow.SetField<System.UInt32>("PathIDsImplemented", this.PathIDsImplemented);
            typeSafeTempRow.SetField<System.UInt32>("TargetIDsImplemented", this.TargetIDsImplemented);
            typeSafeTempRow.SetField<System.Boolean>("SlumberStateTransitionsSupported", this.SlumberStateTransitionsSupported);
            typeSafeTempRow.SetField<System.Boolean>("StaggeredSpinUp", this.StaggeredSpinUp);
            typeSafeTempRow.SetField<System.Int32>("InterfaceSpeed", this.InterfaceSpeed);
            // Throws InvalidOperationException when UpdateNumber is null.
            typeSafeTempRow.SetField<System.Int32>("UpdateNumber", (System.Int32)this.UpdateNumber);

            //See if this row exists in the data table already
            rowUpdated = this.Find(datasetToUpdate);

            //If this is a matching item to one already in the datatable
            if (rowUpdated != null)
            {
                //Do a generic test for equality between two DataRows
                var typeSaferowUpdated = new TypeSafeRow(rowUpdated);
                // Every stored column except UpdateNumber takes part in this comparison. A row
                // that changed only in its update number is kept as it is, with its earlier
                // number. When adding a column, add it here, to the SetField list above and to the
                // row constructor, or changes to it go undetected.
                if (
                    typeSaferowUpdated.Field<System.String>("Controller") == typeSafeTempRow.Field<System.String>("Controller")
                    && typeSaferowUpdated.Field<System.UInt32>("ControllerID") == typeSafeTempRow.Field<System.UInt32>("ControllerID")
                    && typeSaferowUpdated.Field<System.Boolean>("AggressiveLpm") == typeSafeTempRow.Field<System.Boolean>("AggressiveLpm")
                    && typeSaferowUpdated.Field<System.Boolean>("AutoPartialToSlumber") == typeSafeTempRow.Field<System.Boolean>("AutoPartialToSlumber")
                    && typeSaferowUpdated.Field<System.Boolean>("AggressiveDeviceSleepManagementSupported") == typeSafeTempRow.Field<System.Boolean>("AggressiveDeviceSleepManagementSupported")
                    && typeSaferowUpdated.Field<System.Boolean>("DeviceSleepSupported") == typeSafeTempRow.Field<System.Boolean>("DeviceSleepSupported")
                    && typeSaferowUpdated.Field<System.Boolean>("DeviceSleepSlumberOnly") == typeSafeTempRow.Field<System.Boolean>("DeviceSleepSlumberOnly")
                    && typeSaferowUpdated.Field<System.Boolean>("BiosOsHandoff") == typeSafeTempRow.Field<System.Boolean>("BiosOsHandoff")
                    && typeSaferowUpdated.Field<System.Boolean>("CommandCompletionCoalescing") == typeSafeTempRow.Field<System.Boolean>("CommandCompletionCoalescing")
                    && typeSaferowUpdated.Field<System.Boolean>("EnclosureManagementSupported") == typeSafeTempRow.Field<System.Boolean>("EnclosureManagementSupported")
                    && typeSaferowUpdated.Field<System.Int32>("NumberCommandSlotsPerPortSupported") == typeSafeTempRow.Field<System.Int32>("NumberCommandSlotsPerPortSupported")
                    && typeSaferowUpdated.Field<System.Int32>("NumberPorts") == typeSafeTempRow.Field<System.Int32>("NumberPorts")
                    && typeSaferowUpdated.Field<System.Boolean>("NvmhciPresent") == typeSafeTempRow.Field<System.Boolean>("NvmhciPresent")
                    && typeSaferowUpdated.Field<System.Boolean>("PartialStateCap") == typeSafeTempRow.Field<System.Boolean>("PartialStateCap")
                    && typeSaferowUpdated.Field<System.Boolean>("PioMultipleDrqBlock") == typeSafeTempRow.Field<System.Boolean>("PioMultipleDrqBlock")
                    && typeSaferowUpdated.Field<System.UInt32>("PortsImplemented") == typeSafeTempRow.Field<System.UInt32>("PortsImplemented")
                    && typeSaferowUpdated.Field<System.UInt32>("PathIDsImplemented") == typeSafeTempRow.Field<System.UInt32>("PathIDsImplemented")
                    && typeSaferowUpdated.Field<System.UInt32>("TargetIDsImplemented") == typeSafeTempRow.Field<System.UInt32>("TargetIDsImplemented")
                    && typeSaferowUpdated.Field<System.Boolean>("SlumberStateTransitionsSupported") == typeSafeTempRow.Field<System.Boolean>("SlumberStateTransitionsSupported")
                    && typeSaferowUpdated.Field<System.Boolean>("StaggeredSpinUp") == typeSafeTempRow.Field<System.Boolean>("StaggeredSpinUp")
                    && typeSaferowUpdated.Field<System.Int32>("InterfaceSpeed") == typeSafeTempRow.Field<System.Int32>("InterfaceSpeed"))
                {
                    //The found row is the same as the new row,
                    // so we don't need to do anything
                }
                //If the rows were not the same, update the columns that are different
                else
                {
                    // Once any column differs, every writable column is overwritten, UpdateNumber
                    // included. Read-only and auto-increment columns are kept.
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
                    // Auto-increment columns are left for the table to generate when the row is
                    // added.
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
            // Only the cloned table is disposed; the returned row lives in datasetToUpdate.
            dataTableToUpdate.Dispose();
            dataTableToUpdate = null;
            tempRow = null;

            return rowUpdated;
        }

    }
}
