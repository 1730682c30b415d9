/*
 * Builds the column, key and relation schema of the system data set's tables, one table at a time:
 * typed columns are added through a local helper, the primary key is set, the table goes into the
 * data set, and its domain-name columns are then passed to AddParentChildRelation. Record classes
 * such as PhyData depend on this schema: they unbox values with casts like (uint)row["Phy"], look
 * rows up with Rows.Find on the keys set here, and copy values column by column while skipping
 * ReadOnly and AutoIncrement columns. Every table built here has a non-null Int32 UpdateNumber.
 * The method keeps no state of its own, and all it builds ends up in the data set it is given.
 */
using System;
using System.Data;

namespace PSI
{
    public partial class PsiSystemDataModel : ILockForChanges, IDisposable
    {
        /// <summary>
        /// Creates every data table of the system data set (all tables except the domain tables) and
        /// adds it to the data set. Each table gets the columns its *Data class reads and writes, with
        /// the column types the class casts to, the primary key its Find uses, and a relation to the
        /// domain table of each column that holds a domain enum name. CreateDomainTables must have run
        /// first. The Port self-relation and the Updates links are added afterwards by
        /// CreateAdditionalConstraints.
        /// </summary>
        private static void CreateDataTables(PsiDataSet dataset)
        {
            // The data set is both input and output, so a null one is rejected before the first
            // table is created.
            if (dataset == null)
            {
                throw new ArgumentNullException("dataset");
            }

            // Adds a column to the table. Only the columns a class may write DBNull to allow it.
            DataColumn AddColumn(PsiDataTable table, string columnName, Type dataType, bool allowDBNull)
            {
                // Columns.Add creates the column with the given DataType and attaches it to the
                // table. The type chosen here decides what row[name] returns: a UInt32 column
                // yields a boxed uint, which is what the (uint)row["Phy"] casts in PhyData,
                // NvcData and PortData unbox; had the column been Int32, the same cast would throw
                // InvalidCastException.
                DataColumn newColumn = table.Columns.Add(columnName, dataType);
                // A new DataColumn allows DBNull by default, so every column is set explicitly.
                // With false, adding a row that leaves the column unset or DBNull throws
                // NoNullAllowedException; columns that become part of a primary key are forced to
                // false anyway.
                newColumn.AllowDBNull = allowDBNull;
                // The column is returned so a caller can set further properties on it, as the
                // NgsaDiskPair table does for PairID.
                return newColumn;
            }

            // targetTable is reused for each table in turn; once Tables.Add has run, the data set
            // holds the table, so overwriting the local loses nothing. column is assigned only for
            // PairID, the one column that needs more than AddColumn sets.
            PsiDataTable targetTable = null;
            DataColumn column = null;

            //Create the Updates table
            // One row per update; UpdateEndTime stays DBNull while the update is open.
            targetTable = PsiDataTable.Create("Updates");
            // UpdateNumber is the key here, so each update number appears once in Updates. In
            // every other table it is a plain required column that many rows may share; for
            // example, all Phy rows may carry the value 7.
            AddColumn(targetTable, "UpdateNumber", typeof(Int32), false);
            AddColumn(targetTable, "UpdateTime", typeof(DateTime), false);
            AddColumn(targetTable, "UpdateReason", typeof(String), false);
            // This is the only Updates column that allows DBNull; the other three must be set
            // before a row is added.
            AddColumn(targetTable, "UpdateEndTime", typeof(DateTime), true);
            // The primary key adds a unique constraint, so a second Updates row with an existing
            // number throws ConstraintException, and it lets Rows.Find look an update up by its
            // number.
            targetTable.PrimaryKey = new DataColumn[] { targetTable.Columns["UpdateNumber"] };
            // Tables.Add throws DuplicateNameException if the data set already has a table of this
            // name, so calling this method twice on one data set stops here, at the first table.
            dataset.Tables.Add(targetTable);
            // Each AddParentChildRelation call follows Tables.Add, so the column it receives
            // already sits in a table of the same data set as the domain table it names. Reversing
            // the two steps would hand it a column of a table outside the data set.
            AddParentChildRelation(dataset, targetTable.Columns["UpdateReason"], "UpdateReasonDomain");

            //Create the Error table
            // Each error is recorded in an update of its own, so UpdateNumber is the key.
            targetTable = PsiDataTable.Create("Error");
            // Every Error column except UpdateNumber allows DBNull, so an error row needs only its
            // update number, and the other columns are filled as far as the error supplies them.
            AddColumn(targetTable, "Error", typeof(String), true);
            AddColumn(targetTable, "ErrorCode", typeof(Int32), true);
            AddColumn(targetTable, "ErrorMessage", typeof(String), true);
            AddColumn(targetTable, "DebugInfo", typeof(String), true);
            AddColumn(targetTable, "IsBusyError", typeof(Boolean), true);
            // ActionError is related to UpdateReasonDomain in the same way as
            // Updates.UpdateReason, but it allows DBNull, so an error that names no action can
            // leave it empty. When it is set, it holds a domain name string.
            AddColumn(targetTable, "ActionError", typeof(String), true);
            AddColumn(targetTable, "UpdateNumber", typeof(Int32), false);
            // With UpdateNumber as the only key, a second Error row for the same update number is
            // rejected as a duplicate key.
            targetTable.PrimaryKey = new DataColumn[] { targetTable.Columns["UpdateNumber"] };
            dataset.Tables.Add(targetTable);
            AddParentChildRelation(dataset, targetTable.Columns["ActionError"], "UpdateReasonDomain");

            //Create the Controller table
            targetTable = PsiDataTable.Create("Controller");
            // The Controller name string is the key. ControllerID is required but has no unique
            // constraint, so two rows with different names could share an ID.
            AddColumn(targetTable, "Controller", typeof(String), false);
            AddColumn(targetTable, "ControllerID", typeof(UInt32), false);
            AddColumn(targetTable, "ControllerType", typeof(String), false);
            // The SCSI address bytes and the identifier, limit and capability columns that follow
            // allow DBNull, while TotalNumberPorts, TotalSupportedDisks and the string columns
            // after SupportsNvc must be set.
            AddColumn(targetTable, "ScsiHost", typeof(Byte), true);
            AddColumn(targetTable, "ScsiBus", typeof(Byte), true);
            AddColumn(targetTable, "ScsiTarget", typeof(Byte), true);
            AddColumn(targetTable, "ScsiLun", typeof(Byte), true);
            AddColumn(targetTable, "TotalNumberPorts", typeof(UInt32), false);
            AddColumn(targetTable, "TotalSupportedDisks", typeof(UInt32), false);
            AddColumn(targetTable, "VendorId", typeof(UInt16), true);
            AddColumn(targetTable, "DeviceId", typeof(UInt16), true);
            AddColumn(targetTable, "SubsystemId", typeof(UInt16), true);
            AddColumn(targetTable, "HardwareRevision", typeof(Byte), true);
            AddColumn(targetTable, "SubClassCode", typeof(Byte), true);
            AddColumn(targetTable, "SubVendorId", typeof(UInt16), true);
            AddColumn(targetTable, "MaxTotalRaidDisks", typeof(UInt32), true);
            AddColumn(targetTable, "MaxDisksPerArray", typeof(UInt32), true);
            AddColumn(targetTable, "MaxVolumesPerArray", typeof(UInt32), true);
            AddColumn(targetTable, "MaxVolumesPerHBA", typeof(UInt32), true);
            AddColumn(targetTable, "IsReadPatrolEnabled", typeof(Boolean), true);
            AddColumn(targetTable, "IsXorSupportEnabled", typeof(Boolean), true);
            AddColumn(targetTable, "IsRohiEnabled", typeof(Boolean), true);
            AddColumn(targetTable, "SupportsUnlock", typeof(Boolean), true);
            AddColumn(targetTable, "SupportsLocateLed", typeof(Boolean), true);
            AddColumn(targetTable, "SupportsRemoveDisk", typeof(Boolean), true);
            AddColumn(targetTable, "EnableCoercion", typeof(Boolean), true);
            // supportsZpodd and remainingDays start in lower case. The column collection's name
            // indexer falls back to a case-insensitive match, but ColumnName keeps the spelling
            // given here.
            AddColumn(targetTable, "supportsZpodd", typeof(Boolean), true);
            AddColumn(targetTable, "SupportsTwoTbDisks", typeof(Boolean), true);
            AddColumn(targetTable, "SupportsNvc", typeof(Boolean), true);
            // HardwareSkuMode, PrebootType and TrialState hold enum names and are required, and
            // each is related below to its own domain table.
            AddColumn(targetTable, "HardwareSkuMode", typeof(String), false);
            AddColumn(targetTable, "PrebootType", typeof(String), false);
            AddColumn(targetTable, "TrialState", typeof(String), false);
            AddColumn(targetTable, "remainingDays", typeof(Int32), false);
            AddColumn(targetTable, "UpdateNumber", typeof(Int32), false);
            targetTable.PrimaryKey = new DataColumn[] { targetTable.Columns["Controller"] };
            dataset.Tables.Add(targetTable);
            AddParentChildRelation(dataset, targetTable.Columns["ControllerType"], "ControllerDomain");
            AddParentChildRelation(dataset, targetTable.Columns["HardwareSkuMode"], "HardwareSkuVrocModeDomain");
            AddParentChildRelation(dataset, targetTable.Columns["PrebootType"], "PrebootTypeDomain");
            AddParentChildRelation(dataset, targetTable.Columns["TrialState"], "TrialStateDomain");

            //Create the ControllerFeature table
            targetTable = PsiDataTable.Create("ControllerFeature");
            // The two-column key allows one row per feature of each controller; for example, a
            // controller with three features has three rows that share its Controller value.
            // Rows.Find on this table takes both values in key order, Controller first, then
            // Feature.
            AddColumn(targetTable, "Controller", typeof(String), false);
            AddColumn(targetTable, "Feature", typeof(String), false);
            AddColumn(targetTable, "IsSupported", typeof(Boolean), false);
            AddColumn(targetTable, "UpdateNumber", typeof(Int32), false);
            targetTable.PrimaryKey = new DataColumn[] { targetTable.Columns["Controller"], targetTable.Columns["Feature"] };
            dataset.Tables.Add(targetTable);
            AddParentChildRelation(dataset, targetTable.Columns["Feature"], "ControllerFeaturesDomain");

            //Create the RaidType table
            // The key is the RAID type name: the base row of a level is keyed by the level name (for
            // example "RAID5") and the types made from it by the level name and a suffix ("RAID5_000").
            targetTable = PsiDataTable.Create("RaidType");
            AddColumn(targetTable, "RaidType", typeof(String), false);
            AddColumn(targetTable, "RaidLevel", typeof(String), false);
            AddColumn(targetTable, "DefaultDomain", typeof(Boolean), false);
            AddColumn(targetTable, "IsRedundant", typeof(Boolean), false);
            AddColumn(targetTable, "IsSupported", typeof(Boolean), false);
            AddColumn(targetTable, "MinDisks", typeof(UInt32), false);
            // MaxDisks and DiskConstraint allow DBNull, unlike MinDisks, so a RAID type row may
            // carry only a minimum disk count.
            AddColumn(targetTable, "MaxDisks", typeof(UInt32), true);
            AddColumn(targetTable, "DiskConstraint", typeof(String), true);
            AddColumn(targetTable, "IsCreated", typeof(Boolean), false);
            AddColumn(targetTable, "SizeAlgorithm", typeof(String), false);
            AddColumn(targetTable, "UpdateNumber", typeof(Int32), false);
            targetTable.PrimaryKey = new DataColumn[] { targetTable.Columns["RaidType"] };
            dataset.Tables.Add(targetTable);
            AddParentChildRelation(dataset, targetTable.Columns["RaidLevel"], "RaidLevelDomain");
            AddParentChildRelation(dataset, targetTable.Columns["DiskConstraint"], "NumericParityDomain");
            AddParentChildRelation(dataset, targetTable.Columns["SizeAlgorithm"], "RaidSizeAlgorithmDomain");

            //Create the ControllerRaidAttribute table
            targetTable = PsiDataTable.Create("ControllerRaidAttribute");
            // ControllerRaidAttribute is keyed by ControllerID and RaidType, while
            // SupportedStripSize, RaidWriteHoleMode and SupportedMigration below are keyed by
            // ControllerType. Two controllers of one type therefore get separate rows here but
            // share the rows of those tables. ControllerType is required here but is not part of
            // the key.
            AddColumn(targetTable, "ControllerType", typeof(String), false);
            AddColumn(targetTable, "ControllerID", typeof(UInt32), false);
            AddColumn(targetTable, "RaidType", typeof(String), false);
            AddColumn(targetTable, "DefaultStripSize", typeof(String), false);
            AddColumn(targetTable, "DefaultIntelSsdStripSize", typeof(String), false);
            AddColumn(targetTable, "UpdateNumber", typeof(Int32), false);
            targetTable.PrimaryKey = new DataColumn[] { targetTable.Columns["ControllerID"], targetTable.Columns["RaidType"] };
            dataset.Tables.Add(targetTable);
            AddParentChildRelation(dataset, targetTable.Columns["ControllerType"], "ControllerDomain");
            AddParentChildRelation(dataset, targetTable.Columns["DefaultStripSize"], "StripSizeDomain");
            AddParentChildRelation(dataset, targetTable.Columns["DefaultIntelSsdStripSize"], "StripSizeDomain");

            //Create the SupportedStripSize table
            targetTable = PsiDataTable.Create("SupportedStripSize");
            AddColumn(targetTable, "ControllerType", typeof(String), false);
            AddColumn(targetTable, "RaidType", typeof(String), false);
            AddColumn(targetTable, "StripSize", typeof(String), false);
            AddColumn(targetTable, "UpdateNumber", typeof(Int32), false);
            // Because StripSize is part of the key, each supported strip size is its own row: a
            // RAID type with two supported sizes on one controller type gives two rows, and adding
            // the same size again is rejected as a duplicate key.
            targetTable.PrimaryKey = new DataColumn[] { targetTable.Columns["ControllerType"], targetTable.Columns["RaidType"], targetTable.Columns["StripSize"] };
            dataset.Tables.Add(targetTable);
            AddParentChildRelation(dataset, targetTable.Columns["ControllerType"], "ControllerDomain");
            AddParentChildRelation(dataset, targetTable.Columns["StripSize"], "StripSizeDomain");

            //Create the RaidWriteHoleMode table
            targetTable = PsiDataTable.Create("RaidWriteHoleMode");
            AddColumn(targetTable, "ControllerType", typeof(String), false);
            AddColumn(targetTable, "RaidType", typeof(String), false);
            AddColumn(targetTable, "RaidWriteHoleMode", typeof(String), false);
            AddColumn(targetTable, "UpdateNumber", typeof(Int32), false);
            // In the same way, each allowed write-hole mode of a controller type and RAID type is
            // a separate row, and a repeated mode is rejected.
            targetTable.PrimaryKey = new DataColumn[] { targetTable.Columns["ControllerType"], targetTable.Columns["RaidType"], targetTable.Columns["RaidWriteHoleMode"] };
            dataset.Tables.Add(targetTable);
            AddParentChildRelation(dataset, targetTable.Columns["ControllerType"], "ControllerDomain");
            AddParentChildRelation(dataset, targetTable.Columns["RaidWriteHoleMode"], "RaidWriteHoleDomain");

            //Create the SupportedMigration table
            targetTable = PsiDataTable.Create("SupportedMigration");
            AddColumn(targetTable, "ControllerType", typeof(String), false);
            AddColumn(targetTable, "FromRaidType", typeof(String), false);
            AddColumn(targetTable, "ToRaidType", typeof(String), false);
            AddColumn(targetTable, "IsDiskAddRequired", typeof(Boolean), false);
            AddColumn(targetTable, "UpdateNumber", typeof(Int32), false);
            // The key records the direction: a migration from type X to Y and one from Y to X are
            // two different rows. Only ControllerType gets a domain relation below; FromRaidType
            // and ToRaidType get none.
            targetTable.PrimaryKey = new DataColumn[] { targetTable.Columns["ControllerType"], targetTable.Columns["FromRaidType"], targetTable.Columns["ToRaidType"] };
            dataset.Tables.Add(targetTable);
            AddParentChildRelation(dataset, targetTable.Columns["ControllerType"], "ControllerDomain");

            //Create the Version table
            targetTable = PsiDataTable.Create("Version");
            AddColumn(targetTable, "ID", typeof(String), false);
            AddColumn(targetTable, "Component", typeof(String), false);
            // The four number parts and VersionString allow DBNull, so a row may carry any subset
            // of them.
            AddColumn(targetTable, "MajorVersion", typeof(UInt32), true);
            AddColumn(targetTable, "MinorVersion", typeof(UInt32), true);
            AddColumn(targetTable, "PatchVersion", typeof(UInt32), true);
            AddColumn(targetTable, "BuildVersion", typeof(UInt32), true);
            AddColumn(targetTable, "VersionString", typeof(String), true);
            AddColumn(targetTable, "UpdateNumber", typeof(Int32), false);
            // A component can appear once per ID. Rows.Find here takes ID first and Component
            // second.
            targetTable.PrimaryKey = new DataColumn[] { targetTable.Columns["ID"], targetTable.Columns["Component"] };
            dataset.Tables.Add(targetTable);
            AddParentChildRelation(dataset, targetTable.Columns["Component"], "ComponentDomain");

            //Create the Array table
            targetTable = PsiDataTable.Create("Array");
            AddColumn(targetTable, "ArrayID", typeof(UInt32), false);
            AddColumn(targetTable, "Array", typeof(String), true);
            AddColumn(targetTable, "ArrayState", typeof(String), false);
            AddColumn(targetTable, "UpdateNumber", typeof(Int32), false);
            // The numeric ArrayID is the key and the Array name may be DBNull. Volume.Array and
            // Disk.Array below are nullable String columns, the type of Array.Array, not UInt32
            // like this key.
            targetTable.PrimaryKey = new DataColumn[] { targetTable.Columns["ArrayID"] };
            dataset.Tables.Add(targetTable);
            AddParentChildRelation(dataset, targetTable.Columns["ArrayState"], "ArrayStateDomain");

            //Create the Volume table
            targetTable = PsiDataTable.Create("Volume");
            AddColumn(targetTable, "VolumeID", typeof(UInt32), false);
            AddColumn(targetTable, "Volume", typeof(String), true);
            AddColumn(targetTable, "Array", typeof(String), true);
            AddColumn(targetTable, "StripSize", typeof(String), false);
            // TotalSize is UInt64, so values above 4,294,967,295, the largest UInt32, still fit.
            AddColumn(targetTable, "TotalSize", typeof(UInt64), false);
            AddColumn(targetTable, "State", typeof(String), false);
            AddColumn(targetTable, "RaidWriteHole", typeof(String), false);
            AddColumn(targetTable, "IrrtSyncPolicy", typeof(String), false);
            AddColumn(targetTable, "IsInitialized", typeof(Boolean), false);
            AddColumn(targetTable, "IsNvCache", typeof(Boolean), false);
            AddColumn(targetTable, "UpdateNumber", typeof(Int32), false);
            targetTable.PrimaryKey = new DataColumn[] { targetTable.Columns["VolumeID"] };
            dataset.Tables.Add(targetTable);
            AddParentChildRelation(dataset, targetTable.Columns["StripSize"], "StripSizeDomain");
            AddParentChildRelation(dataset, targetTable.Columns["State"], "VolumeStateDomain");
            AddParentChildRelation(dataset, targetTable.Columns["RaidWriteHole"], "RaidWriteHoleDomain");
            AddParentChildRelation(dataset, targetTable.Columns["IrrtSyncPolicy"], "IrrtSyncDomain");

            //Create the Disk table
            targetTable = PsiDataTable.Create("Disk");
            // Disk, EndDevice, Zpodd, ValDiskIdentifyData and ValEndDeviceDict are all keyed by a
            // UInt32 DeviceID, so rows for one device in these tables share a key value of the
            // same type.
            AddColumn(targetTable, "DeviceID", typeof(UInt32), false);
            AddColumn(targetTable, "State", typeof(String), false);
            AddColumn(targetTable, "Usage", typeof(String), false);
            // Array allows DBNull, while State and Usage are required and related to their domain
            // tables below.
            AddColumn(targetTable, "Array", typeof(String), true);
            AddColumn(targetTable, "UpdateNumber", typeof(Int32), false);
            targetTable.PrimaryKey = new DataColumn[] { targetTable.Columns["DeviceID"] };
            dataset.Tables.Add(targetTable);
            AddParentChildRelation(dataset, targetTable.Columns["State"], "DiskStateDomain");
            AddParentChildRelation(dataset, targetTable.Columns["Usage"], "DiskUsageDomain");

            //Create the EndDevice table
            targetTable = PsiDataTable.Create("EndDevice");
            AddColumn(targetTable, "DeviceID", typeof(UInt32), false);
            // Controller may be DBNull here; only DeviceID, EndDeviceType and UpdateNumber must be
            // set.
            AddColumn(targetTable, "Controller", typeof(String), true);
            AddColumn(targetTable, "EndDeviceType", typeof(String), false);
            AddColumn(targetTable, "UpdateNumber", typeof(Int32), false);
            targetTable.PrimaryKey = new DataColumn[] { targetTable.Columns["DeviceID"] };
            dataset.Tables.Add(targetTable);
            AddParentChildRelation(dataset, targetTable.Columns["EndDeviceType"], "EndDeviceTypeDomain");

            //Create the Phy table
            targetTable = PsiDataTable.Create("Phy");
            // These four columns are what PhyData.CreateOrUpdate writes: Phy as a uint, Protocol
            // and Speed as the strings Enum.GetName returns, and UpdateNumber as an Int32. The
            // PhyData constructor reads them back with (uint) and Enum.Parse, so a Speed stored as
            // its enum name parses back into the same PhySpeedDomain value; changing a type here
            // would break that round trip.
            AddColumn(targetTable, "Phy", typeof(UInt32), false);
            AddColumn(targetTable, "Protocol", typeof(String), false);
            AddColumn(targetTable, "Speed", typeof(String), false);
            AddColumn(targetTable, "UpdateNumber", typeof(Int32), false);
            // PhyData.Find calls Rows.Find with the single value Phy, and without a primary key
            // Rows.Find throws MissingPrimaryKeyException. DataTable.Clone in CreateOrUpdate
            // copies this key along with the column types.
            targetTable.PrimaryKey = new DataColumn[] { targetTable.Columns["Phy"] };
            dataset.Tables.Add(targetTable);
            AddParentChildRelation(dataset, targetTable.Columns["Protocol"], "PhyProtocolDomain");
            AddParentChildRelation(dataset, targetTable.Columns["Speed"], "PhySpeedDomain");

            //Create the Port table
            // ConnectedPort refers to another Port of this table (see CreateAdditionalConstraints).
            targetTable = PsiDataTable.Create("Port");
            AddColumn(targetTable, "Port", typeof(UInt32), false);
            // ConnectedPort has the same UInt32 type as Port. A DataRelation needs parent and
            // child columns of matching type, so the later self-relation depends on the two
            // staying alike. ConnectedPort allows DBNull; Port does not.
            AddColumn(targetTable, "ConnectedPort", typeof(UInt32), true);
            AddColumn(targetTable, "UpdateNumber", typeof(Int32), false);
            targetTable.PrimaryKey = new DataColumn[] { targetTable.Columns["Port"] };
            dataset.Tables.Add(targetTable);

            //Create the Nvc table
            targetTable = PsiDataTable.Create("Nvc");
            // NvcData and PortData cast their key with (uint), so the key columns of Nvc and Port
            // must stay UInt32.
            AddColumn(targetTable, "Nvc", typeof(UInt32), false);
            AddColumn(targetTable, "UpdateNumber", typeof(Int32), false);
            targetTable.PrimaryKey = new DataColumn[] { targetTable.Columns["Nvc"] };
            dataset.Tables.Add(targetTable);

            //Create the NVM table
            targetTable = PsiDataTable.Create("NVM");
            // NVM and SystemFeature each hold only a key and UpdateNumber, so a row records
            // nothing beyond the key value and the update number written with it.
            AddColumn(targetTable, "NVM", typeof(UInt32), false);
            AddColumn(targetTable, "UpdateNumber", typeof(Int32), false);
            targetTable.PrimaryKey = new DataColumn[] { targetTable.Columns["NVM"] };
            dataset.Tables.Add(targetTable);

            //Create the SystemFeature table
            targetTable = PsiDataTable.Create("SystemFeature");
            AddColumn(targetTable, "SystemFeature", typeof(String), false);
            AddColumn(targetTable, "UpdateNumber", typeof(Int32), false);
            targetTable.PrimaryKey = new DataColumn[] { targetTable.Columns["SystemFeature"] };
            dataset.Tables.Add(targetTable);

            //Create the StorageFilter table
            targetTable = PsiDataTable.Create("StorageFilter");
            AddColumn(targetTable, "Feature", typeof(String), false);
            AddColumn(targetTable, "IsPresent", typeof(Boolean), false);
            AddColumn(targetTable, "UpdateNumber", typeof(Int32), false);
            // Feature is both the key and a domain-name column, so each domain value appears in at
            // most one row.
            targetTable.PrimaryKey = new DataColumn[] { targetTable.Columns["Feature"] };
            dataset.Tables.Add(targetTable);
            AddParentChildRelation(dataset, targetTable.Columns["Feature"], "StorageFilterDomain");

            //Create the IsmInformation table
            targetTable = PsiDataTable.Create("IsmInformation");
            AddColumn(targetTable, "Controller", typeof(String), false);
            AddColumn(targetTable, "NumberOfVolumes", typeof(Int32), false);
            AddColumn(targetTable, "NumberOfArrays", typeof(Int32), false);
            AddColumn(targetTable, "NumberOfDisks", typeof(Int32), false);
            AddColumn(targetTable, "UpdateNumber", typeof(Int32), false);
            // Like Controller and NGSA, this table is keyed by controller name, so it holds at
            // most one row of counts per controller.
            targetTable.PrimaryKey = new DataColumn[] { targetTable.Columns["Controller"] };
            dataset.Tables.Add(targetTable);

            //Create the LakeTiny table
            // LakeTinyData reads LakeTinyID as a UInt32 and writes it from its own (otherwise unset) field, so
            // the column is a plain UInt32: a DataColumn can only auto-increment Int16, Int32, Int64 or Decimal.
            targetTable = PsiDataTable.Create("LakeTiny");
            AddColumn(targetTable, "LakeTinyID", typeof(UInt32), false);
            AddColumn(targetTable, "IsSupported", typeof(Boolean), false);
            AddColumn(targetTable, "IsEnabled", typeof(Boolean), false);
            AddColumn(targetTable, "IsAutoMode", typeof(Boolean), false);
            // Gear is a Char column, so it holds a single UTF-16 character rather than a string.
            AddColumn(targetTable, "Gear", typeof(Char), false);
            // PowerScheme is the only LakeTiny column that allows DBNull.
            AddColumn(targetTable, "PowerScheme", typeof(String), true);
            AddColumn(targetTable, "UpdateNumber", typeof(Int32), false);
            targetTable.PrimaryKey = new DataColumn[] { targetTable.Columns["LakeTinyID"] };
            dataset.Tables.Add(targetTable);

            //Create the NGSA table
            targetTable = PsiDataTable.Create("NGSA");
            AddColumn(targetTable, "Controller", typeof(String), false);
            AddColumn(targetTable, "ControllerID", typeof(UInt32), false);
            AddColumn(targetTable, "NgsaInitialMigrationHang", typeof(Boolean), false);
            AddColumn(targetTable, "LastInitialMigrationUpdateTimestamp", typeof(Int64), false);
            AddColumn(targetTable, "FileCacheEndPoint", typeof(UInt64), false);
            AddColumn(targetTable, "FileCacheSize", typeof(UInt64), false);
            AddColumn(targetTable, "BlockCacheSize", typeof(UInt64), false);
            AddColumn(targetTable, "BlockCacheUsage", typeof(UInt32), false);
            AddColumn(targetTable, "NgsaInitialMigrationProgress", typeof(UInt32), false);
            AddColumn(targetTable, "NgsaInitialBlockMigrationProgress", typeof(UInt32), false);
            AddColumn(targetTable, "NgsaInitialBootOptimizationProgress", typeof(UInt32), false);
            AddColumn(targetTable, "NgsaBlockCacheSynchProgress", typeof(UInt32), false);
            AddColumn(targetTable, "ConcatenatedVolumeID", typeof(UInt32), false);
            // FastDiskHandle and AcceleratedDiskHandle are the only NGSA columns that allow
            // DBNull; every other column, the progress values included, must be set before a row
            // is added.
            AddColumn(targetTable, "FastDiskHandle", typeof(UInt32), true);
            AddColumn(targetTable, "AcceleratedDiskHandle", typeof(UInt32), true);
            AddColumn(targetTable, "InitialDataLocation", typeof(String), false);
            AddColumn(targetTable, "MigrationType", typeof(String), false);
            AddColumn(targetTable, "VolumeConcatState", typeof(String), false);
            AddColumn(targetTable, "SeparationMode", typeof(String), false);
            AddColumn(targetTable, "OperationStatus", typeof(String), false);
            AddColumn(targetTable, "PinningStatus", typeof(String), false);
            AddColumn(targetTable, "IsSupported", typeof(Boolean), false);
            AddColumn(targetTable, "IsSupported_CPU", typeof(Boolean), false);
            AddColumn(targetTable, "IsSupported_PCH", typeof(Boolean), false);
            AddColumn(targetTable, "IsSupported_OS", typeof(Boolean), false);
            AddColumn(targetTable, "IsSupported_Feature", typeof(Boolean), false);
            AddColumn(targetTable, "IsFeature_DataDrive", typeof(Boolean), false);
            AddColumn(targetTable, "IsRestartRequired", typeof(Boolean), false);
            AddColumn(targetTable, "UpdateNumber", typeof(Int32), false);
            // Keyed by the Controller name, so there is one NGSA row per controller, even though
            // ControllerID is also stored.
            targetTable.PrimaryKey = new DataColumn[] { targetTable.Columns["Controller"] };
            dataset.Tables.Add(targetTable);

            //Create the NgsaDiskPair table
            // NgsaDiskPairData never sets PairID, so the table numbers the pairs itself.
            targetTable = PsiDataTable.Create("NgsaDiskPair");
            column = AddColumn(targetTable, "PairID", typeof(Int32), false);
            // With the default seed 0 and step 1, the first three rows added get PairID values 0,
            // 1 and 2.
            column.AutoIncrement = true;
            // ReadOnly and AutoIncrement are the two properties a copy loop like
            // PhyData.CreateOrUpdate's checks to skip a column, so such a loop leaves PairID to
            // the counter.
            column.ReadOnly = true;
            AddColumn(targetTable, "SlowDiskHandle", typeof(UInt32), false);
            AddColumn(targetTable, "FastDiskHandle", typeof(UInt32), false);
            AddColumn(targetTable, "NgsaDiskPairStatus", typeof(String), false);
            AddColumn(targetTable, "UpdateNumber", typeof(Int32), false);
            // The key is the handle pair, not PairID, so a pair is found by both handles in the
            // order SlowDiskHandle, FastDiskHandle. Adding the same pair twice is rejected even
            // though the second row would get a new PairID.
            targetTable.PrimaryKey = new DataColumn[] { targetTable.Columns["SlowDiskHandle"], targetTable.Columns["FastDiskHandle"] };
            dataset.Tables.Add(targetTable);

            //Create the SignatureFeature table
            targetTable = PsiDataTable.Create("SignatureFeature");
            AddColumn(targetTable, "Feature", typeof(String), false);
            AddColumn(targetTable, "Controller", typeof(String), false);
            AddColumn(targetTable, "IsSupported", typeof(Boolean), false);
            AddColumn(targetTable, "UpdateNumber", typeof(Int32), false);
            // Unlike ControllerFeature, this key lists Feature before Controller, so Rows.Find
            // here takes the feature value first.
            targetTable.PrimaryKey = new DataColumn[] { targetTable.Columns["Feature"], targetTable.Columns["Controller"] };
            dataset.Tables.Add(targetTable);

            //Create the Zpodd table
            targetTable = PsiDataTable.Create("Zpodd");
            // Every Zpodd status column is a required Int32, so a row must set all of them before
            // it is added.
            AddColumn(targetTable, "DeviceID", typeof(UInt32), false);
            AddColumn(targetTable, "DevicePowered", typeof(Int32), false);
            AddColumn(targetTable, "MediaInserted", typeof(Int32), false);
            AddColumn(targetTable, "PowerUpTime", typeof(Int32), false);
            AddColumn(targetTable, "PowerStatus", typeof(Int32), false);
            AddColumn(targetTable, "TrayOpen", typeof(Int32), false);
            AddColumn(targetTable, "SlotOrTray", typeof(Int32), false);
            AddColumn(targetTable, "NonGesnWakeUp", typeof(Int32), false);
            AddColumn(targetTable, "UpdateNumber", typeof(Int32), false);
            targetTable.PrimaryKey = new DataColumn[] { targetTable.Columns["DeviceID"] };
            dataset.Tables.Add(targetTable);

            //Create the ValControllerConfiguration table
            targetTable = PsiDataTable.Create("ValControllerConfiguration");
            // Controller allows DBNull here and the key is ControllerID, so these rows are found
            // by the numeric ID even when no name is set; the same holds for
            // ValControllerAhciInformation below.
            AddColumn(targetTable, "Controller", typeof(String), true);
            AddColumn(targetTable, "ControllerID", typeof(UInt32), false);
            AddColumn(targetTable, "BiosMajorRevision", typeof(Int32), false);
            AddColumn(targetTable, "BiosMinorRevision", typeof(Int32), false);
            AddColumn(targetTable, "BiosBuildRevision", typeof(Int32), false);
            AddColumn(targetTable, "BiosReleaseRevision", typeof(Int32), false);
            AddColumn(targetTable, "BoardId", typeof(UInt32), false);
            AddColumn(targetTable, "BusType", typeof(Int32), false);
            AddColumn(targetTable, "ControllerClass", typeof(Int32), false);
            AddColumn(targetTable, "ControllerFlags", typeof(UInt32), false);
            AddColumn(targetTable, "FirmwareMajorRevision", typeof(Int32), false);
            AddColumn(targetTable, "FirmwareMinorRevision", typeof(Int32), false);
            AddColumn(targetTable, "FirmwareBuildRevision", typeof(Int32), false);
            AddColumn(targetTable, "FirmwareReleaseRevision", typeof(Int32), false);
            AddColumn(targetTable, "RedundantBiosMajorRevision", typeof(Int32), false);
            AddColumn(targetTable, "RedundantBiosMinorRevision", typeof(Int32), false);
            AddColumn(targetTable, "RedundantBiosBuildRevion", typeof(Int32), false);
            AddColumn(targetTable, "RedundantBiosReleaseRevision", typeof(Int32), false);
            AddColumn(targetTable, "RedundantFirmwareMajorRevision", typeof(Int32), false);
            AddColumn(targetTable, "RedundantFirmwareMinorRevision", typeof(Int32), false);
            AddColumn(targetTable, "RedundantFirmwareBuildRevision", typeof(Int32), false);
            AddColumn(targetTable, "RedundantFirmwareReleaseRevision", typeof(Int32), false);
            // SerialNumber and Controller are the only columns of this table that allow DBNull.
            AddColumn(targetTable, "SerialNumber", typeof(String), true);
            AddColumn(targetTable, "SlotNumber", typeof(Int32), false);
            AddColumn(targetTable, "OfflineReason", typeof(Int32), false);
            AddColumn(targetTable, "Status", typeof(Int32), false);
            AddColumn(targetTable, "UpdateNumber", typeof(Int32), false);
            targetTable.PrimaryKey = new DataColumn[] { targetTable.Columns["ControllerID"] };
            dataset.Tables.Add(targetTable);

            //Create the ValControllerAhciInformation table
            targetTable = PsiDataTable.Create("ValControllerAhciInformation");
            AddColumn(targetTable, "Controller", typeof(String), true);
            AddColumn(targetTable, "ControllerID", typeof(UInt32), false);
            AddColumn(targetTable, "AggressiveLpm", typeof(Boolean), false);
            AddColumn(targetTable, "AutoPartialToSlumber", typeof(Boolean), false);
            AddColumn(targetTable, "AggressiveDeviceSleepManagementSupported", typeof(Boolean), false);
            AddColumn(targetTable, "DeviceSleepSupported", typeof(Boolean), false);
            AddColumn(targetTable, "DeviceSleepSlumberOnly", typeof(Boolean), false);
            AddColumn(targetTable, "BiosOsHandoff", typeof(Boolean), false);
            AddColumn(targetTable, "CommandCompletionCoalescing", typeof(Boolean), false);
            AddColumn(targetTable, "EnclosureManagementSupported", typeof(Boolean), false);
            AddColumn(targetTable, "NumberCommandSlotsPerPortSupported", typeof(Int32), false);
            AddColumn(targetTable, "NumberPorts", typeof(Int32), false);
            AddColumn(targetTable, "NvmhciPresent", typeof(Boolean), false);
            AddColumn(targetTable, "PartialStateCap", typeof(Boolean), false);
            AddColumn(targetTable, "PioMultipleDrqBlock", typeof(Boolean), false);
            AddColumn(targetTable, "PortsImplemented", typeof(UInt32), false);
            AddColumn(targetTable, "PathIDsImplemented", typeof(UInt32), false);
            AddColumn(targetTable, "TargetIDsImplemented", typeof(UInt32), false);
            AddColumn(targetTable, "SlumberStateTransitionsSupported", typeof(Boolean), false);
            AddColumn(targetTable, "StaggeredSpinUp", typeof(Boolean), false);
            AddColumn(targetTable, "InterfaceSpeed", typeof(Int32), false);
            AddColumn(targetTable, "UpdateNumber", typeof(Int32), false);
            targetTable.PrimaryKey = new DataColumn[] { targetTable.Columns["ControllerID"] };
            dataset.Tables.Add(targetTable);

            //Create the ValDevicePartitionTable table
            targetTable = PsiDataTable.Create("ValDevicePartitionTable");
            AddColumn(targetTable, "Number", typeof(Int32), false);
            AddColumn(targetTable, "DeviceNumber", typeof(UInt32), false);
            AddColumn(targetTable, "Active", typeof(Int32), false);
            AddColumn(targetTable, "Style", typeof(Int32), false);
            AddColumn(targetTable, "Size", typeof(UInt64), false);
            AddColumn(targetTable, "Type", typeof(Int32), false);
            AddColumn(targetTable, "UpdateNumber", typeof(Int32), false);
            // Rows.Find here takes DeviceNumber first and Number second, the reverse of the order
            // in which the columns are added; for example, partition 1 of device 2 is looked up
            // with the values 2 and 1, in that order.
            targetTable.PrimaryKey = new DataColumn[] { targetTable.Columns["DeviceNumber"], targetTable.Columns["Number"] };
            dataset.Tables.Add(targetTable);

            //Create the ValDiskIdentifyData table
            targetTable = PsiDataTable.Create("ValDiskIdentifyData");
            // Every column of this table is required, MaxLba as a UInt64 and APM level as a
            // UInt16, so a row must be filled completely before it is added.
            AddColumn(targetTable, "DeviceID", typeof(UInt32), false);
            AddColumn(targetTable, "AdvancedPowerManagedEnabled", typeof(Boolean), false);
            AddColumn(targetTable, "AdvancedPowerManagementLevel", typeof(UInt16), false);
            AddColumn(targetTable, "AdvancedPowerManagementSupported", typeof(Boolean), false);
            AddColumn(targetTable, "AsyncNotification", typeof(Boolean), false);
            AddColumn(targetTable, "DeterminateTrimSupported", typeof(Boolean), false);
            AddColumn(targetTable, "DeviceSleepSupported", typeof(Boolean), false);
            AddColumn(targetTable, "DeviceSleepEnabled", typeof(Boolean), false);
            AddColumn(targetTable, "DipmEnabled", typeof(Boolean), false);
            AddColumn(targetTable, "DipmSupported", typeof(Boolean), false);
            AddColumn(targetTable, "FuaSupported", typeof(Boolean), false);
            AddColumn(targetTable, "HipmSupported", typeof(Boolean), false);
            AddColumn(targetTable, "HpaSupported", typeof(Boolean), false);
            AddColumn(targetTable, "HybridHintingSupported", typeof(Boolean), false);
            AddColumn(targetTable, "HybridHintingEnabled", typeof(Boolean), false);
            AddColumn(targetTable, "Ieee1667Supported", typeof(Boolean), false);
            AddColumn(targetTable, "Lba48Supported", typeof(Boolean), false);
            AddColumn(targetTable, "MaxLba", typeof(UInt64), false);
            AddColumn(targetTable, "PasswordProtected", typeof(Boolean), false);
            AddColumn(targetTable, "PuisEnabled", typeof(Boolean), false);
            AddColumn(targetTable, "PuisSupported", typeof(Boolean), false);
            AddColumn(targetTable, "ReturnsZeroTrimSupported", typeof(Boolean), false);
            AddColumn(targetTable, "TrimEnabled", typeof(Boolean), false);
            AddColumn(targetTable, "TrimSupported", typeof(Boolean), false);
            AddColumn(targetTable, "TrustedComputingFeatureSetSupported", typeof(Boolean), false);
            AddColumn(targetTable, "WriteUnc", typeof(Boolean), false);
            AddColumn(targetTable, "NcqSupported", typeof(Boolean), false);
            AddColumn(targetTable, "UpdateNumber", typeof(Int32), false);
            targetTable.PrimaryKey = new DataColumn[] { targetTable.Columns["DeviceID"] };
            dataset.Tables.Add(targetTable);

            //Create the ValEndDeviceDict table
            targetTable = PsiDataTable.Create("ValEndDeviceDict");
            AddColumn(targetTable, "DeviceID", typeof(UInt32), false);
            AddColumn(targetTable, "PeripheralDeviceType", typeof(Int32), false);
            // SerialNumber, Model and Firmware allow DBNull, while SerialNumberLength is a
            // required Int32.
            AddColumn(targetTable, "SerialNumber", typeof(String), true);
            AddColumn(targetTable, "SerialNumberLength", typeof(Int32), false);
            AddColumn(targetTable, "Model", typeof(String), true);
            AddColumn(targetTable, "PortId", typeof(Int32), false);
            AddColumn(targetTable, "PathId", typeof(Int32), false);
            AddColumn(targetTable, "TargetId", typeof(Int32), false);
            AddColumn(targetTable, "Lun", typeof(Int32), false);
            AddColumn(targetTable, "LbaCount", typeof(UInt64), false);
            AddColumn(targetTable, "QueueDepth", typeof(UInt32), false);
            AddColumn(targetTable, "Firmware", typeof(String), true);
            AddColumn(targetTable, "UpdateNumber", typeof(Int32), false);
            targetTable.PrimaryKey = new DataColumn[] { targetTable.Columns["DeviceID"] };
            dataset.Tables.Add(targetTable);

            //Create the ValAhciControllerDict table
            targetTable = PsiDataTable.Create("ValAhciControllerDict");
            AddColumn(targetTable, "Controller", typeof(String), true);
            AddColumn(targetTable, "ScsiHost", typeof(Byte), false);
            AddColumn(targetTable, "Type", typeof(Int32), false);
            AddColumn(targetTable, "MaxPhysPerPort", typeof(UInt32), false);
            AddColumn(targetTable, "BuildType", typeof(Int32), false);
            AddColumn(targetTable, "FuaEnabled", typeof(Boolean), false);
            AddColumn(targetTable, "HwXor", typeof(Boolean), false);
            AddColumn(targetTable, "PrebootDriverType", typeof(Int32), false);
            AddColumn(targetTable, "VendorId", typeof(UInt16), false);
            AddColumn(targetTable, "DeviceId", typeof(UInt16), false);
            // HardwareRevision is UInt16 here, up to 65,535, but Byte in Controller, up to 255.
            AddColumn(targetTable, "HardwareRevision", typeof(UInt16), false);
            AddColumn(targetTable, "TotalDisksSupported", typeof(UInt16), false);
            AddColumn(targetTable, "VolumesPerArray", typeof(UInt16), false);
            AddColumn(targetTable, "DisksPerArray", typeof(UInt16), false);
            AddColumn(targetTable, "MaxVolumeCount", typeof(UInt16), false);
            AddColumn(targetTable, "RstCachingSupported", typeof(Boolean), false);
            AddColumn(targetTable, "OptaneSupported", typeof(Boolean), false);
            AddColumn(targetTable, "ReadPatrolSupported", typeof(Boolean), false);
            AddColumn(targetTable, "RohiSupported", typeof(Boolean), false);
            AddColumn(targetTable, "AOACSupported", typeof(Boolean), false);
            AddColumn(targetTable, "TrimRAID0Supported", typeof(Boolean), false);
            AddColumn(targetTable, "HDDUnlockSupported", typeof(Boolean), false);
            AddColumn(targetTable, "HybridHintingSupported", typeof(Boolean), false);
            AddColumn(targetTable, "RsteMajorVer", typeof(UInt32), false);
            AddColumn(targetTable, "RsteMinorVer", typeof(UInt32), false);
            AddColumn(targetTable, "RsteHotFix", typeof(UInt32), false);
            AddColumn(targetTable, "RsteBuildNum", typeof(UInt32), false);
            AddColumn(targetTable, "OromMajorVer", typeof(UInt32), false);
            AddColumn(targetTable, "OromMinorVer", typeof(UInt32), false);
            AddColumn(targetTable, "OromHotFix", typeof(UInt32), false);
            AddColumn(targetTable, "OromBuildNum", typeof(UInt32), false);
            AddColumn(targetTable, "Raid0Supported", typeof(Boolean), false);
            AddColumn(targetTable, "Raid1Supported", typeof(Boolean), false);
            AddColumn(targetTable, "Raid10Supported", typeof(Boolean), false);
            AddColumn(targetTable, "Raid1ESupported", typeof(Boolean), false);
            AddColumn(targetTable, "Raid5Supported", typeof(Boolean), false);
            AddColumn(targetTable, "RaidIrrtSupported", typeof(Boolean), false);
            AddColumn(targetTable, "StripSize4KbSupported", typeof(Boolean), false);
            AddColumn(targetTable, "StripSize8KbSupported", typeof(Boolean), false);
            AddColumn(targetTable, "StripSize16KbSupported", typeof(Boolean), false);
            AddColumn(targetTable, "StripSize32KbSupported", typeof(Boolean), false);
            AddColumn(targetTable, "StripSize64KbSupported", typeof(Boolean), false);
            AddColumn(targetTable, "StripSize128KbSupported", typeof(Boolean), false);
            AddColumn(targetTable, "StripSize256KbSupported", typeof(Boolean), false);
            AddColumn(targetTable, "StripSize512KbSupported", typeof(Boolean), false);
            AddColumn(targetTable, "StripSize1MbSupported", typeof(Boolean), false);
            AddColumn(targetTable, "StripSize2MbSupported", typeof(Boolean), false);
            AddColumn(targetTable, "StripSize4MbSupported", typeof(Boolean), false);
            AddColumn(targetTable, "StripSize8MbSupported", typeof(Boolean), false);
            AddColumn(targetTable, "G2TbDisksSupported", typeof(Boolean), false);
            AddColumn(targetTable, "G2TbVolumesSupported", typeof(Boolean), false);
            AddColumn(targetTable, "UpdateNumber", typeof(Int32), false);
            // The key is the Byte ScsiHost, so the table can hold at most 256 rows, one for each
            // value from 0 to 255. Controller.ScsiHost above is also a Byte, but there it allows
            // DBNull.
            targetTable.PrimaryKey = new DataColumn[] { targetTable.Columns["ScsiHost"] };
            dataset.Tables.Add(targetTable);
        }
    }
}
