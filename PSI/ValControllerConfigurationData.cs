/*
 * Maps each controller's configuration from a system-state snapshot onto rows of the
 * ValControllerConfiguration table in a DataSet, keyed by ControllerID. UpdateDataTable pulls
 * every managed_ControllerInfo out of the state values and copies its name, handle and AHCI CSMI
 * configuration into this object's properties. It then calls CreateOrUpdate, which stages those
 * values in a detached row of a cloned schema, looks for an existing row through Find, and either
 * adds a new row or overwrites the found one when a compared field differs. The DataRow
 * constructor goes the other way, loading the properties back from a row of the same table. The
 * properties are the state shared between these steps, so all of them, UpdateNumber included, must
 * be set before CreateOrUpdate runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using PsiData;
using System.Diagnostics.CodeAnalysis;
#pragma warning disable 109
namespace PSI {
    /// <summary>
    /// One instance holds one controller's values at a time. UpdateDataTable reuses the same
    /// instance for every controller, so after it returns the properties hold the last controller's
    /// values.
    /// </summary>
    public class ValControllerConfigurationData : PsiTableData, IDataTableUpdater
    {
        public const string TableName = "ValControllerConfiguration";

        /// <summary>
        /// Returns one row per controller, in the order the state yields them, and an empty state
        /// gives an empty list. Two controllers with the same handle resolve to the same row, which
        /// ends up holding the later one's values and appears twice in the list. Rows are changed
        /// in staticSystemDataSet itself.
        /// </summary>
        public IEnumerable<DataRow> UpdateDataTable(int updateId, DataSet staticSystemDataSet, Dictionary<int, object> systemState) {
            List<DataRow> newRowList = new List<DataRow>();
            foreach ( PsiData.managed_ControllerInfo controllerInfo in PsiSystemDataModel.GetItemsFromSystemState<PsiData.managed_ControllerInfo>(systemState.Values)) {
                PsiData.managed_AhciControllerCsmiConfig csmiConfig = controllerInfo.ahciCsmiConfig;
                // ControllerID, the table key, comes from the controller handle, not from the CSMI
                // block.
                Controller = controllerInfo.controllerName;
                ControllerID = controllerInfo.controllerHandle;
                BiosMajorRevision = csmiConfig.BiosMajorRevision;
                BiosMinorRevision = csmiConfig.BiosMinorRevision;
                BiosBuildRevision = csmiConfig.BiosBuildRevision;
                BiosReleaseRevision = csmiConfig.BiosReleaseRevision;
                BoardId = csmiConfig.BoardId;
                BusType = csmiConfig.BusType;
                ControllerClass = csmiConfig.ControllerClass;
                ControllerFlags = csmiConfig.ControllerFlags;
                FirmwareMajorRevision = csmiConfig.FirmwareMajorRevision;
                FirmwareMinorRevision = csmiConfig.FirmwareMinorRevision;
                FirmwareBuildRevision = csmiConfig.FirmwareBuildRevision;
                FirmwareReleaseRevision = csmiConfig.FirmwareReleaseRevision;
                RedundantBiosMajorRevision = csmiConfig.RedundantBiosMajorRevision;
                RedundantBiosMinorRevision = csmiConfig.RedundantBiosMinorRevision;
                RedundantBiosBuildRevion = csmiConfig.RedundantBiosBuildRevion;
                RedundantBiosReleaseRevision = csmiConfig.RedundantBiosReleaseRevision;
                RedundantFirmwareMajorRevision = csmiConfig.RedundantFirmwareMajorRevision;
                RedundantFirmwareMinorRevision = csmiConfig.RedundantFirmwareMinorRevision;
                RedundantFirmwareBuildRevision = csmiConfig.RedundantFirmwareBuildRevision;
                RedundantFirmwareReleaseRevision = csmiConfig.RedundantFirmwareReleaseRevision;
                SerialNumber = csmiConfig.SerialNumber;
                SlotNumber = csmiConfig.SlotNumber;
                OfflineReason = csmiConfig.OfflineReason;
                Status = csmiConfig.Status;
                // Set on every pass because CreateOrUpdate reads it through .Value.
                this.UpdateNumber = updateId;
                newRowList.Add(this.CreateOrUpdate(staticSystemDataSet));
            }
            return newRowList;
        }

        public override string TableNameInstance => TableName;
        /// <summary>
        /// Names the single key column, and both Find and KeysMatch look only at ControllerID.
        /// </summary>
        public override string Key => "ControllerID";

        public ValControllerConfigurationData()
        {
        }

        /// <summary>
        /// Rejects rows this class cannot map. ADO.NET throws when values are read from a deleted
        /// row, and the table-name check stops a row of another table from being read by matching
        /// column names. UpdateNumber is not loaded here, so it stays null.
        /// </summary>
        public ValControllerConfigurationData(DataRow row)
        {
            if ( row == null )
                throw new ArgumentNullException("row");
            if ( row.RowState == DataRowState.Detached )
                throw new ArgumentException("RowState cannot be 'Detached'", "row");
            if ( row.RowState == DataRowState.Deleted )
                throw new ArgumentException("RowState cannot be 'Deleted'", "row");
            if ( row.Table == null )
                throw new ArgumentException("Table cannot be null", "row");
            if ( row.Table.TableName != TableName )
                throw new ArgumentException("DataRow of wrong table, expected \"ValControllerConfiguration.\", but received \"" + row.Table.TableName + "\"");
            // Keeps the source row on the base class before its columns are read.
            this.Row = row;
            TypeSafeRow tsr = new TypeSafeRow(row);
            Controller = tsr.Field<string>("Controller");
            ControllerID = tsr.Field<uint>("ControllerID");
            BiosMajorRevision = tsr.Field<int>("BiosMajorRevision");
            BiosMinorRevision = tsr.Field<int>("BiosMinorRevision");
            BiosBuildRevision = tsr.Field<int>("BiosBuildRevision");
            BiosReleaseRevision = tsr.Field<int>("BiosReleaseRevision");
            BoardId = tsr.Field<uint>("BoardId");
            BusType = tsr.Field<int>("BusType");
            ControllerClass = tsr.Field<int>("ControllerClass");
            ControllerFlags = tsr.Field<uint>("ControllerFlags");
            FirmwareMajorRevision = tsr.Field<int>("FirmwareMajorRevision");
            FirmwareMinorRevision = tsr.Field<int>("FirmwareMinorRevision");
            FirmwareBuildRevision = tsr.Field<int>("FirmwareBuildRevision");
            FirmwareReleaseRevision = tsr.Field<int>("FirmwareReleaseRevision");
            RedundantBiosMajorRevision = tsr.Field<int>("RedundantBiosMajorRevision");
            RedundantBiosMinorRevision = tsr.Field<int>("RedundantBiosMinorRevision");
            RedundantBiosBuildRevion = tsr.Field<int>("RedundantBiosBuildRevion");
            RedundantBiosReleaseRevision = tsr.Field<int>("RedundantBiosReleaseRevision");
            RedundantFirmwareMajorRevision = tsr.Field<int>("RedundantFirmwareMajorRevision");
            RedundantFirmwareMinorRevision = tsr.Field<int>("RedundantFirmwareMinorRevision");
            RedundantFirmwareBuildRevision = tsr.Field<int>("RedundantFirmwareBuildRevision");
            RedundantFirmwareReleaseRevision = tsr.Field<int>("RedundantFirmwareReleaseRevision");
            SerialNumber = tsr.Field<string>("SerialNumber");
            SlotNumber = tsr.Field<int>("SlotNumber");
            OfflineReason = tsr.Field<int>("OfflineReason");
            Status = tsr.Field<int>("Status");
            return;
        }

        /// <summary>
        /// The cast unboxes, so input must be a boxed uint. A boxed int such as (object)5 throws
        /// InvalidCastException even though the value fits.
        /// </summary>
        public override void SetID(object input) {
            ControllerID = (UInt32)input;
        }

        public string Controller
        {
            get;
            set;
        }

        public  UInt32 ControllerID
        {
            get;
            set;
        }

        public  int BiosMajorRevision
        {
            get;
            set;
        }

        public  int BiosMinorRevision
        {
            get;
            set;
        }

        public  int BiosBuildRevision
        {
            get;
            set;
        }

        public  int BiosReleaseRevision
        {
            get;
            set;
        }

        public  UInt32 BoardId
        {
            get;
            set;
        }

        public  int BusType
        {
            get;
            set;
        }

        public  int ControllerClass
        {
            get;
            set;
        }

        public  UInt32 ControllerFlags
        {
            get;
            set;
        }

        public  int FirmwareMajorRevision
        {
            get;
            set;
        }

        public  int FirmwareMinorRevision
        {
            get;
            set;
        }

        public  int FirmwareBuildRevision
        {
            get;
            set;
        }

        public  int FirmwareReleaseRevision
        {
            get;
            set;
        }

        public  int RedundantBiosMajorRevision
        {
            get;
            set;
        }

        public  int RedundantBiosMinorRevision
        {
            get;
            set;
        }

        public  int RedundantBiosBuildRevion
        {
            get;
            set;
        }

        public  int RedundantBiosReleaseRevision
        {
            get;
            set;
        }

        public  int RedundantFirmwareMajorRevision
        {
            get;
            set;
        }

        public  int RedundantFirmwareMinorRevision
        {
            get;
            set;
        }

        public  int RedundantFirmwareBuildRevision
        {
            get;
            set;
        }

        public  int RedundantFirmwareReleaseRevision
        {
            get;
            set;
        }

        public string SerialNumber
        {
            get;
            set;
        }

        public  int SlotNumber
        {
            get;
            set;
        }

        public  int OfflineReason
        {
            get;
            set;
        }

        public  int Status
        {
            get;
            set;
        }

        /// <summary>
        /// Nullable because only UpdateDataTable sets it. It must have a value before
        /// CreateOrUpdate is called.
        /// </summary>
        public int? UpdateNumber
        {
            get;
            set;
        }

        /// <summary>
        /// Compares keys only. The cast throws InvalidCastException when item is a different
        /// PsiTableData type.
        /// </summary>
        public override bool KeysMatch(PsiTableData item)
        {
            return (this.ControllerID == ((ValControllerConfigurationData)item).ControllerID);
        }

        /// <summary>
        /// Looks up the row by primary key through DataRowCollection.Find. The call returns null
        /// when no row has this ControllerID, and it throws when the table's primary key is missing
        /// or has more than one column.
        /// </summary>
        public DataRow Find(DataSet datasetToSearch)
        {
            if ( datasetToSearch == null ) {
                throw new ArgumentNullException("datasetToSearch");
            }
            // Checked first because Tables[TableName] would return null for a missing table and
            // fail later with a less clear error.
            if ( !datasetToSearch.Tables.Contains(TableName) ) {
                throw new ArgumentException("datasetToSearch missing table \"ValControllerConfiguration.\"");
            }
            object[] keyFields = new object[1] {
                ControllerID
            };
            return datasetToSearch.Tables[TableName].Rows.Find(keyFields);
        }

        /// <summary>
        /// Writes this object's properties into datasetToUpdate and returns the affected row. Rows
        /// whose compared data is unchanged are left untouched.
        /// </summary>
        public DataRow CreateOrUpdate(DataSet datasetToUpdate) {
            DataRow row = null;
            if ( datasetToUpdate == null ) {
                throw new ArgumentNullException("datasetToUpdate");
            }
            if ( !datasetToUpdate.Tables.Contains(TableName) ) {
                throw new ArgumentException("datasetToUpdate missing table \"ValControllerConfiguration.\"");
            }
            // Clone copies the schema without data, so tempRow gets the live column types,
            // defaults and constraints while staging values away from the live table.
            DataTable boundTable = datasetToUpdate.Tables[TableName].Clone();
            // tempRow is never added to boundTable and only holds the staged values.
            DataRow tempRow = boundTable.NewRow();
            TypeSafeRow tsr = new TypeSafeRow(tempRow);
            tsr.SetField<string>("Controller", Controller);
            tsr.SetField<uint>("ControllerID", ControllerID);
            tsr.SetField<int>("BiosMajorRevision", BiosMajorRevision);
            tsr.SetField<int>("BiosMinorRevision", BiosMinorRevision);
            tsr.SetField<int>("BiosBuildRevision", BiosBuildRevision);
            tsr.SetField<int>("BiosReleaseRevision", BiosReleaseRevision);
            tsr.SetField<uint>("BoardId", BoardId);
            tsr.SetField<int>("BusType", BusType);
            tsr.SetField<int>("ControllerClass", ControllerClass);
            tsr.SetField<uint>("ControllerFlags", ControllerFlags);
            tsr.SetField<int>("FirmwareMajorRevision", FirmwareMajorRevision);
            tsr.SetField<int>("FirmwareMinorRevision", FirmwareMinorRevision);
            tsr.SetField<int>("FirmwareBuildRevision", FirmwareBuildRevision);
            tsr.SetField<int>("FirmwareReleaseRevision", FirmwareReleaseRevision);
            tsr.SetField<int>("RedundantBiosMajorRevision", RedundantBiosMajorRevision);
            tsr.SetField<int>("RedundantBiosMinorRevision", RedundantBiosMinorRevision);
            tsr.SetField<int>("RedundantBiosBuildRevion", RedundantBiosBuildRevion);
            tsr.SetField<int>("RedundantBiosReleaseRevision", RedundantBiosReleaseRevision);
            tsr.SetField<int>("RedundantFirmwareMajorRevision", RedundantFirmwareMajorRevision);
            tsr.SetField<int>("RedundantFirmwareMinorRevision", RedundantFirmwareMinorRevision);
            tsr.SetField<int>("RedundantFirmwareBuildRevision", RedundantFirmwareBuildRevision);
            tsr.SetField<int>("RedundantFirmwareReleaseRevision", RedundantFirmwareReleaseRevision);
            tsr.SetField<string>("SerialNumber", SerialNumber);
            tsr.SetField<int>("SlotNumber", SlotNumber);
            tsr.SetField<int>("OfflineReason", OfflineReason);
            tsr.SetField<int>("Status", Status);
            // .Value throws InvalidOperationException when UpdateNumber is null, as it is for
            // instances built by the DataRow constructor unless it is set afterwards.
            tsr.SetField<int>("UpdateNumber", UpdateNumber.Value);
            row = Find(datasetToUpdate);
            if ( row != null ) {
                TypeSafeRow trow = new TypeSafeRow(row);
                // Compares the 26 data fields, leaving out UpdateNumber. If they all match, the
                // empty branch leaves the row and its RowState alone, so change tracking sees only
                // real changes, and the row keeps its earlier UpdateNumber. For example, an
                // existing row with Status 1 against a staged Status 2 fails the test, and the
                // else branch rewrites every writable column.
                if ( trow.Field<string>("Controller") == tsr.Field<string>("Controller") && trow.Field<uint>("ControllerID") == tsr.Field<uint>("ControllerID") && trow.Field<int>("BiosMajorRevision") == tsr.Field<int>("BiosMajorRevision") && trow.Field<int>("BiosMinorRevision") == tsr.Field<int>("BiosMinorRevision") && trow.Field<int>("BiosBuildRevision") == tsr.Field<int>("BiosBuildRevision") && trow.Field<int>("BiosReleaseRevision") == tsr.Field<int>("BiosReleaseRevision") && trow.Field<uint>("BoardId") == tsr.Field<uint>("BoardId") && trow.Field<int>("BusType") == tsr.Field<int>("BusType") && trow.Field<int>("ControllerClass") == tsr.Field<int>("ControllerClass") && trow.Field<uint>("ControllerFlags") == tsr.Field<uint>("ControllerFlags") && trow.Field<int>("FirmwareMajorRevision") == tsr.Field<int>("FirmwareMajorRevision") && trow.Field<int>("FirmwareMinorRevision") == tsr.Field<int>("FirmwareMinorRevision") && trow.Field<int>("FirmwareBuildRevision") == tsr.Field<int>("FirmwareBuildRevision") && trow.Field<int>("FirmwareReleaseRevision") == tsr.Field<int>("FirmwareReleaseRevision") && trow.Field<int>("RedundantBiosMajorRevision") == tsr.Field<int>("RedundantBiosMajorRevision") && trow.Field<int>("RedundantBiosMinorRevision") == tsr.Field<int>("RedundantBiosMinorRevision") && trow.Field<int>("RedundantBiosBuildRevion") == tsr.Field<int>("RedundantBiosBuildRevion") && trow.Field<int>("RedundantBiosReleaseRevision") == tsr.Field<int>("RedundantBiosReleaseRevision") && trow.Field<int>("RedundantFirmwareMajorRevision") == tsr.Field<int>("RedundantFirmwareMajorRevision") && trow.Field<int>("RedundantFirmwareMinorRevision") == tsr.Field<int>("RedundantFirmwareMinorRevision") && trow.Field<int>("RedundantFirmwareBuildRevision") == tsr.Field<int>("RedundantFirmwareBuildRevision") && trow.Field<int>("RedundantFirmwareReleaseRevision") == tsr.Field<int>("RedundantFirmwareReleaseRevision") && trow.Field<string>("SerialNumber") == tsr.Field<string>("SerialNumber") && trow.Field<int>("SlotNumber") == tsr.Field<int>("SlotNumber") && trow.Field<int>("OfflineReason") == tsr.Field<int>("OfflineReason") && trow.Field<int>("Status") == tsr.Field<int>("Status")) {
                }else {
                    // Columns are looked up by name in tempRow because it belongs to the cloned
                    // table, whose DataColumn objects differ from the live ones. Read-only columns
                    // are skipped because writing them throws, and auto-increment columns keep
                    // their generated values. UpdateNumber is copied here, so a changed row takes
                    // the new update number.
                    foreach ( DataColumn column in datasetToUpdate.Tables[TableName].Columns ) {
                        if ( ( !column.ReadOnly && !column.AutoIncrement ) ) {
                            row[column] = tempRow[column.ColumnName];
                        }
                    }
                }
            }else {
                // NewRow fills in defaults and the next auto-increment values before the writable
                // columns are copied over.
                DataRow newItemRow = datasetToUpdate.Tables[TableName].NewRow();
                foreach ( DataColumn column in datasetToUpdate.Tables[TableName].Columns ) {
                    if ( ( !column.ReadOnly && !column.AutoIncrement ) ) {
                        newItemRow[column] = tempRow[column.ColumnName];
                    }
                }
                // Adding the row applies the live table's constraints, so a value that breaks one
                // throws here after the row has been filled in.
                datasetToUpdate.Tables[TableName].Rows.Add(newItemRow);
                row = newItemRow;
            }
            // Releases the scratch table once its values have been copied. The returned row
            // belongs to the live table, not to boundTable.
            boundTable.Clear();
            boundTable.Dispose();
            boundTable = null;
            tempRow = null;
            // Returns the existing row when one matched the key, whether or not it changed, else the
            // row just added.
            return row;
        }

    }

}
#pragma warning restore 109
