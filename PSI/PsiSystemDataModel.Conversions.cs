/*
 * Turns driver data into parts of the system data model: it adds DataRelations to a PsiDataSet,
 * translates the driver's PsiData.managed_* enum values into the model's *Domain enums, finds or
 * creates RaidType rows from a driver RAID-level description, and runs a single driver action.
 * CreateAdditionalConstraints builds a self-relation on the Port table and then calls
 * AddUpdateConstraints, which ties each PsiDataTable holding an UpdateNumber column to the Updates
 * table. FindOrCreateRaidType filters the RaidType table of the shared static dataset and, when
 * nothing matches, hands off to CreateNewRaidType; both call ConvertTo and FindDiskConstraint on
 * the same level info. DriverAction passes one action dictionary to the optional simulation
 * provider before and after the static data source's Action call, and GetAs reads typed entries
 * out of a state dictionary keyed by handle.
 */
using System;
using System.Collections.Generic;
using System.Text;
using StorageCommon;

namespace PSI
{
    public partial class PsiSystemDataModel : ILockForChanges, IDisposable
    {
        /// <summary>
        /// Adds one unnamed relation from Updates.UpdateNumber to the UpdateNumber column of every
        /// other PsiDataTable in the dataset. It returns without change when the dataset is null,
        /// has no Updates table, or that table has no UpdateNumber column, and it skips tables that
        /// are plain DataTables or lack the column. Because the relations are created with
        /// constraints, Updates.UpdateNumber must hold unique values and, while the dataset
        /// enforces constraints, each non-null child UpdateNumber must name an existing update.
        /// </summary>
        internal static void AddUpdateConstraints(PsiDataSet dataset)
        {
            // Link all reference tables to this update
            System.Data.DataTable updates = null;
            System.Data.DataColumn updatesColumn = null;

            if (dataset != null)
            {
                // The table and column are fetched inside the conditions so each lookup is stored
                // and null-checked in one step; the name indexers return null for a missing name
                // rather than throwing.
                if ((updates = dataset.Tables["Updates"]) != null)
                {
                    if ((updatesColumn = updates.Columns["UpdateNumber"]) != null)
                    {
                        foreach (System.Data.DataTable childTable in dataset.Tables)
                        {
                            // The as cast yields null for any table that is not a PsiDataTable, so
                            // only those typed tables receive a relation; the Updates table itself
                            // is excluded so it never becomes its own child.
                            PsiDataTable linkedRef = childTable as PsiDataTable;
                            System.Data.DataColumn childColumn = null;

                            if (linkedRef != null && linkedRef.TableName != "Updates")
                            {
                                if ((childColumn = linkedRef.Columns["UpdateNumber"]) != null)
                                {
                                    // A null name lets the relation collection assign a default
                                    // name when the relation is added, so the many relations made
                                    // in this loop need no names of their own.
                                    System.Data.DataRelation ukRelation = new System.Data.DataRelation(null, updatesColumn, childColumn);

                                    dataset.Relations.Add(ukRelation);
                                    // ChildKeyConstraint exists only once the relation has been
                                    // added with constraints, so this line must follow the Add
                                    // above. Rule.None replaces the default Cascade rule, so
                                    // deleting an Updates row no longer deletes the rows that
                                    // carry its number.
                                    ukRelation.ChildKeyConstraint.DeleteRule = System.Data.Rule.None;
                                }
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Adds the Port_to_Port self-relation and then the update relations. It requires a
        /// non-null dataset containing a Port table with Port and ConnectedPort columns; if any of
        /// these is missing an exception is thrown before any relation is added.
        /// </summary>
        internal static void CreateAdditionalConstraints(PsiDataSet dataset)
        {
            System.Data.DataRelation relation = null;
            System.Data.DataTable parent = null;
            System.Data.DataTable child = null;
            System.Data.DataColumn[] parentColumns = null;
            System.Data.DataColumn[] childColumns = null;

            // Parent and child are the same table, so while constraints are enforced each row's
            // ConnectedPort must equal the Port value of some row in that table or be null, and
            // the Port column gains a unique constraint.
            parent = dataset.Tables["Port"];
            child = dataset.Tables["Port"];

            parentColumns = new System.Data.DataColumn[] { parent.Columns["Port"] };
            childColumns = new System.Data.DataColumn[] { child.Columns["ConnectedPort"] };

            // The fixed name means a second call on the same dataset fails at Add, since relation
            // names must be unique within a DataSet.
            relation = new System.Data.DataRelation("Port_to_Port", parentColumns, childColumns);
            dataset.Relations.Add(relation);
            // Set after Add for the same reason as in AddUpdateConstraints; Rule.None stops a
            // deleted port from cascading the delete to rows whose ConnectedPort refers to it.
            relation.ChildKeyConstraint.DeleteRule = System.Data.Rule.None;

            // The update relations come after the Port relation is in place; the Port table also
            // receives one if it is a PsiDataTable with an UpdateNumber column.
            AddUpdateConstraints(dataset);
        }


        /// <summary>
        /// Maps a driver enum value to the model enum T, choosing the branch by the simple name of
        /// T. After the name lookup only the numeric value of from is used: it is cast to the
        /// driver enum that belongs to T, so a value of any enum type with the same number converts
        /// the same way. A number with no listed member throws an Exception carrying exMessage, and
        /// a T not listed here throws a separate not-supported Exception.
        /// </summary>
        internal static T ConvertTo<T>(Enum from) where T : struct, IConvertible
        {
            // Enum.GetName returns null for a value that is not a defined member, which leaves
            // empty quotes in the message; the name serves only the error text.
            string name = Enum.GetName(from.GetType(), from);
            // Convert.ToInt64 goes through the enum's IConvertible implementation to get its
            // underlying integer, which each branch then casts to its own driver enum.
            long numericValue = Convert.ToInt64(from);
            // The message is built on every call, before any branch runs. The D format prints the
            // enum's number, so a value 7 whose type has no member for it reads: Cannot convert ""
            // (7) to type RaidLevelDomain.
            string exMessage = $@"Cannot convert ""{name}"" ({from:D}) to type {typeof(T).Name}.";

            // nameof yields only the identifier, so each case label is the short type name, the
            // same string typeof(T).Name returns for a non-nested, non-generic type.
            switch (typeof(T).Name)
            {
                case nameof(ArrayStateDomain):

                    // The cast does not validate the number; a value with no matching member falls
                    // to the default case and throws there instead of at the cast.
                    switch ((PsiData.managed_ArrayState)numericValue)
                    {
                        case PsiData.managed_ArrayState.MANAGED_ARRAY_STATE_REPLACING:
                            // Enum.ToObject converts the model member's underlying value into a
                            // boxed T and the cast unboxes it; C# does not allow a direct cast
                            // from a concrete enum to the type parameter T, so every branch uses
                            // this two-step form.
                            return (T)Enum.ToObject(typeof(T), ArrayStateDomain.Replacing);
                        case PsiData.managed_ArrayState.MANAGED_ARRAY_STATE_STABLE:
                            return (T)Enum.ToObject(typeof(T), ArrayStateDomain.Stable);
                        case PsiData.managed_ArrayState.MANAGED_ARRAY_STATE_UNKNOWN:
                            return (T)Enum.ToObject(typeof(T), ArrayStateDomain.Unknown);
                        default:
                            // Every inner default throws the same message built at the top, naming
                            // the input value and T.
                            throw new Exception(exMessage);
                    }

                // Only the four listed controller types are accepted, each mapped to the model
                // member of the same name, such as AHCI to AHCI.
                case nameof(ControllerDomain):

                    switch ((PsiData.managed_ControllerType)numericValue)
                    {
                        case PsiData.managed_ControllerType.MANAGED_CONTROLLERTYPE_UNKNOWN:
                            return (T)Enum.ToObject(typeof(T), ControllerDomain.Unknown);
                        case PsiData.managed_ControllerType.MANAGED_CONTROLLERTYPE_AHCI:
                            return (T)Enum.ToObject(typeof(T), ControllerDomain.AHCI);
                        case PsiData.managed_ControllerType.MANAGED_CONTROLLERTYPE_NVME:
                            return (T)Enum.ToObject(typeof(T), ControllerDomain.NVME);
                        case PsiData.managed_ControllerType.MANAGED_CONTROLLERTYPE_VMD:
                            return (T)Enum.ToObject(typeof(T), ControllerDomain.VMD);
                        default:
                            throw new Exception(exMessage);
                    }

                // The members of this driver enum use a DISKTYPE_ prefix instead of MANAGED_; each
                // of the four maps to the model member with the same suffix.
                case nameof(DiskTypeDomain):
                    switch ((PsiData.managed_DiskType)numericValue)
                    {
                        case PsiData.managed_DiskType.DISKTYPE_SATA:
                            return (T)Enum.ToObject(typeof(T), DiskTypeDomain.SATA);
                        case PsiData.managed_DiskType.DISKTYPE_NVME:
                            return (T)Enum.ToObject(typeof(T), DiskTypeDomain.NVME);
                        case PsiData.managed_DiskType.DISKTYPE_VMD:
                            return (T)Enum.ToObject(typeof(T), DiskTypeDomain.VMD);
                        case PsiData.managed_DiskType.DISKTYPE_UNKNOWN:
                            return (T)Enum.ToObject(typeof(T), DiskTypeDomain.Unknown);
                        default:
                            throw new Exception(exMessage);
                    }

                // Three accepted values: controller, end device and unknown; any other number
                // throws.
                case nameof(DeviceTypeDomain):

                    switch ((PsiData.managed_DeviceType)numericValue)
                    {
                        case PsiData.managed_DeviceType.MANAGED_DEVICETYPE_CONTROLLER:
                            return (T)Enum.ToObject(typeof(T), DeviceTypeDomain.Controller);
                        case PsiData.managed_DeviceType.MANAGED_DEVICETYPE_ENDDEVICE:
                            return (T)Enum.ToObject(typeof(T), DeviceTypeDomain.EndDevice);
                        case PsiData.managed_DeviceType.MANAGED_DEVICETYPE_UNKNOWN:
                            return (T)Enum.ToObject(typeof(T), DeviceTypeDomain.Unknown);
                        default:
                            throw new Exception(exMessage);
                    }

                // Eleven driver states map one-to-one, and MANUAL_OFFLINE stays distinct from
                // OFFLINE, so callers can tell a manual offline from any other.
                case nameof(DiskStateDomain):

                    switch ((PsiData.managed_DiskState)numericValue)
                    {
                        case PsiData.managed_DiskState.MANAGED_DISK_STATE_CONFIG_IS_UPREV:
                            return (T)Enum.ToObject(typeof(T), DiskStateDomain.ConfigIsUprev);
                        case PsiData.managed_DiskState.MANAGED_DISK_STATE_FAILED:
                            return (T)Enum.ToObject(typeof(T), DiskStateDomain.Failed);
                        case PsiData.managed_DiskState.MANAGED_DISK_STATE_LOCKED:
                            return (T)Enum.ToObject(typeof(T), DiskStateDomain.Locked);
                        case PsiData.managed_DiskState.MANAGED_DISK_STATE_MISSING:
                            return (T)Enum.ToObject(typeof(T), DiskStateDomain.Missing);
                        case PsiData.managed_DiskState.MANAGED_DISK_STATE_NORMAL:
                            return (T)Enum.ToObject(typeof(T), DiskStateDomain.Normal);
                        case PsiData.managed_DiskState.MANAGED_DISK_STATE_OFFLINE:
                            return (T)Enum.ToObject(typeof(T), DiskStateDomain.Offline);
                        case PsiData.managed_DiskState.MANAGED_DISK_STATE_SMART_EVENT_TRIGGERED:
                            return (T)Enum.ToObject(typeof(T), DiskStateDomain.SmartEventTriggered);
                        case PsiData.managed_DiskState.MANAGED_DISK_STATE_MANUAL_OFFLINE:
                            return (T)Enum.ToObject(typeof(T), DiskStateDomain.ManualOffline);
                        case PsiData.managed_DiskState.MANAGED_DISK_STATE_UNKNOWN:
                            return (T)Enum.ToObject(typeof(T), DiskStateDomain.Unknown);
                        case PsiData.managed_DiskState.MANAGED_DISK_STATE_UNSUPPORTED:
                            return (T)Enum.ToObject(typeof(T), DiskStateDomain.Unsupported);
                        case PsiData.managed_DiskState.MANAGED_DISK_STATE_INCOMPATIBLE:
                            return (T)Enum.ToObject(typeof(T), DiskStateDomain.Incompatible);
                        default:
                            throw new Exception(exMessage);
                    }

                // Nine usages are accepted; two names change on the way, OFFLINE_ARRAYMEMBER
                // becoming OfflineArray and JOURNALING_DISK becoming JournalingDrive, the same
                // model name the write-hole branch uses for its journaling member.
                case nameof(DiskUsageDomain):

                    switch ((PsiData.managed_DiskUsage)numericValue)
                    {
                        case PsiData.managed_DiskUsage.MANAGED_DISKUSAGE_UNKNOWN:
                            return (T)Enum.ToObject(typeof(T), DiskUsageDomain.Unknown);
                        case PsiData.managed_DiskUsage.MANAGED_DISKUSAGE_ARRAYMEMBER:
                            return (T)Enum.ToObject(typeof(T), DiskUsageDomain.ArrayMember);
                        case PsiData.managed_DiskUsage.MANAGED_DISKUSAGE_PASSTHRU:
                            return (T)Enum.ToObject(typeof(T), DiskUsageDomain.PassThru);
                        case PsiData.managed_DiskUsage.MANAGED_DISKUSAGE_OFFLINE_ARRAYMEMBER:
                            return (T)Enum.ToObject(typeof(T), DiskUsageDomain.OfflineArray);
                        case PsiData.managed_DiskUsage.MANAGED_DISKUSAGE_SPARE:
                            return (T)Enum.ToObject(typeof(T), DiskUsageDomain.Spare);
                        case PsiData.managed_DiskUsage.MANAGED_DISKUSAGE_ARRAYMEMBER_READ_ONLY_MOUNT:
                            return (T)Enum.ToObject(typeof(T), DiskUsageDomain.ArrayMemberReadOnlyMount);
                        case PsiData.managed_DiskUsage.MANAGED_DISKUSAGE_PASSTHRU_READ_ONLY_MOUNT:
                            return (T)Enum.ToObject(typeof(T), DiskUsageDomain.PassThruReadOnlyMount);
                        case PsiData.managed_DiskUsage.MANAGED_DISKUSAGE_ENHANCED_DISK:
                            return (T)Enum.ToObject(typeof(T), DiskUsageDomain.EnhancedDisk);
                        case PsiData.managed_DiskUsage.MANAGED_DISKUSAGE_JOURNALING_DISK:
                            return (T)Enum.ToObject(typeof(T), DiskUsageDomain.JournalingDrive);
                        default:
                            throw new Exception(exMessage);
                    }

                // Four accepted values: disk, non-disk storage, non-storage and unknown.
                case nameof(EndDeviceTypeDomain):

                    switch ((PsiData.managed_EndDeviceType)numericValue)
                    {
                        case PsiData.managed_EndDeviceType.MANAGED_ENDDEVICETYPE_DISK:
                            return (T)Enum.ToObject(typeof(T), EndDeviceTypeDomain.Disk);
                        case PsiData.managed_EndDeviceType.MANAGED_ENDDEVICETYPE_NON_DISK_STORAGE:
                            return (T)Enum.ToObject(typeof(T), EndDeviceTypeDomain.NonDiskStorage);
                        case PsiData.managed_EndDeviceType.MANAGED_ENDDEVICETYPE_NON_STORAGE:
                            return (T)Enum.ToObject(typeof(T), EndDeviceTypeDomain.NonStorage);
                        case PsiData.managed_EndDeviceType.MANAGED_ENDDEVICETYPE_UNKNOWN:
                            return (T)Enum.ToObject(typeof(T), EndDeviceTypeDomain.Unknown);
                        default:
                            throw new Exception(exMessage);
                    }

                // EDGE and FANOUT gain an Expander suffix in the model enum; with Unknown that
                // makes three accepted values.
                case nameof(ExpanderTypeDomain):

                    switch ((PsiData.managed_ExpanderType)numericValue)
                    {
                        case PsiData.managed_ExpanderType.MANAGED_EXPANDERTYPE_EDGE:
                            return (T)Enum.ToObject(typeof(T), ExpanderTypeDomain.EdgeExpander);
                        case PsiData.managed_ExpanderType.MANAGED_EXPANDERTYPE_FANOUT:
                            return (T)Enum.ToObject(typeof(T), ExpanderTypeDomain.FanoutExpander);
                        case PsiData.managed_ExpanderType.MANAGED_EXPANDERTYPE_UNKNOWN:
                            return (T)Enum.ToObject(typeof(T), ExpanderTypeDomain.Unknown);
                        default:
                            throw new Exception(exMessage);
                    }

                // This enum has an INVALID member rather than UNKNOWN, and it maps to Invalid;
                // automatic and manual are the other two accepted values.
                case nameof(IrrtSyncDomain):

                    switch ((PsiData.managed_IrrtSyncSetting)numericValue)
                    {
                        case PsiData.managed_IrrtSyncSetting.MANAGED_IRRTSYNC_AUTOMATIC:
                            return (T)Enum.ToObject(typeof(T), IrrtSyncDomain.Automatic);
                        case PsiData.managed_IrrtSyncSetting.MANAGED_IRRTSYNC_MANUAL:
                            return (T)Enum.ToObject(typeof(T), IrrtSyncDomain.Manual);
                        case PsiData.managed_IrrtSyncSetting.MANAGED_IRRTSYNC_INVALID:
                            return (T)Enum.ToObject(typeof(T), IrrtSyncDomain.Invalid);
                        default:
                            throw new Exception(exMessage);
                    }

                // Only the RAID0, RAID1, RAID5 and RAID6 algorithms are listed and there is no
                // unknown member, so any other value throws; CreateNewRaidType calls this branch
                // for its SizeAlgorithm field, so such a value aborts the creation of a new raid
                // type.
                case nameof(RaidSizeAlgorithmDomain):
                    switch ((PsiData.managed_RaidSizeAlgorithm)numericValue)
                    {
                        case PsiData.managed_RaidSizeAlgorithm.MANAGED_RAID_SIZE_ALGORITHM_RAID0:
                            return (T)Enum.ToObject(typeof(T), RaidSizeAlgorithmDomain.Rsa0);
                        case PsiData.managed_RaidSizeAlgorithm.MANAGED_RAID_SIZE_ALGORITHM_RAID1:
                            return (T)Enum.ToObject(typeof(T), RaidSizeAlgorithmDomain.Rsa1);
                        case PsiData.managed_RaidSizeAlgorithm.MANAGED_RAID_SIZE_ALGORITHM_RAID5:
                            return (T)Enum.ToObject(typeof(T), RaidSizeAlgorithmDomain.Rsa5);
                        case PsiData.managed_RaidSizeAlgorithm.MANAGED_RAID_SIZE_ALGORITHM_RAID6:
                            return (T)Enum.ToObject(typeof(T), RaidSizeAlgorithmDomain.Rsa6);
                        default:
                            throw new Exception(exMessage);
                    }

                // Six accepted values: the SATA, SMP, SSP, STP and NVME protocols plus Unknown.
                case nameof(PhyProtocolDomain):

                    switch ((PsiData.managed_PhyProtocol)numericValue)
                    {
                        case PsiData.managed_PhyProtocol.MANAGED_PHYPROTOCOL_SATA:
                            return (T)Enum.ToObject(typeof(T), PhyProtocolDomain.SATA);
                        case PsiData.managed_PhyProtocol.MANAGED_PHYPROTOCOL_SMP:
                            return (T)Enum.ToObject(typeof(T), PhyProtocolDomain.SMP);
                        case PsiData.managed_PhyProtocol.MANAGED_PHYPROTOCOL_SSP:
                            return (T)Enum.ToObject(typeof(T), PhyProtocolDomain.SSP);
                        case PsiData.managed_PhyProtocol.MANAGED_PHYPROTOCOL_STP:
                            return (T)Enum.ToObject(typeof(T), PhyProtocolDomain.STP);
                        case PsiData.managed_PhyProtocol.MANAGED_PHYPROTOCOL_NVME:
                            return (T)Enum.ToObject(typeof(T), PhyProtocolDomain.NVME);
                        case PsiData.managed_PhyProtocol.MANAGED_PHYPROTOCOL_UNKNOWN:
                            return (T)Enum.ToObject(typeof(T), PhyProtocolDomain.Unknown);
                        default:
                            throw new Exception(exMessage);
                    }

                // GEN1 to GEN4 and PCI_GEN1 to PCI_GEN4 stay separate members, so a generation
                // number alone does not pick the model value; nine values in all with Unknown.
                case nameof(PhySpeedDomain):
                    switch ((PsiData.managed_PhySpeed)numericValue)
                    {
                        case PsiData.managed_PhySpeed.MANAGED_PHYSPEED_UNKNOWN:
                            return (T)Enum.ToObject(typeof(T), PhySpeedDomain.Unknown);
                        case PsiData.managed_PhySpeed.MANAGED_PHYSPEED_GEN1:
                            return (T)Enum.ToObject(typeof(T), PhySpeedDomain.GEN1);
                        case PsiData.managed_PhySpeed.MANAGED_PHYSPEED_GEN2:
                            return (T)Enum.ToObject(typeof(T), PhySpeedDomain.GEN2);
                        case PsiData.managed_PhySpeed.MANAGED_PHYSPEED_GEN3:
                            return (T)Enum.ToObject(typeof(T), PhySpeedDomain.GEN3);
                        case PsiData.managed_PhySpeed.MANAGED_PHYSPEED_GEN4:
                            return (T)Enum.ToObject(typeof(T), PhySpeedDomain.GEN4);
                        case PsiData.managed_PhySpeed.MANAGED_PHYSPEED_PCI_GEN1:
                            return (T)Enum.ToObject(typeof(T), PhySpeedDomain.PCI_GEN1);
                        case PsiData.managed_PhySpeed.MANAGED_PHYSPEED_PCI_GEN2:
                            return (T)Enum.ToObject(typeof(T), PhySpeedDomain.PCI_GEN2);
                        case PsiData.managed_PhySpeed.MANAGED_PHYSPEED_PCI_GEN3:
                            return (T)Enum.ToObject(typeof(T), PhySpeedDomain.PCI_GEN3);
                        case PsiData.managed_PhySpeed.MANAGED_PHYSPEED_PCI_GEN4:
                            return (T)Enum.ToObject(typeof(T), PhySpeedDomain.PCI_GEN4);
                        default:
                            throw new Exception(exMessage);
                    }

                // The driver enum is managed_PartitionTableType while the model type is
                // PartitionTypeDomain; GPT, MBR and Unknown map across.
                case nameof(PartitionTypeDomain):

                    switch ((PsiData.managed_PartitionTableType)numericValue)
                    {
                        case PsiData.managed_PartitionTableType.MANAGED_PARTITIONTABLETYPE_GPT:
                            return (T)Enum.ToObject(typeof(T), PartitionTypeDomain.GPT);
                        case PsiData.managed_PartitionTableType.MANAGED_PARTITIONTABLETYPE_MBR:
                            return (T)Enum.ToObject(typeof(T), PartitionTypeDomain.MBR);
                        case PsiData.managed_PartitionTableType.MANAGED_PARTITIONTABLETYPE_UNKNOWN:
                            return (T)Enum.ToObject(typeof(T), PartitionTypeDomain.Unknown);
                        default:
                            throw new Exception(exMessage);
                    }

                // Used by both raid-type methods below; eight concrete levels map by name, with
                // RAID1E becoming RAID1e.
                case nameof(RaidLevelDomain):
                    switch ((PsiData.managed_RaidLevel)numericValue)
                    {
                        case PsiData.managed_RaidLevel.MANAGED_RAID0:
                            return (T)Enum.ToObject(typeof(T), RaidLevelDomain.RAID0);
                        case PsiData.managed_RaidLevel.MANAGED_RAID1:
                            return (T)Enum.ToObject(typeof(T), RaidLevelDomain.RAID1);
                        case PsiData.managed_RaidLevel.MANAGED_RAID1E:
                            return (T)Enum.ToObject(typeof(T), RaidLevelDomain.RAID1e);
                        case PsiData.managed_RaidLevel.MANAGED_RAID10:
                            return (T)Enum.ToObject(typeof(T), RaidLevelDomain.RAID10);
                        case PsiData.managed_RaidLevel.MANAGED_IRRT:
                            return (T)Enum.ToObject(typeof(T), RaidLevelDomain.IRRT);
                        case PsiData.managed_RaidLevel.MANAGED_RAID5:
                            return (T)Enum.ToObject(typeof(T), RaidLevelDomain.RAID5);
                        case PsiData.managed_RaidLevel.MANAGED_RAID6:
                            return (T)Enum.ToObject(typeof(T), RaidLevelDomain.RAID6);
                        case PsiData.managed_RaidLevel.MANAGED_RAIDSDR0:
                            return (T)Enum.ToObject(typeof(T), RaidLevelDomain.RAIDSDR0);
                        // Numeric zero is accepted alongside managed_UNKNOWN and both give
                        // Unknown. C# rejects duplicate case labels, so managed_UNKNOWN cannot
                        // itself be zero; zero is an extra value accepted only by this branch.
                        case 0:
                        case PsiData.managed_RaidLevel.managed_UNKNOWN:
                            return (T)Enum.ToObject(typeof(T), RaidLevelDomain.Unknown);
                        default:
                            throw new Exception(exMessage);
                    }

                // Members are listed out of size order, with the sector-counted ones mixed among
                // the byte-sized ones; the map is one-to-one over seventeen values including
                // Unknown.
                case nameof(StripSizeDomain):

                    switch ((PsiData.managed_StripSize)numericValue)
                    {
                        case PsiData.managed_StripSize.MANAGED_STRIPSIZE_128K:
                            return (T)Enum.ToObject(typeof(T), StripSizeDomain.SS128KB);
                        case PsiData.managed_StripSize.MANAGED_STRIPSIZE_16M:
                            return (T)Enum.ToObject(typeof(T), StripSizeDomain.SS16MB);
                        // The driver's sector-counted sizes map to KB sizes.
                        case PsiData.managed_StripSize.MANAGED_STRIPSIZE_16_SECTOR:
                            return (T)Enum.ToObject(typeof(T), StripSizeDomain.SS16KB);
                        case PsiData.managed_StripSize.MANAGED_STRIPSIZE_1M:
                            return (T)Enum.ToObject(typeof(T), StripSizeDomain.SS1MB);
                        case PsiData.managed_StripSize.MANAGED_STRIPSIZE_256K:
                            return (T)Enum.ToObject(typeof(T), StripSizeDomain.SS256KB);
                        case PsiData.managed_StripSize.MANAGED_STRIPSIZE_2M:
                            return (T)Enum.ToObject(typeof(T), StripSizeDomain.SS2MB);
                        case PsiData.managed_StripSize.MANAGED_STRIPSIZE_2_SECTOR:
                            return (T)Enum.ToObject(typeof(T), StripSizeDomain.SS2KB);
                        case PsiData.managed_StripSize.MANAGED_STRIPSIZE_32M:
                            return (T)Enum.ToObject(typeof(T), StripSizeDomain.SS32MB);
                        case PsiData.managed_StripSize.MANAGED_STRIPSIZE_32_SECTOR:
                            return (T)Enum.ToObject(typeof(T), StripSizeDomain.SS32KB);
                        case PsiData.managed_StripSize.MANAGED_STRIPSIZE_4M:
                            return (T)Enum.ToObject(typeof(T), StripSizeDomain.SS4MB);
                        case PsiData.managed_StripSize.MANAGED_STRIPSIZE_4_SECTOR:
                            return (T)Enum.ToObject(typeof(T), StripSizeDomain.SS4KB);
                        case PsiData.managed_StripSize.MANAGED_STRIPSIZE_512K:
                            return (T)Enum.ToObject(typeof(T), StripSizeDomain.SS512KB);
                        case PsiData.managed_StripSize.MANAGED_STRIPSIZE_64M:
                            return (T)Enum.ToObject(typeof(T), StripSizeDomain.SS64MB);
                        case PsiData.managed_StripSize.MANAGED_STRIPSIZE_64_SECTOR:
                            return (T)Enum.ToObject(typeof(T), StripSizeDomain.SS64KB);
                        case PsiData.managed_StripSize.MANAGED_STRIPSIZE_8M:
                            return (T)Enum.ToObject(typeof(T), StripSizeDomain.SS8MB);
                        case PsiData.managed_StripSize.MANAGED_STRIPSIZE_8_SECTOR:
                            return (T)Enum.ToObject(typeof(T), StripSizeDomain.SS8KB);
                        case PsiData.managed_StripSize.MANAGED_STRIPSIZE_UNKNOWN:
                            return (T)Enum.ToObject(typeof(T), StripSizeDomain.Unknown);
                        default:
                            throw new Exception(exMessage);
                    }

                // Four accepted values: disabled, write-back, write-through and unknown.
                case nameof(VolumeCachePolicyDomain):

                    switch ((PsiData.managed_VolumeCachePolicy)numericValue)
                    {
                        case PsiData.managed_VolumeCachePolicy.MANAGED_VOLUMECACHEPOLICY_DISABLED:
                            return (T)Enum.ToObject(typeof(T), VolumeCachePolicyDomain.Disabled);
                        case PsiData.managed_VolumeCachePolicy.MANAGED_VOLUMECACHEPOLICY_UNKNOWN:
                            return (T)Enum.ToObject(typeof(T), VolumeCachePolicyDomain.Unknown);
                        case PsiData.managed_VolumeCachePolicy.MANAGED_VOLUMECACHEPOLICY_WRITEBACK:
                            return (T)Enum.ToObject(typeof(T), VolumeCachePolicyDomain.WriteBackCache);
                        case PsiData.managed_VolumeCachePolicy.MANAGED_VOLUMECACHEPOLICY_WRITETHROUGH:
                            return (T)Enum.ToObject(typeof(T), VolumeCachePolicyDomain.WriteThroughCache);
                        default:
                            throw new Exception(exMessage);
                    }

                // The largest table, forty-three states, each mapped to the model member of the
                // same name in Pascal case; UNKNOWN_MAP_STATE and UNKNOWN_MIGRATION_TYPE remain
                // separate from plain UNKNOWN.
                case nameof(VolumeStateDomain):

                    switch ((PsiData.managed_VolumeState)numericValue)
                    {
                        case PsiData.managed_VolumeState.MANAGED_VOLUME_STATE_BROKEN_CLONE:
                            return (T)Enum.ToObject(typeof(T), VolumeStateDomain.BrokenClone);
                        case PsiData.managed_VolumeState.MANAGED_VOLUME_STATE_DCPOWERSAVE:
                            return (T)Enum.ToObject(typeof(T), VolumeStateDomain.DCPowerSave);
                        case PsiData.managed_VolumeState.MANAGED_VOLUME_STATE_DEGRADED:
                            return (T)Enum.ToObject(typeof(T), VolumeStateDomain.Degraded);
                        case PsiData.managed_VolumeState.MANAGED_VOLUME_STATE_DISK_REPLACE:
                            return (T)Enum.ToObject(typeof(T), VolumeStateDomain.DiskReplace);
                        case PsiData.managed_VolumeState.MANAGED_VOLUME_STATE_FAILED:
                            return (T)Enum.ToObject(typeof(T), VolumeStateDomain.Failed);
                        case PsiData.managed_VolumeState.MANAGED_VOLUME_STATE_GENERAL_MIGRATION:
                            return (T)Enum.ToObject(typeof(T), VolumeStateDomain.GeneralMigration);
                        case PsiData.managed_VolumeState.MANAGED_VOLUME_STATE_INITIALIZING:
                            return (T)Enum.ToObject(typeof(T), VolumeStateDomain.Initializing);
                        case PsiData.managed_VolumeState.MANAGED_VOLUME_STATE_LOCKED:
                            return (T)Enum.ToObject(typeof(T), VolumeStateDomain.Locked);
                        case PsiData.managed_VolumeState.MANAGED_VOLUME_STATE_MANUAL_NO_BACKUP:
                            return (T)Enum.ToObject(typeof(T), VolumeStateDomain.ManualNoBackup);
                        case PsiData.managed_VolumeState.MANAGED_VOLUME_STATE_MANUAL_NORMAL:
                            return (T)Enum.ToObject(typeof(T), VolumeStateDomain.ManualNormal);
                        case PsiData.managed_VolumeState.MANAGED_VOLUME_STATE_MANUAL_RECOVERY_FAILED:
                            return (T)Enum.ToObject(typeof(T), VolumeStateDomain.ManualRecoveryFailed);
                        case PsiData.managed_VolumeState.MANAGED_VOLUME_STATE_MANUAL_RECOVERY_INUSE:
                            return (T)Enum.ToObject(typeof(T), VolumeStateDomain.ManualRecoveryInUse);
                        case PsiData.managed_VolumeState.MANAGED_VOLUME_STATE_MANUAL_RECOVERY_INUSE_MASTER_FAILED:
                            return (T)Enum.ToObject(typeof(T), VolumeStateDomain.ManualRecoveryInUseMasterFailed);
                        case PsiData.managed_VolumeState.MANAGED_VOLUME_STATE_MANUAL_RECOVERY_INUSE_MASTER_MOUNTED:
                            return (T)Enum.ToObject(typeof(T), VolumeStateDomain.ManualRecoveryInUseMasterMounted);
                        case PsiData.managed_VolumeState.MANAGED_VOLUME_STATE_MANUAL_RECOVERY_INUSE_MASTER_NOT_PRESENT:
                            return (T)Enum.ToObject(typeof(T), VolumeStateDomain.ManualRecoveryInUseMasterNotPresent);
                        case PsiData.managed_VolumeState.MANAGED_VOLUME_STATE_MANUAL_RECOVERY_INUSE_MASTER_NOT_PRESENT_NO_BACKUP:
                            return (T)Enum.ToObject(typeof(T), VolumeStateDomain.ManualRecoveryInUseMasterNotPresentNoBackup);
                        case PsiData.managed_VolumeState.MANAGED_VOLUME_STATE_MANUAL_RECOVERY_INUSE_NO_BACKUP:
                            return (T)Enum.ToObject(typeof(T), VolumeStateDomain.ManualRecoveryInUseNoBackup);
                        case PsiData.managed_VolumeState.MANAGED_VOLUME_STATE_MANUAL_RECOVERY_MOUNTED:
                            return (T)Enum.ToObject(typeof(T), VolumeStateDomain.ManualRecoveryMounted);
                        case PsiData.managed_VolumeState.MANAGED_VOLUME_STATE_MANUAL_RECOVERY_NOT_PRESENT:
                            return (T)Enum.ToObject(typeof(T), VolumeStateDomain.ManualRecoveryNotPresent);
                        case PsiData.managed_VolumeState.MANAGED_VOLUME_STATE_MANUAL_RECOVERY_NOT_PRESENT_NO_BACKUP:
                            return (T)Enum.ToObject(typeof(T), VolumeStateDomain.ManualRecoveryNotPresentNoBackup);
                        case PsiData.managed_VolumeState.MANAGED_VOLUME_STATE_MANUAL_REVERSE_SYNCING:
                            return (T)Enum.ToObject(typeof(T), VolumeStateDomain.ManualReverseSyncing);
                        case PsiData.managed_VolumeState.MANAGED_VOLUME_STATE_MANUAL_SYNCING:
                            return (T)Enum.ToObject(typeof(T), VolumeStateDomain.ManualSyncing);
                        case PsiData.managed_VolumeState.MANAGED_VOLUME_STATE_NONREDUNDANTVOLUME_FAILED_DISK:
                            return (T)Enum.ToObject(typeof(T), VolumeStateDomain.NonRedundantVolumeFailedDisk);
                        case PsiData.managed_VolumeState.MANAGED_VOLUME_STATE_NORMAL:
                            return (T)Enum.ToObject(typeof(T), VolumeStateDomain.Normal);
                        case PsiData.managed_VolumeState.MANAGED_VOLUME_STATE_REBUILDING:
                            return (T)Enum.ToObject(typeof(T), VolumeStateDomain.Rebuilding);
                        case PsiData.managed_VolumeState.MANAGED_VOLUME_STATE_RECOVERY_FAILED:
                            return (T)Enum.ToObject(typeof(T), VolumeStateDomain.RecoveryFailed);
                        case PsiData.managed_VolumeState.MANAGED_VOLUME_STATE_RECOVERY_INUSE:
                            return (T)Enum.ToObject(typeof(T), VolumeStateDomain.RecoveryInUse);
                        case PsiData.managed_VolumeState.MANAGED_VOLUME_STATE_RECOVERY_INUSE_DCPOWERSAVE:
                            return (T)Enum.ToObject(typeof(T), VolumeStateDomain.RecoveryInUseDCPowerSave);
                        case PsiData.managed_VolumeState.MANAGED_VOLUME_STATE_RECOVERY_INUSE_MASTER_FAILED:
                            return (T)Enum.ToObject(typeof(T), VolumeStateDomain.RecoveryInUseMasterFailed);
                        case PsiData.managed_VolumeState.MANAGED_VOLUME_STATE_RECOVERY_INUSE_MASTER_NOT_PRESENT:
                            return (T)Enum.ToObject(typeof(T), VolumeStateDomain.RecoveryInUseMasterNotPresent);
                        case PsiData.managed_VolumeState.MANAGED_VOLUME_STATE_RECOVERY_INUSE_MASTER_NOT_PRESENT_NO_BACKUP:
                            return (T)Enum.ToObject(typeof(T), VolumeStateDomain.RecoveryInUseMasterNotPresentNoBackup);
                        case PsiData.managed_VolumeState.MANAGED_VOLUME_STATE_RECOVERY_NOT_PRESENT:
                            return (T)Enum.ToObject(typeof(T), VolumeStateDomain.RecoveryNotPresent);
                        case PsiData.managed_VolumeState.MANAGED_VOLUME_STATE_RECOVERY_NOT_PRESENT_NO_BACKUP:
                            return (T)Enum.ToObject(typeof(T), VolumeStateDomain.RecoveryNotPresentNoBackup);
                        case PsiData.managed_VolumeState.MANAGED_VOLUME_STATE_REVERSE_SYNCING:
                            return (T)Enum.ToObject(typeof(T), VolumeStateDomain.ReverseSyncing);
                        case PsiData.managed_VolumeState.MANAGED_VOLUME_STATE_STATE_CHANGING:
                            return (T)Enum.ToObject(typeof(T), VolumeStateDomain.StateChanging);
                        case PsiData.managed_VolumeState.MANAGED_VOLUME_STATE_SYNC_PAUSED_DCPOWERSAVE:
                            return (T)Enum.ToObject(typeof(T), VolumeStateDomain.SyncPausedDCPowerSave);
                        case PsiData.managed_VolumeState.MANAGED_VOLUME_STATE_SYNCING:
                            return (T)Enum.ToObject(typeof(T), VolumeStateDomain.Syncing);
                        case PsiData.managed_VolumeState.MANAGED_VOLUME_STATE_UNINITIALIZED:
                            return (T)Enum.ToObject(typeof(T), VolumeStateDomain.Uninitialized);
                        case PsiData.managed_VolumeState.MANAGED_VOLUME_STATE_UNKNOWN:
                            return (T)Enum.ToObject(typeof(T), VolumeStateDomain.Unknown);
                        case PsiData.managed_VolumeState.MANAGED_VOLUME_STATE_UNKNOWN_MAP_STATE:
                            return (T)Enum.ToObject(typeof(T), VolumeStateDomain.UnknownMapState);
                        case PsiData.managed_VolumeState.MANAGED_VOLUME_STATE_UNKNOWN_MIGRATION_TYPE:
                            return (T)Enum.ToObject(typeof(T), VolumeStateDomain.UnknownMigrationType);
                        case PsiData.managed_VolumeState.MANAGED_VOLUME_STATE_VERIFYING:
                            return (T)Enum.ToObject(typeof(T), VolumeStateDomain.Verifying);
                        case PsiData.managed_VolumeState.MANAGED_VOLUME_STATE_VERIFY_AND_FIX:
                            return (T)Enum.ToObject(typeof(T), VolumeStateDomain.VerifyAndFix);
                        default:
                            throw new Exception(exMessage);
                    }

                // The model type speaks of lock security while the driver enum is
                // managed_DiskSecuritySetting, whose members use a lower-case managed_ prefix;
                // HIGH, MAX, NONE and UNKNOWN map across.
                case nameof(LockSecuritySettingsDomain):

                    switch ((PsiData.managed_DiskSecuritySetting)numericValue)
                    {
                        case PsiData.managed_DiskSecuritySetting.managed_DISKSECURITYSETTING_HIGH:
                            return (T)Enum.ToObject(typeof(T), LockSecuritySettingsDomain.High);
                        case PsiData.managed_DiskSecuritySetting.managed_DISKSECURITYSETTING_MAX:
                            return (T)Enum.ToObject(typeof(T), LockSecuritySettingsDomain.Max);
                        case PsiData.managed_DiskSecuritySetting.managed_DISKSECURITYSETTING_NONE:
                            return (T)Enum.ToObject(typeof(T), LockSecuritySettingsDomain.None);
                        case PsiData.managed_DiskSecuritySetting.managed_DISKSECURITYSETTING_UNKNOWN:
                            return (T)Enum.ToObject(typeof(T), LockSecuritySettingsDomain.Unknown);
                        default:
                            throw new Exception(exMessage);
                    }

                // OFF and DISTRIBUTED map by name, JOURNALING becomes JournalingDrive and INVALID
                // becomes Invalid.
                case nameof(RaidWriteHoleDomain):

                    switch ((PsiData.managed_RaidWriteHole)numericValue)
                    {
                        case PsiData.managed_RaidWriteHole.MANAGED_WRITE_HOLE_OFF:
                            return (T)Enum.ToObject(typeof(T), RaidWriteHoleDomain.Off);
                        case PsiData.managed_RaidWriteHole.MANAGED_WRITE_HOLE_DISTRIBUTED:
                            return (T)Enum.ToObject(typeof(T), RaidWriteHoleDomain.Distributed);
                        case PsiData.managed_RaidWriteHole.MANAGED_WRITE_HOLE_JOURNALING:
                            return (T)Enum.ToObject(typeof(T), RaidWriteHoleDomain.JournalingDrive);
                        case PsiData.managed_RaidWriteHole.MANAGED_WRITE_HOLE_INVALID:
                            return (T)Enum.ToObject(typeof(T), RaidWriteHoleDomain.Invalid);
                        default:
                            throw new Exception(exMessage);
                    }

                // The driver enum is managed_SkuMode; five values map, the non-unknown ones
                // gaining a HardwareKey prefix in the model enum.
                case nameof(HardwareSkuVrocModeDomain):

                    switch ((PsiData.managed_SkuMode)numericValue)
                    {
                        case PsiData.managed_SkuMode.MANAGED_SKU_MODE_UNKNOWN:
                            return (T)Enum.ToObject(typeof(T), HardwareSkuVrocModeDomain.Unknown);
                        case PsiData.managed_SkuMode.MANAGED_SKU_MODE_3_STORY_SKU:
                            return (T)Enum.ToObject(typeof(T), HardwareSkuVrocModeDomain.HardwareKey3story);
                        case PsiData.managed_SkuMode.MANAGED_SKU_MODE_VROC_STANDARD_SKU:
                            return (T)Enum.ToObject(typeof(T), HardwareSkuVrocModeDomain.HardwareKeyVROCStandard);
                        case PsiData.managed_SkuMode.MANAGED_SKU_MODE_VROC_PREMIUM_SKU:
                            return (T)Enum.ToObject(typeof(T), HardwareSkuVrocModeDomain.HardwareKeyVROCPremium);
                        case PsiData.managed_SkuMode.MANAGED_SKU_MODE_INTEL_SSD_ONLY:
                            return (T)Enum.ToObject(typeof(T), HardwareSkuVrocModeDomain.HardwareKeyVROCIntelSSDonly);
                        default:
                            throw new Exception(exMessage);
                    }

                // Three accepted values; managed_UNKNOWN here belongs to managed_PrebootType and
                // is a different member from the one of the same name in the raid-level branch.
                case nameof(PrebootTypeDomain):

                    switch ((PsiData.managed_PrebootType)numericValue)
                    {
                        case PsiData.managed_PrebootType.managed_UNKNOWN:
                            return (T)Enum.ToObject(typeof(T), PrebootTypeDomain.Unknown);
                        case PsiData.managed_PrebootType.managed_LEGACY:
                            return (T)Enum.ToObject(typeof(T), PrebootTypeDomain.Legacy);
                        case PsiData.managed_PrebootType.managed_EFI:
                            return (T)Enum.ToObject(typeof(T), PrebootTypeDomain.EFI);
                        default:
                            throw new Exception(exMessage);
                    }

                // Four accepted trial states: unknown, not started, started and expired.
                case nameof(TrialStateDomain):

                    switch ((PsiData.managed_TrialState)numericValue)
                    {
                        case PsiData.managed_TrialState.managed_TRIAL_STATE_UNKNOWN:
                            return (T)Enum.ToObject(typeof(T), TrialStateDomain.Unknown);
                        case PsiData.managed_TrialState.managed_TRIAL_STATE_NOT_STARTED:
                            return (T)Enum.ToObject(typeof(T), TrialStateDomain.NotStarted);
                        case PsiData.managed_TrialState.managed_TRIAL_STATE_STARTED:
                            return (T)Enum.ToObject(typeof(T), TrialStateDomain.Started);
                        case PsiData.managed_TrialState.managed_TRIAL_STATE_EXPIRED:
                            return (T)Enum.ToObject(typeof(T), TrialStateDomain.Expired);
                        default:
                            throw new Exception(exMessage);
                    }

                // This and the following Ngsa branches read driver enums whose members lack the
                // MANAGED_ prefix, and each has an explicit UNKNOWN member that maps to Unknown.
                case nameof(NgsaDiskValidStatusDomain):

                    switch ((PsiData.managed_NGSA_DISK_VALID_STATUS)numericValue)
                    {
                        case PsiData.managed_NGSA_DISK_VALID_STATUS.NGSA_DISK_VALID_STATUS_UNKNOWN:
                            return (T)Enum.ToObject(typeof(T), NgsaDiskValidStatusDomain.Unknown);
                        case PsiData.managed_NGSA_DISK_VALID_STATUS.NGSA_DISK_VALID:
                            return (T)Enum.ToObject(typeof(T), NgsaDiskValidStatusDomain.Valid);
                        case PsiData.managed_NGSA_DISK_VALID_STATUS.NGSA_DISK_NOT_VALID:
                            return (T)Enum.ToObject(typeof(T), NgsaDiskValidStatusDomain.NotValid);
                        default:
                            throw new Exception(exMessage);
                    }

                // Three accepted pair statuses: unknown, valid and not valid.
                case nameof(NgsaDiskPairStatusDomain):

                    switch ((PsiData.managed_NGSA_DISK_PAIR_STATUS)numericValue)
                    {
                        case PsiData.managed_NGSA_DISK_PAIR_STATUS.NGSA_DISK_PAIR_STATUS_UNKNOWN:
                            return (T)Enum.ToObject(typeof(T), NgsaDiskPairStatusDomain.Unknown);
                        case PsiData.managed_NGSA_DISK_PAIR_STATUS.NGSA_DISK_PAIR_VALID:
                            return (T)Enum.ToObject(typeof(T), NgsaDiskPairStatusDomain.Valid);
                        case PsiData.managed_NGSA_DISK_PAIR_STATUS.NGSA_DISK_PAIR_NOT_VALID:
                            return (T)Enum.ToObject(typeof(T), NgsaDiskPairStatusDomain.NotValid);
                        default:
                            throw new Exception(exMessage);
                    }

                // Three accepted locations: unknown, slow disk and fast disk.
                case nameof(NgsaInitialDataLocationDomain):

                    switch ((PsiData.managed_NGSA_INITIAL_DATA_LOCATION)numericValue)
                    {
                        case PsiData.managed_NGSA_INITIAL_DATA_LOCATION.NGSA_INITIAL_DATA_LOCATION_UNKNOWN:
                            return (T)Enum.ToObject(typeof(T), NgsaInitialDataLocationDomain.Unknown);
                        case PsiData.managed_NGSA_INITIAL_DATA_LOCATION.NGSA_INITIAL_DATA_LOCATION_SLOW_DISK:
                            return (T)Enum.ToObject(typeof(T), NgsaInitialDataLocationDomain.SlowDisk);
                        case PsiData.managed_NGSA_INITIAL_DATA_LOCATION.NGSA_INITIAL_DATA_LOCATION_FAST_DISK:
                            return (T)Enum.ToObject(typeof(T), NgsaInitialDataLocationDomain.FastDisk);
                        default:
                            throw new Exception(exMessage);
                    }

                // Three accepted modes: unknown, safe and unsafe.
                case nameof(NgsaSeparationModeDomain):

                    switch ((PsiData.managed_NGSA_SEPARATION_MODE)numericValue)
                    {
                        case PsiData.managed_NGSA_SEPARATION_MODE.NGSA_SEPARATION_MODE_UNKNOWN:
                            return (T)Enum.ToObject(typeof(T), NgsaSeparationModeDomain.Unknown);
                        case PsiData.managed_NGSA_SEPARATION_MODE.NGSA_SEPARATION_MODE_SAFE:
                            return (T)Enum.ToObject(typeof(T), NgsaSeparationModeDomain.Safe);
                        case PsiData.managed_NGSA_SEPARATION_MODE.NGSA_SEPARATION_MODE_UNSAFE:
                            return (T)Enum.ToObject(typeof(T), NgsaSeparationModeDomain.Unsafe);
                        default:
                            throw new Exception(exMessage);
                    }

                // NONE is kept apart from UNKNOWN, so "no migration" and "migration type not
                // known" stay distinguishable; INITIAL and BLOCK complete the four values.
                case nameof(NgsaMigrationTypeDomain):

                    switch ((PsiData.managed_NGSA_MIGRATION_TYPE)numericValue)
                    {
                        case PsiData.managed_NGSA_MIGRATION_TYPE.NGSA_MIGRATION_TYPE_UNKNOWN:
                            return (T)Enum.ToObject(typeof(T), NgsaMigrationTypeDomain.Unknown);
                        case PsiData.managed_NGSA_MIGRATION_TYPE.NGSA_MIGRATION_TYPE_NONE:
                            return (T)Enum.ToObject(typeof(T), NgsaMigrationTypeDomain.None);
                        case PsiData.managed_NGSA_MIGRATION_TYPE.NGSA_MIGRATION_TYPE_INITIAL:
                            return (T)Enum.ToObject(typeof(T), NgsaMigrationTypeDomain.Initial);
                        case PsiData.managed_NGSA_MIGRATION_TYPE.NGSA_MIGRATION_TYPE_BLOCK:
                            return (T)Enum.ToObject(typeof(T), NgsaMigrationTypeDomain.Block);
                        default:
                            throw new Exception(exMessage);
                    }

                // Three accepted values: unknown, not concatenated and concatenated.
                case nameof(NgsaVolumeConcatStateDomain):

                    switch ((PsiData.managed_NGSA_VOLUME_CONCAT_STATE)numericValue)
                    {
                        case PsiData.managed_NGSA_VOLUME_CONCAT_STATE.NGSA_VOLUME_CONCAT_STATE_UNKNOWN:
                            return (T)Enum.ToObject(typeof(T), NgsaVolumeConcatStateDomain.Unknown);
                        case PsiData.managed_NGSA_VOLUME_CONCAT_STATE.NGSA_VOLUME_NOT_CONCATENATED:
                            return (T)Enum.ToObject(typeof(T), NgsaVolumeConcatStateDomain.NotConcatenated);
                        case PsiData.managed_NGSA_VOLUME_CONCAT_STATE.NGSA_VOLUME_CONCATENATED:
                            return (T)Enum.ToObject(typeof(T), NgsaVolumeConcatStateDomain.Concatenated);
                        default:
                            throw new Exception(exMessage);
                    }

                // Four accepted statuses: unknown, idle, in progress and failed.
                case nameof(NgsaOperationStatusDomain):

                    switch ((PsiData.managed_NGSA_OPERATION_STATUS)numericValue)
                    {
                        case PsiData.managed_NGSA_OPERATION_STATUS.NGSA_OPERATION_STATUS_UNKNOWN:
                            return (T)Enum.ToObject(typeof(T), NgsaOperationStatusDomain.Unknown);
                        case PsiData.managed_NGSA_OPERATION_STATUS.NGSA_OPERATION_IDLE:
                            return (T)Enum.ToObject(typeof(T), NgsaOperationStatusDomain.Idle);
                        case PsiData.managed_NGSA_OPERATION_STATUS.NGSA_OPERATION_IN_PROGRESS:
                            return (T)Enum.ToObject(typeof(T), NgsaOperationStatusDomain.InProgress);
                        case PsiData.managed_NGSA_OPERATION_STATUS.NGSA_OPERATION_FAILED:
                            return (T)Enum.ToObject(typeof(T), NgsaOperationStatusDomain.Failed);
                        default:
                            throw new Exception(exMessage);
                    }

                // Three accepted values: unknown, not pinned and pinned.
                case nameof(NgsaPinningStatusDomain):

                    switch ((PsiData.managed_NGSA_PINNING_STATUS)numericValue)
                    {
                        case PsiData.managed_NGSA_PINNING_STATUS.NGSA_PINNING_STATUS_UNKNOWN:
                            return (T)Enum.ToObject(typeof(T), NgsaPinningStatusDomain.Unknown);
                        case PsiData.managed_NGSA_PINNING_STATUS.NGSA_NOT_PINNED:
                            return (T)Enum.ToObject(typeof(T), NgsaPinningStatusDomain.NotPinned);
                        case PsiData.managed_NGSA_PINNING_STATUS.NGSA_PINNED:
                            return (T)Enum.ToObject(typeof(T), NgsaPinningStatusDomain.Pinned);
                        default:
                            throw new Exception(exMessage);
                    }

                // Reached for any T not listed, including non-enum structs such as int that
                // satisfy the struct, IConvertible constraint; this message names only T, not the
                // value.
                default:
                    throw new Exception(string.Format("Conversion to type {0} is not supported.", typeof(T).Name));
            }
        }


        /// <summary>
        /// Creates a RaidType row for a driver RAID level that no existing row matched, starting
        /// from the base row stored for that level and overriding its limits and flags with the
        /// driver's values. It requires _staticSystemDataSet to hold a RaidType table whose base
        /// row is found by the level's enum value, throws when none is found, and returns the new
        /// row's key, which FindOrCreateRaidType passes back to its caller.
        /// </summary>
        private static string CreateNewRaidType(PsiData.managed_RaidLevelInfo levelInfo, int updateID)
        {
            RaidLevelDomain levelEnum = ConvertTo<RaidLevelDomain>(levelInfo.raidLevel);
            // The parity check runs before any row lookup, so a level flagged both even and odd
            // throws before the dataset is read.
            NumericParityDomain? diskConstraint = FindDiskConstraint(levelInfo);

            System.Data.DataRow baseRow = _staticSystemDataSet.Tables["RaidType"].Rows.Find(levelEnum);
            if (baseRow == null)
            {
                throw new Exception(string.Format("Unable to find base RaidType for raid level {0}", levelInfo.raidLevel));
            }

            RaidTypeData newRaidType = new RaidTypeData(baseRow);
            // Picks the first free key of the form level_NNN, with i from 0 to 9 formatted to
            // three digits: for a RaidLevel of RAID5 the candidates are RAID5_000, RAID5_001 and
            // so on, and the loop stops at the first one the table does not already contain.
            for (int i = 0; i < 10; i++)
            {
                newRaidType.RaidType = string.Format("{0}_{1:D3}", newRaidType.RaidLevel, i);
                if (!_staticSystemDataSet.Tables["RaidType"].Rows.Contains(newRaidType.RaidType))
                    break;
            }
            newRaidType.DiskConstraint = diskConstraint;
            // MinDisks never drops below the base row's value: a driver minimum of 2 against a
            // base of 3 keeps 3, while a driver minimum of 4 raises it to 4.
            newRaidType.MinDisks = Math.Max(levelInfo.minDisks, newRaidType.MinDisks);
            // A driver maximum of 0 is stored as null rather than as a limit of zero disks,
            // matching FindOrCreateRaidType, which leaves MaxDisks out of its filter when the
            // value is 0.
            newRaidType.MaxDisks = (levelInfo.maxDisks == 0 ? default(uint?) : levelInfo.maxDisks);
            newRaidType.DefaultDomain = levelInfo.defaultDomain;
            newRaidType.IsRedundant = levelInfo.isRedundant;
            newRaidType.IsSupported = levelInfo.isSupported;
            newRaidType.IsCreated = levelInfo.isCreated;
            // ConvertTo throws for any size algorithm outside RAID0, RAID1, RAID5 and RAID6, which
            // stops this method before CreateOrUpdate runs.
            newRaidType.SizeAlgorithm = ConvertTo<RaidSizeAlgorithmDomain>(levelInfo.sizeAlgorithm);
            // Stamps the row with the update that created it.
            newRaidType.UpdateNumber = updateID;
            // Stores the assembled row in the shared static dataset; the key returned below is the
            // one chosen by the loop above.
            newRaidType.CreateOrUpdate(_staticSystemDataSet);

            return newRaidType.RaidType;
        }


        /// <summary>
        /// Runs one action against the driver for an update and reports whether the caller may
        /// carry on. The optional simulation provider sees the same action dictionary before and
        /// after the driver call, and its PreAction result decides whether the driver is called at
        /// all. A false return comes from three cases: the driver rejects the action, refreshing
        /// the driver data fails, or the driver returns a null state; in the last two the update is
        /// cancelled here.
        /// </summary>
        private static bool DriverAction(int updateId, PsiAction action)
        {
            // success starts true so that, with no simulation provider, the driver is always
            // called.
            bool success = true;

            Dictionary<string, object> actionDictionary = action.ToDictionary();

            if (_simulationProvider != null)
            {
                // When PreAction returns false the driver call and its checks are skipped, yet
                // control still reaches PostAction and the method returns true.
                success = _simulationProvider.PreAction(actionDictionary, _staticSystemDataSet, updateId);
            }

            if (success)
            {
                Dictionary<int, object> returnState;
                // Action reports success through its return value and the system state through the
                // out parameter; the state is stored on the action before the failure check, so
                // the caller sees whatever the driver returned even when the action failed.
                bool actionFailed = !_staticDataSource.Action(actionDictionary, out returnState);
                action.systemState = returnState;
                if (actionFailed)
                {
                    // Unknown remains the reason when the dictionary has no name entry. Otherwise
                    // that entry must be a string spelling an UpdateReasonDomain member exactly,
                    // since Enum.Parse here is case-sensitive and throws ArgumentException for an
                    // unknown name.
                    UpdateReasonDomain updateReason = UpdateReasonDomain.Unknown;

                    // Find the update reason in this action
                    if (actionDictionary.ContainsKey("name"))
                        updateReason = (UpdateReasonDomain)Enum.Parse(typeof(UpdateReasonDomain), (string)actionDictionary["name"]);

                    // Parse the driver error in returnState
                    ProcessDriverErrors(updateId, returnState, updateReason);
                    // On driver failure the errors are recorded by ProcessDriverErrors and the
                    // method returns without calling CancelUpdate or PostAction.
                    return false;
                }

                // After a successful action the model is refreshed from the driver for this
                // update; if that refresh fails the update is cancelled.
                if (!UpdateDriverData(updateId))
                {
                    CancelUpdate(updateId);
                    return false;
                }

                // This null check comes after UpdateDriverData, so the refresh has already run
                // when a null state is found; the update is then cancelled and an exception is
                // recorded in the dataset for it.
                if (returnState == null)
                {
                    CancelUpdate(updateId);
                    RecordExceptionInDataSet(0, updateId, "Driver returned null system state", String.Empty, false, UpdateReasonDomain.Unknown, new System.Exception("Driver returned null system state in LoadDriverData()"));
                    return false;
                }
            }

            // Inform the simulation provider we've performed this command
            if (_simulationProvider != null)
            {
                // Reached only on the success path and on the path where PreAction declined the
                // action.
                _simulationProvider.PostAction(actionDictionary, _staticSystemDataSet, updateId);
            }

            return true;
        }


        /// <summary>
        /// Turns the driver's two parity flags into an optional constraint: even alone gives Even,
        /// odd alone gives Odd, neither gives null for no parity rule, and both set at once throws.
        /// </summary>
        private static NumericParityDomain? FindDiskConstraint(PsiData.managed_RaidLevelInfo levelInfo)
        {
            if (levelInfo.evenDiskCount)
            {
                if (levelInfo.oddDiskCount)
                {
                    throw new Exception(string.Format("RAID Level found with BOTH Even and Odd requirements. RaidLevel={0}", levelInfo.raidLevel));
                }
                else
                {
                    return NumericParityDomain.Even;
                }
            }
            else if (levelInfo.oddDiskCount)
            {
                return NumericParityDomain.Odd;
            }
            else
            {
                return null;
            }
        }


        /// <summary>
        /// Returns the key of an existing RaidType row that matches the driver's description of a
        /// RAID level, or of a newly created one. The match covers the level, DefaultDomain,
        /// IsRedundant and IsSupported, plus MinDisks, MaxDisks and DiskConstraint only when the
        /// driver supplies them; IsCreated and the size algorithm are not compared, so a row
        /// differing only in those is reused.
        /// </summary>
        private static string FindOrCreateRaidType(PsiData.managed_RaidLevelInfo levelInfo, int updateID)
        {
            string raidType = null;
            RaidLevelDomain levelEnum = ConvertTo<RaidLevelDomain>(levelInfo.raidLevel);
            NumericParityDomain? diskConstraint = FindDiskConstraint(levelInfo);

            // Builds a DataTable.Select expression. For a RAID5 level with minDisks 3, maxDisks 0
            // and only the even flag set, the text holds RaidLevel = 'RAID5', the DefaultDomain,
            // IsRedundant and IsSupported terms, MinDisks = 3 and DiskConstraint = 'Even', with no
            // MaxDisks term. Booleans print as True or False, which the expression syntax accepts
            // as literals.
            StringBuilder sb = new StringBuilder();

            sb.AppendFormat("RaidLevel =  '{0}' ", levelEnum);
            // DefaultDomain is written without quotes, so its text must form a valid literal in
            // the expression language.
            sb.AppendFormat(" AND DefaultDomain = {0} ", levelInfo.defaultDomain);
            sb.AppendFormat(" AND IsRedundant = {0} ", levelInfo.isRedundant);
            sb.AppendFormat(" AND IsSupported = {0} ", levelInfo.isSupported);
            // A zero minimum or maximum leaves that column out of the filter, so any stored value,
            // including null, matches it.
            if (levelInfo.minDisks > 0) sb.AppendFormat(" AND MinDisks = {0} ", levelInfo.minDisks);
            if (levelInfo.maxDisks > 0) sb.AppendFormat(" AND MaxDisks = {0} ", levelInfo.maxDisks);
            if (diskConstraint != null) sb.AppendFormat(" AND DiskConstraint = '{0}'", diskConstraint.Value);

            string searchString = sb.ToString();

            // Select throws if the built expression cannot be parsed or names a column the table
            // lacks, so the RaidType table must carry every column named above.
            System.Data.DataRow[] matchingRows = _staticSystemDataSet.Tables["RaidType"].Select(searchString);
            // Only the first matching row is used; the loop breaks after one pass, so with several
            // matches the row taken is the first in the order Select returns them.
            for (int i = 0; i < matchingRows.Length; i++)
            {
                // The key is read through the table's first primary key column and cast to string,
                // so that column must hold strings.
                raidType = (string)matchingRows[i][_staticSystemDataSet.Tables["RaidType"].PrimaryKey[0]];
                break;
            }

            // No match, or a match with an empty key, falls through to CreateNewRaidType with the
            // same level info and update id.
            if (string.IsNullOrEmpty(raidType))
                raidType = CreateNewRaidType(levelInfo, updateID);

            return raidType;
        }


        // Little helper function that cleans up the ugly cast from Dictionary<int, object> to a known type
        internal static T GetAs<T>(uint handle, Dictionary<int, object> systemState) where T : class
        {
            // Convert.ToInt32 throws OverflowException for a handle above int.MaxValue. The result
            // is null both when the key is absent and when the stored object is not a T, so a
            // caller cannot tell the two apart; a null systemState throws at ContainsKey.
            int key = Convert.ToInt32(handle);

            return systemState.ContainsKey(key)
                ? systemState[key] as T
                : null;
        }
    }
}
