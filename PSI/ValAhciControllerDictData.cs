namespace PSI
{
    using System;
    using System.Data;
    using System.Globalization;
    using System.Collections.Generic;

    /// <summary>
    /// Strongly-typed representation of data in ValAhciControllerDict table.
    /// </summary>
    public class ValAhciControllerDictData : PsiTableData, IDataTableUpdater
    {
        /// <summary>
        /// Public string representing the table name
        /// </summary>
        public const string TableName = "ValAhciControllerDict";
        
        /// <summary>
        /// Method invoked to update the database table
        /// </summary>
        /// <param name="updateId">The update number in the database.</param>
        /// <param name="staticSystemDataSet">Static data retrieved from a previous call to "GetStaticDataModel().CreateStaticDataSet()" or null if not available.</param>
        /// <param name="systemState">The System Data for the current system.</param>
        /// <returns>An enumeration of updated DataRows.</returns>
        public IEnumerable<DataRow> UpdateDataTable(int updateId, DataSet staticSystemDataSet, Dictionary<int, object> systemState)
        {
            // The list keeps the order in which systemState yields the controllers. It stays empty
            // when there are none.
            List<DataRow> dataRows = new List<DataRow>();

            // The same instance is reused for every controller. All columns must be assigned
            // before CreateOrUpdate reads them, or values from the previous controller would leak
            // into this row. If two controllers report the same ScsiHost, the second one finds the
            // row the first just added and overwrites it. The list then holds that same row twice.
            foreach (PsiData.managed_ControllerInfo controllerInfo in PsiSystemDataModel.GetItemsFromSystemState<PsiData.managed_ControllerInfo>(systemState.Values))
            {
                this.Controller = controllerInfo.controllerName;
                this.ScsiHost = controllerInfo.controllerAddress.scsiAddress.host;
                this.Type = controllerInfo.type;
                this.MaxPhysPerPort = controllerInfo.maxPhysPerPort;
                this.BuildType = controllerInfo.buildType;
                this.FuaEnabled = controllerInfo.fuaEnabled;
                this.HwXor = controllerInfo.capabilities.XorSupport;
                // The enum is stored as its int value, so the numbering of the enum members is
                // what ends up persisted.
                this.PrebootDriverType = (int)controllerInfo.prebootDriverType;
                this.VendorId = controllerInfo.hardwareVer.vendorId;
                this.DeviceId = controllerInfo.hardwareVer.deviceId;
                this.HardwareRevision = controllerInfo.hardwareVer.hardwareRevisionId;
                // The explicit ushort cast keeps only the low 16 bits and does not throw, so a
                // count above 65535 wraps. For example, 65536 is stored as 0.
                this.TotalDisksSupported = (ushort)(controllerInfo.totalSupportedDisks);
                // The raid details are a separate item in systemState, reached through the handle
                // stored on the controller; a controller without RAID has no limits, so they are 0.
                PsiData.managed_RaidInfo raidInfo = controllerInfo.raidInfoHandle == PsiData.InvalidHandle.Value ? new PsiData.managed_RaidInfo() : PsiSystemDataModel.GetAs<PsiData.managed_RaidInfo>(controllerInfo.raidInfoHandle, systemState);
                // The three raidInfo counts are narrowed to ushort the same way, so values above
                // 65535 wrap instead of failing.
                this.VolumesPerArray = (ushort)raidInfo.maxVolumesPerArray;
                this.DisksPerArray = (ushort)raidInfo.maxDisksPerArray;
                this.MaxVolumeCount = (ushort)raidInfo.maxVolumesPerHba;
                this.RstCachingSupported = controllerInfo.capabilities.SupportsNvc;
                this.OptaneSupported = controllerInfo.capabilities.SupportsNgsa;
                this.ReadPatrolSupported = controllerInfo.capabilities.ReadPatrol;
                this.RohiSupported = controllerInfo.capabilities.RohiSupport;
                this.AOACSupported = controllerInfo.capabilities.AOACSupported;
                this.TrimRAID0Supported = controllerInfo.capabilities.TrimRAID0Supported;
                this.HDDUnlockSupported = controllerInfo.capabilities.HDDUnlockSupported;
                this.HybridHintingSupported = controllerInfo.capabilities.HybridHintingSupported;
                this.RsteMajorVer = controllerInfo.driverVersionInfo.majorVersion;
                this.RsteMinorVer = controllerInfo.driverVersionInfo.minorVersion;
                this.RsteHotFix = controllerInfo.driverVersionInfo.hotFixNum;
                this.RsteBuildNum = controllerInfo.driverVersionInfo.buildNum;
                this.OromMajorVer = controllerInfo.preBootMgrVersionInfo.majorVersion;
                this.OromMinorVer = controllerInfo.preBootMgrVersionInfo.minorVersion;
                this.OromHotFix = controllerInfo.preBootMgrVersionInfo.hotFixNum;
                this.OromBuildNum = controllerInfo.preBootMgrVersionInfo.buildNum;
                this.Raid0Supported = controllerInfo.capabilities.Raid0Supported;
                this.Raid1Supported = controllerInfo.capabilities.Raid1Supported;
                this.Raid10Supported = controllerInfo.capabilities.Raid10Supported;
                this.Raid1ESupported = controllerInfo.capabilities.Raid1ESupported;
                this.Raid5Supported = controllerInfo.capabilities.Raid5Supported;
                this.RaidIrrtSupported = controllerInfo.capabilities.RaidIrrtSupported;
                this.StripSize4KbSupported = controllerInfo.capabilities.StripSize4KbSupported;
                this.StripSize8KbSupported = controllerInfo.capabilities.StripSize8KbSupported;
                this.StripSize16KbSupported = controllerInfo.capabilities.StripSize16KbSupported;
                this.StripSize32KbSupported = controllerInfo.capabilities.StripSize32KbSupported;
                this.StripSize64KbSupported = controllerInfo.capabilities.StripSize64KbSupported;
                this.StripSize128KbSupported = controllerInfo.capabilities.StripSize128KbSupported;
                this.StripSize256KbSupported = controllerInfo.capabilities.StripSize256KbSupported;
                this.StripSize512KbSupported = controllerInfo.capabilities.StripSize512KbSupported;
                this.StripSize1MbSupported = controllerInfo.capabilities.StripSize1MbSupported;
                this.StripSize2MbSupported = controllerInfo.capabilities.StripSize2MbSupported;
                this.StripSize4MbSupported = controllerInfo.capabilities.StripSize4MbSupported;
                this.StripSize8MbSupported = controllerInfo.capabilities.StripSize8MbSupported;
                this.G2TbDisksSupported = controllerInfo.capabilities.TwoTbDiskSupport;
                this.G2TbVolumesSupported = controllerInfo.capabilities.TwoTbVolumeSupport;
                // UpdateNumber must be set before CreateOrUpdate, which reads it through .Value
                // and would throw if it were still null.
                this.UpdateNumber = updateId;
                // CreateOrUpdate throws ArgumentNullException when staticSystemDataSet is null, so
                // a null static data set ends the whole update on the first controller. When it
                // succeeds, the row goes into the list whether it was changed or left alone. The
                // list therefore has one entry per controller, even where nothing changed.
                dataRows.Add(this.CreateOrUpdate(staticSystemDataSet));
            }

            return dataRows;
        }

        /// <summary>
        /// Gets table name associated with this TableCollection
        /// </summary>
        public override string TableNameInstance
        {
            get
            {
                // Returns the same constant that Find, CreateOrUpdate and the row constructor
                // check against.
                return ValAhciControllerDictData.TableName;
            }
        }

        /// <summary>
        /// Returns the column name associated with this table's unique, non-zero key.
        /// </summary>
        public override string Key
        {
            get
            {
                // This must stay the same column that Find, KeysMatch and SetID use.
                return "ScsiHost";
            }
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <returns>ValAhciControllerDictData</returns>
        public ValAhciControllerDictData() : base()
        {
        }

        /// <summary>
        /// Copy Constructor.
        /// </summary>
        /// <param name="row">The DataRow to be used.</param>
        public ValAhciControllerDictData(DataRow row)
        {
            // The checks run in this order so that each one reports the first problem with the
            // row. A Detached or Deleted row would otherwise fail later while its fields are being
            // read.
            if (null == row)
            {
                throw new ArgumentNullException("row");
            }

            if (DataRowState.Detached == row.RowState)
            {
                throw new System.ArgumentException("RowState cannot be 'Detached'", "row");
            }

            if (DataRowState.Deleted == row.RowState)
            {
                throw new System.ArgumentException("RowState cannot be 'Deleted'", "row");
            }

            if (null == row.Table)
            {
                throw new System.ArgumentException("Table cannot be null", "row");
            }

            // Table names are compared exactly, including case, against ValAhciControllerDict.
            if (row.Table.TableName != TableName)
            {
                throw new System.ArgumentException(string.Format(CultureInfo.InvariantCulture, "DataRow of wrong table, expected \"{0}.\", but received \"{1}\"", TableName, row.Table.TableName));
            }            
            
            // The source row is kept, and every column is read through TypeSafeRow with the same
            // types that CreateOrUpdate writes. A column whose stored type differs will fail here.
            this.Row = row;
            TypeSafeRow dataRow = new TypeSafeRow(row);
            this.Controller = dataRow.Field<string>("Controller");
            // ScsiHost is the key, so it must be present and of byte type for later calls to Find
            // and KeysMatch to work.
            this.ScsiHost = dataRow.Field<byte>("ScsiHost");
            this.Type = dataRow.Field<int>("Type");
            this.MaxPhysPerPort = dataRow.Field<uint>("MaxPhysPerPort");
            this.BuildType = dataRow.Field<int>("BuildType");
            this.FuaEnabled = dataRow.Field<bool>("FuaEnabled");
            this.HwXor = dataRow.Field<bool>("HwXor");
            this.PrebootDriverType = dataRow.Field<int>("PrebootDriverType");
            this.VendorId = dataRow.Field<ushort>("VendorId");
            this.DeviceId = dataRow.Field<ushort>("DeviceId");
            this.HardwareRevision = dataRow.Field<ushort>("HardwareRevision");
            this.TotalDisksSupported = dataRow.Field<ushort>("TotalDisksSupported");
            this.VolumesPerArray = dataRow.Field<ushort>("VolumesPerArray");
            this.DisksPerArray = dataRow.Field<ushort>("DisksPerArray");
            this.MaxVolumeCount = dataRow.Field<ushort>("MaxVolumeCount");
            this.RstCachingSupported = dataRow.Field<bool>("RstCachingSupported");
            this.OptaneSupported = dataRow.Field<bool>("OptaneSupported");
            this.ReadPatrolSupported = dataRow.Field<bool>("ReadPatrolSupported");
            this.RohiSupported = dataRow.Field<bool>("RohiSupported");
            this.AOACSupported = dataRow.Field<bool>("AOACSupported");
            this.TrimRAID0Supported = dataRow.Field<bool>("TrimRAID0Supported");
            this.HDDUnlockSupported = dataRow.Field<bool>("HDDUnlockSupported");
            this.HybridHintingSupported = dataRow.Field<bool>("HybridHintingSupported");
            this.RsteMajorVer = dataRow.Field<uint>("RsteMajorVer");
            this.RsteMinorVer = dataRow.Field<uint>("RsteMinorVer");
            this.RsteHotFix = dataRow.Field<uint>("RsteHotFix");
            this.RsteBuildNum = dataRow.Field<uint>("RsteBuildNum");
            this.OromMajorVer = dataRow.Field<uint>("OromMajorVer");
            this.OromMinorVer = dataRow.Field<uint>("OromMinorVer");
            this.OromHotFix = dataRow.Field<uint>("OromHotFix");
            this.OromBuildNum = dataRow.Field<uint>("OromBuildNum");
            this.Raid0Supported = dataRow.Field<bool>("Raid0Supported");
            this.Raid1Supported = dataRow.Field<bool>("Raid1Supported");
            this.Raid10Supported = dataRow.Field<bool>("Raid10Supported");
            this.Raid1ESupported = dataRow.Field<bool>("Raid1ESupported");
            this.Raid5Supported = dataRow.Field<bool>("Raid5Supported");
            this.RaidIrrtSupported = dataRow.Field<bool>("RaidIrrtSupported");
            this.StripSize4KbSupported = dataRow.Field<bool>("StripSize4KbSupported");
            this.StripSize8KbSupported = dataRow.Field<bool>("StripSize8KbSupported");
            this.StripSize16KbSupported = dataRow.Field<bool>("StripSize16KbSupported");
            this.StripSize32KbSupported = dataRow.Field<bool>("StripSize32KbSupported");
            this.StripSize64KbSupported = dataRow.Field<bool>("StripSize64KbSupported");
            this.StripSize128KbSupported = dataRow.Field<bool>("StripSize128KbSupported");
            this.StripSize256KbSupported = dataRow.Field<bool>("StripSize256KbSupported");
            this.StripSize512KbSupported = dataRow.Field<bool>("StripSize512KbSupported");
            this.StripSize1MbSupported = dataRow.Field<bool>("StripSize1MbSupported");
            this.StripSize2MbSupported = dataRow.Field<bool>("StripSize2MbSupported");
            this.StripSize4MbSupported = dataRow.Field<bool>("StripSize4MbSupported");
            this.StripSize8MbSupported = dataRow.Field<bool>("StripSize8MbSupported");
            this.G2TbDisksSupported = dataRow.Field<bool>("G2TbDisksSupported");
            this.G2TbVolumesSupported = dataRow.Field<bool>("G2TbVolumesSupported");
        }
        
        /// <summary>
        /// Sets the primary/unique key of the item.
        /// </summary>
        /// <param name="input">Key.</param>
        public override void SetID(object input)
        {
            // Unboxing requires the boxed value to be exactly a byte. A boxed int, even one as
            // small as 3, throws InvalidCastException here.
            this.ScsiHost = (byte)input;
        }

        #region Columns
        /// <summary>
        /// Gets or sets the "Controller" column value.
        /// </summary>
        public string Controller { get; set; }
        
        /// <summary>
        /// Gets or sets the "ScsiHost" column value.
        /// </summary>
        public byte ScsiHost { get; set; }
        
        /// <summary>
        /// Gets or sets the "Type" column value.
        /// </summary>
        public int Type { get; set; }
        
        /// <summary>
        /// Gets or sets the "MaxPhysPerPort" column value.
        /// </summary>
        public uint MaxPhysPerPort { get; set; }
        
        /// <summary>
        /// Gets or sets the "BuildType" column value.
        /// </summary>
        public int BuildType { get; set; }
        
        /// <summary>
        /// Gets or sets the "FuaEnabled" column value.
        /// </summary>
        public bool FuaEnabled { get; set; }
        
        /// <summary>
        /// Gets or sets the "HwXor" column value.
        /// </summary>
        public bool HwXor { get; set; }
        
        /// <summary>
        /// Gets or sets the "PrebootDriverType" column value.
        /// </summary>
        public int PrebootDriverType { get; set; }
        
        /// <summary>
        /// Gets or sets the "VendorId" column value.
        /// </summary>
        public ushort VendorId { get; set; }
        
        /// <summary>
        /// Gets or sets the "DeviceId" column value.
        /// </summary>
        public ushort DeviceId { get; set; }
        
        /// <summary>
        /// Gets or sets the "HardwareRevision" column value.
        /// </summary>
        public ushort HardwareRevision { get; set; }
        
        /// <summary>
        /// Gets or sets the "TotalDisksSupported" column value.
        /// </summary>
        public ushort TotalDisksSupported { get; set; }

        /// <summary>
        /// Gets or sets the "VolumesPerArray" column value.
        /// </summary>
        public ushort VolumesPerArray { get; set; }

        /// <summary>
        /// Gets or sets the "DisksPerArray" column value.
        /// </summary>
        public ushort DisksPerArray { get; set; }

        /// <summary>
        /// Gets or sets the "MaxVolumeCount" column value.
        /// </summary>
        public ushort MaxVolumeCount { get; set; }

        /// <summary>
        /// Gets or sets the "RstCachingSupported" column value.
        /// </summary>
        public bool RstCachingSupported { get; set; }
        
        /// <summary>
        /// Gets or sets the "OptaneSupported" column value.
        /// </summary>
        public bool OptaneSupported { get; set; }
        
        /// <summary>
        /// Gets or sets the "ReadPatrolSupported" column value.
        /// </summary>
        public bool ReadPatrolSupported { get; set; }
        
        /// <summary>
        /// Gets or sets the "RohiSupported" column value.
        /// </summary>
        public bool RohiSupported { get; set; }

        /// <summary>
        /// Gets or sets the "AOACSupported" column value.
        /// </summary>
        public bool AOACSupported { get; set; }

        /// <summary>
        /// Gets or sets the "TrimRAID0Supported" column value.
        /// </summary>
        public bool TrimRAID0Supported { get; set; }

        /// <summary>
        /// Gets or sets the "HDDUnlockSupported" column value.
        /// </summary>
        public bool HDDUnlockSupported { get; set; }

        /// <summary>
        /// Gets or sets the "HybridHintingSupported" column value.
        /// </summary>
        public bool HybridHintingSupported { get; set; }

        /// <summary>
        /// Gets or sets the "RsteMajorVer" column value.
        /// </summary>
        public uint RsteMajorVer { get; set; }
        
        /// <summary>
        /// Gets or sets the "RsteMinorVer" column value.
        /// </summary>
        public uint RsteMinorVer { get; set; }
        
        /// <summary>
        /// Gets or sets the "RsteHotFix" column value.
        /// </summary>
        public uint RsteHotFix { get; set; }
        
        /// <summary>
        /// Gets or sets the "RsteBuildNum" column value.
        /// </summary>
        public uint RsteBuildNum { get; set; }
        
        /// <summary>
        /// Gets or sets the "OromMajorVer" column value.
        /// </summary>
        public uint OromMajorVer { get; set; }
        
        /// <summary>
        /// Gets or sets the "OromMinorVer" column value.
        /// </summary>
        public uint OromMinorVer { get; set; }
        
        /// <summary>
        /// Gets or sets the "OromHotFix" column value.
        /// </summary>
        public uint OromHotFix { get; set; }
        
        /// <summary>
        /// Gets or sets the "OromBuildNum" column value.
        /// </summary>
        public uint OromBuildNum { get; set; }
        
        /// <summary>
        /// Gets or sets the "Raid0Supported" column value.
        /// </summary>
        public bool Raid0Supported { get; set; }
        
        /// <summary>
        /// Gets or sets the "Raid1Supported" column value.
        /// </summary>
        public bool Raid1Supported { get; set; }
        
        /// <summary>
        /// Gets or sets the "Raid10Supported" column value.
        /// </summary>
        public bool Raid10Supported { get; set; }
        
        /// <summary>
        /// Gets or sets the "Raid1ESupported" column value.
        /// </summary>
        public bool Raid1ESupported { get; set; }
        
        /// <summary>
        /// Gets or sets the "Raid5Supported" column value.
        /// </summary>
        public bool Raid5Supported { get; set; }
        
        /// <summary>
        /// Gets or sets the "RaidIrrtSupported" column value.
        /// </summary>
        public bool RaidIrrtSupported { get; set; }
        
        /// <summary>
        /// Gets or sets the "StripSize4KbSupported" column value.
        /// </summary>
        public bool StripSize4KbSupported { get; set; }
        
        /// <summary>
        /// Gets or sets the "StripSize8KbSupported" column value.
        /// </summary>
        public bool StripSize8KbSupported { get; set; }
        
        /// <summary>
        /// Gets or sets the "StripSize16KbSupported" column value.
        /// </summary>
        public bool StripSize16KbSupported { get; set; }
        
        /// <summary>
        /// Gets or sets the "StripSize32KbSupported" column value.
        /// </summary>
        public bool StripSize32KbSupported { get; set; }
        
        /// <summary>
        /// Gets or sets the "StripSize64KbSupported" column value.
        /// </summary>
        public bool StripSize64KbSupported { get; set; }
        
        /// <summary>
        /// Gets or sets the "StripSize128KbSupported" column value.
        /// </summary>
        public bool StripSize128KbSupported { get; set; }
        
        /// <summary>
        /// Gets or sets the "StripSize256KbSupported" column value.
        /// </summary>
        public bool StripSize256KbSupported { get; set; }
        
        /// <summary>
        /// Gets or sets the "StripSize512KbSupported" column value.
        /// </summary>
        public bool StripSize512KbSupported { get; set; }
        
        /// <summary>
        /// Gets or sets the "StripSize1MbSupported" column value.
        /// </summary>
        public bool StripSize1MbSupported { get; set; }
        
        /// <summary>
        /// Gets or sets the "StripSize2MbSupported" column value.
        /// </summary>
        public bool StripSize2MbSupported { get; set; }
        
        /// <summary>
        /// Gets or sets the "StripSize4MbSupported" column value.
        /// </summary>
        public bool StripSize4MbSupported { get; set; }
        
        /// <summary>
        /// Gets or sets the "StripSize8MbSupported" column value.
        /// </summary>
        public bool StripSize8MbSupported { get; set; }

        /// <summary>
        /// Gets or sets the "G2TbDisksSupported" column value.
        /// </summary>
        public bool G2TbDisksSupported { get; set; }

        /// <summary>
        /// Gets or sets the "G2TbVolumesSupported" column value.
        /// </summary>
        public bool G2TbVolumesSupported { get; set; }

        /// <summary>
        /// Gets or sets the "UpdateNumber" column value.
        /// </summary>
        public int? UpdateNumber { get; set; }
        #endregion

        /// <summary>
        /// Method to check whether two objects passed into the function
        /// have the same values for the key columns
        /// </summary>
        /// <param name="item">Item implementing PsiTableData</param>
        /// <returns>Whether input and current item have aqueal key values</returns>
        public override bool KeysMatch (PsiTableData item)
        {
            // The cast throws InvalidCastException when item is some other PsiTableData type. Only
            // ScsiHost is compared, which matches the Key column.
            return this.ScsiHost == ((ValAhciControllerDictData)item).ScsiHost;
        }

        /// <summary>
        /// Searches the DataSet provided for a DataRow that corresponds to this data.
        /// </summary>
        /// <param name="datasetToSearch">The DataSet to search in.</param>
        /// <returns>DataRow found in the DataSet or null if no DataRow found</returns>
        public DataRow Find(DataSet datasetToSearch)
        {
            if (null == datasetToSearch)
            {
                throw new ArgumentNullException("datasetToSearch");
            }

            // Checking for the table first gives an ArgumentException that names the missing
            // table, instead of a failure later inside the indexer.
            if (false == datasetToSearch.Tables.Contains(TableName))
            {
                throw new ArgumentException("datasetToSearch missing table \"ValAhciControllerDict.\"");
            }
            object[] keyValue = new object[] { this.ScsiHost };
            // Rows.Find searches by the table's primary key, so the table must have one defined on
            // ScsiHost. A table without a primary key throws MissingPrimaryKeyException. If no row
            // has this key, the result is null.
            return datasetToSearch.Tables[TableName].Rows.Find(keyValue);
        }

        /// <summary>
        /// Creates or Updates the DataSet provided depending on if DataRow found
        /// with the same key.
        /// </summary>
        /// <param name="datasetToUpdate">The DataSet to update if necessary.</param>
        /// <returns>updated DataRow</returns>
        public DataRow CreateOrUpdate(DataSet datasetToUpdate)
        {
            DataRow updateRow = null;

            if (null == datasetToUpdate)
            {
                throw new ArgumentNullException("datasetToUpdate");
            }

            // Without the target table there is nothing to clone or update, so the call stops
            // before building any row.
            if (false == datasetToUpdate.Tables.Contains(TableName))
            {
                throw new ArgumentException("datasetToUpdate missing table \"ValAhciControllerDict.\"");
            }

            // Create a Temporary DataTable so that we don't disturb the provided DataTable
            // Note: Clone() copies the schema only.  We do not really need Data, just DataRow
            DataTable tmpTable = datasetToUpdate.Tables[TableName].Clone();
            // The row belongs to the schema-only clone, so filling it cannot raise change events,
            // break constraints or add rows to the caller's table.
            DataRow newRow = tmpTable.NewRow();
            TypeSafeRow updateDataRow = new TypeSafeRow(newRow);
            updateDataRow.SetField<string>("Controller", this.Controller);
            updateDataRow.SetField<byte>("ScsiHost", this.ScsiHost);
            updateDataRow.SetField<int>("Type", this.Type);
            updateDataRow.SetField<uint>("MaxPhysPerPort", this.MaxPhysPerPort);
            updateDataRow.SetField<int>("BuildType", this.BuildType);
            updateDataRow.SetField<bool>("FuaEnabled", this.FuaEnabled);
            updateDataRow.SetField<bool>("HwXor", this.HwXor);
            updateDataRow.SetField<int>("PrebootDriverType", this.PrebootDriverType);
            updateDataRow.SetField<ushort>("VendorId", this.VendorId);
            updateDataRow.SetField<ushort>("DeviceId", this.DeviceId);
            updateDataRow.SetField<ushort>("HardwareRevision", this.HardwareRevision);
            updateDataRow.SetField<ushort>("TotalDisksSupported", this.TotalDisksSupported);
            updateDataRow.SetField<ushort>("VolumesPerArray", this.VolumesPerArray);
            updateDataRow.SetField<ushort>("DisksPerArray", this.DisksPerArray);
            updateDataRow.SetField<ushort>("MaxVolumeCount", this.MaxVolumeCount);
            updateDataRow.SetField<bool>("RstCachingSupported", this.RstCachingSupported);
            updateDataRow.SetField<bool>("OptaneSupported", this.OptaneSupported);
            updateDataRow.SetField<bool>("ReadPatrolSupported", this.ReadPatrolSupported);
            updateDataRow.SetField<bool>("RohiSupported", this.RohiSupported);
            updateDataRow.SetField<bool>("AOACSupported", this.AOACSupported);
            updateDataRow.SetField<bool>("TrimRAID0Supported", this.TrimRAID0Supported);
            updateDataRow.SetField<bool>("HDDUnlockSupported", this.HDDUnlockSupported);
            updateDataRow.SetField<bool>("HybridHintingSupported", this.HybridHintingSupported);
            updateDataRow.SetField<uint>("RsteMajorVer", this.RsteMajorVer);
            updateDataRow.SetField<uint>("RsteMinorVer", this.RsteMinorVer);
            updateDataRow.SetField<uint>("RsteHotFix", this.RsteHotFix);
            updateDataRow.SetField<uint>("RsteBuildNum", this.RsteBuildNum);
            updateDataRow.SetField<uint>("OromMajorVer", this.OromMajorVer);
            updateDataRow.SetField<uint>("OromMinorVer", this.OromMinorVer);
            updateDataRow.SetField<uint>("OromHotFix", this.OromHotFix);
            updateDataRow.SetField<uint>("OromBuildNum", this.OromBuildNum);
            updateDataRow.SetField<bool>("Raid0Supported", this.Raid0Supported);
            updateDataRow.SetField<bool>("Raid1Supported", this.Raid1Supported);
            updateDataRow.SetField<bool>("Raid10Supported", this.Raid10Supported);
            updateDataRow.SetField<bool>("Raid1ESupported", this.Raid1ESupported);
            updateDataRow.SetField<bool>("Raid5Supported", this.Raid5Supported);
            updateDataRow.SetField<bool>("RaidIrrtSupported", this.RaidIrrtSupported);
            updateDataRow.SetField<bool>("StripSize4KbSupported", this.StripSize4KbSupported);
            updateDataRow.SetField<bool>("StripSize8KbSupported", this.StripSize8KbSupported);
            updateDataRow.SetField<bool>("StripSize16KbSupported", this.StripSize16KbSupported);
            updateDataRow.SetField<bool>("StripSize32KbSupported", this.StripSize32KbSupported);
            updateDataRow.SetField<bool>("StripSize64KbSupported", this.StripSize64KbSupported);
            updateDataRow.SetField<bool>("StripSize128KbSupported", this.StripSize128KbSupported);
            updateDataRow.SetField<bool>("StripSize256KbSupported", this.StripSize256KbSupported);
            updateDataRow.SetField<bool>("StripSize512KbSupported", this.StripSize512KbSupported);
            updateDataRow.SetField<bool>("StripSize1MbSupported", this.StripSize1MbSupported);
            updateDataRow.SetField<bool>("StripSize2MbSupported", this.StripSize2MbSupported);
            updateDataRow.SetField<bool>("StripSize4MbSupported", this.StripSize4MbSupported);
            updateDataRow.SetField<bool>("StripSize8MbSupported", this.StripSize8MbSupported);
            updateDataRow.SetField<bool>("G2TbDisksSupported", this.G2TbDisksSupported);
            updateDataRow.SetField<bool>("G2TbVolumesSupported", this.G2TbVolumesSupported);
            // UpdateNumber is written into the candidate row, but the change test below leaves it
            // out. A row whose other values are all equal therefore keeps its earlier update
            // number.
            updateDataRow.SetField<int>("UpdateNumber", this.UpdateNumber.Value);

            // The lookup uses the current ScsiHost. That key is also part of the comparison, but
            // on any row found through it the key always matches.
            updateRow = this.Find(datasetToUpdate);

            // See if row was found
            if (null != updateRow)
            {
                // Do not update if no fields have changed
                TypeSafeRow otherDataRow = new TypeSafeRow(updateRow);
                // Every column except UpdateNumber must be equal for the existing row to be left
                // untouched. A new column added to the table must also be added here, or a change
                // in it alone will never be written.
                if (!(otherDataRow.Field<string>("Controller") == updateDataRow.Field<string>("Controller")
                    && otherDataRow.Field<byte>("ScsiHost") == updateDataRow.Field<byte>("ScsiHost")
                    && otherDataRow.Field<int>("Type") == updateDataRow.Field<int>("Type")
                    && otherDataRow.Field<uint>("MaxPhysPerPort") == updateDataRow.Field<uint>("MaxPhysPerPort")
                    && otherDataRow.Field<int>("BuildType") == updateDataRow.Field<int>("BuildType")
                    && otherDataRow.Field<bool>("FuaEnabled") == updateDataRow.Field<bool>("FuaEnabled")
                    && otherDataRow.Field<bool>("HwXor") == updateDataRow.Field<bool>("HwXor")
                    && otherDataRow.Field<int>("PrebootDriverType") == updateDataRow.Field<int>("PrebootDriverType")
                    && otherDataRow.Field<ushort>("VendorId") == updateDataRow.Field<ushort>("VendorId")
                    && otherDataRow.Field<ushort>("DeviceId") == updateDataRow.Field<ushort>("DeviceId")
                    && otherDataRow.Field<ushort>("HardwareRevision") == updateDataRow.Field<ushort>("HardwareRevision")
                    && otherDataRow.Field<ushort>("TotalDisksSupported") == updateDataRow.Field<ushort>("TotalDisksSupported")
                    && otherDataRow.Field<ushort>("VolumesPerArray") == updateDataRow.Field<ushort>("VolumesPerArray")
                    && otherDataRow.Field<ushort>("DisksPerArray") == updateDataRow.Field<ushort>("DisksPerArray")
                    && otherDataRow.Field<ushort>("MaxVolumeCount") == updateDataRow.Field<ushort>("MaxVolumeCount")
                    && otherDataRow.Field<bool>("RstCachingSupported") == updateDataRow.Field<bool>("RstCachingSupported")
                    && otherDataRow.Field<bool>("OptaneSupported") == updateDataRow.Field<bool>("OptaneSupported")
                    && otherDataRow.Field<bool>("ReadPatrolSupported") == updateDataRow.Field<bool>("ReadPatrolSupported")
                    && otherDataRow.Field<bool>("RohiSupported") == updateDataRow.Field<bool>("RohiSupported")
                    && otherDataRow.Field<bool>("AOACSupported") == updateDataRow.Field<bool>("AOACSupported")
                    && otherDataRow.Field<bool>("TrimRAID0Supported") == updateDataRow.Field<bool>("TrimRAID0Supported")
                    && otherDataRow.Field<bool>("HDDUnlockSupported") == updateDataRow.Field<bool>("HDDUnlockSupported")
                    && otherDataRow.Field<bool>("HybridHintingSupported") == updateDataRow.Field<bool>("HybridHintingSupported")
                    && otherDataRow.Field<uint>("RsteMajorVer") == updateDataRow.Field<uint>("RsteMajorVer")
                    && otherDataRow.Field<uint>("RsteMinorVer") == updateDataRow.Field<uint>("RsteMinorVer")
                    && otherDataRow.Field<uint>("RsteHotFix") == updateDataRow.Field<uint>("RsteHotFix")
                    && otherDataRow.Field<uint>("RsteBuildNum") == updateDataRow.Field<uint>("RsteBuildNum")
                    && otherDataRow.Field<uint>("OromMajorVer") == updateDataRow.Field<uint>("OromMajorVer")
                    && otherDataRow.Field<uint>("OromMinorVer") == updateDataRow.Field<uint>("OromMinorVer")
                    && otherDataRow.Field<uint>("OromHotFix") == updateDataRow.Field<uint>("OromHotFix")
                    && otherDataRow.Field<uint>("OromBuildNum") == updateDataRow.Field<uint>("OromBuildNum")
                    && otherDataRow.Field<bool>("Raid0Supported") == updateDataRow.Field<bool>("Raid0Supported")
                    && otherDataRow.Field<bool>("Raid1Supported") == updateDataRow.Field<bool>("Raid1Supported")
                    && otherDataRow.Field<bool>("Raid10Supported") == updateDataRow.Field<bool>("Raid10Supported")
                    && otherDataRow.Field<bool>("Raid1ESupported") == updateDataRow.Field<bool>("Raid1ESupported")
                    && otherDataRow.Field<bool>("Raid5Supported") == updateDataRow.Field<bool>("Raid5Supported")
                    && otherDataRow.Field<bool>("RaidIrrtSupported") == updateDataRow.Field<bool>("RaidIrrtSupported")
                    && otherDataRow.Field<bool>("StripSize4KbSupported") == updateDataRow.Field<bool>("StripSize4KbSupported")
                    && otherDataRow.Field<bool>("StripSize8KbSupported") == updateDataRow.Field<bool>("StripSize8KbSupported")
                    && otherDataRow.Field<bool>("StripSize16KbSupported") == updateDataRow.Field<bool>("StripSize16KbSupported")
                    && otherDataRow.Field<bool>("StripSize32KbSupported") == updateDataRow.Field<bool>("StripSize32KbSupported")
                    && otherDataRow.Field<bool>("StripSize64KbSupported") == updateDataRow.Field<bool>("StripSize64KbSupported")
                    && otherDataRow.Field<bool>("StripSize128KbSupported") == updateDataRow.Field<bool>("StripSize128KbSupported")
                    && otherDataRow.Field<bool>("StripSize256KbSupported") == updateDataRow.Field<bool>("StripSize256KbSupported")
                    && otherDataRow.Field<bool>("StripSize512KbSupported") == updateDataRow.Field<bool>("StripSize512KbSupported")
                    && otherDataRow.Field<bool>("StripSize1MbSupported") == updateDataRow.Field<bool>("StripSize1MbSupported")
                    && otherDataRow.Field<bool>("StripSize2MbSupported") == updateDataRow.Field<bool>("StripSize2MbSupported")
                    && otherDataRow.Field<bool>("StripSize4MbSupported") == updateDataRow.Field<bool>("StripSize4MbSupported")
                    && otherDataRow.Field<bool>("StripSize8MbSupported") == updateDataRow.Field<bool>("StripSize8MbSupported")
                    && otherDataRow.Field<bool>("G2TbDisksSupported") == updateDataRow.Field<bool>("G2TbDisksSupported")
                    && otherDataRow.Field<bool>("G2TbVolumesSupported") == updateDataRow.Field<bool>("G2TbVolumesSupported")))
                {
                    // Columns are matched by name between the clone and the real table. Read-only
                    // and auto-increment columns are skipped because assigning them would throw or
                    // override generated values. Assigning to the found row marks it Modified.
                    foreach (DataColumn dataColumn in datasetToUpdate.Tables[TableName].Columns)
                    {
                        if (!dataColumn.ReadOnly && !dataColumn.AutoIncrement)
                        {
                            updateRow[dataColumn] = newRow[dataColumn.ColumnName];
                        }
                    }
                }
            }
            else
            {
                // Create new row
                updateRow = datasetToUpdate.Tables[TableName].NewRow();
                // The new row is filled under the same column rules as an update, so generated
                // columns keep their defaults.
                foreach (DataColumn dataColumn in datasetToUpdate.Tables[TableName].Columns)
                {
                    if (!dataColumn.ReadOnly && !dataColumn.AutoIncrement)
                    {
                        updateRow[dataColumn] = newRow[dataColumn.ColumnName];
                    }
                }

                // Find returned no row with this key just above, so adding it does not collide on
                // the primary key. It enters the table in the Added state.
                datasetToUpdate.Tables[TableName].Rows.Add(updateRow);                
            }

            // Not needed anymore
            tmpTable.Clear();
            // Only the clone and its unattached row are released. The returned row stays in the
            // caller's table.
            tmpTable.Dispose();
            tmpTable = null;
            newRow = null;
            return updateRow;
        }
    }
}
