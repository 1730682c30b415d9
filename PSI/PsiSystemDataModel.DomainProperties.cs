/*
 * Exposes the *Domain tables held in the model's DataSet and turns each table's rows into a typed
 * list. Each table getter fetches a table from DataSet.Tables by name and casts it with as, so a
 * missing table or one of another type comes back as null. Each values getter walks that table's
 * Rows in order, reads one named string column per row and, except for DomainValues, converts it
 * with Enum.Parse into the matching enum, building a new list on every read. The tables must
 * already be in DataSet before any values getter runs. A static helper maps a system feature to
 * the controller feature with the same member name.
 */
namespace PSI {
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Collections.Concurrent;
    
    
    #region PsiSystemDataModel
    
    public partial class PsiSystemDataModel : ILockForChanges, IDisposable {
        #region Properties
         
        /// <summary>
        /// The DataSet.Tables name indexer returns null when no table is called "ArrayStateDomain",
        /// and the as cast returns null when the table is not a PsiDomainTable. ArrayStateValues
        /// uses the result without a null check.
        /// </summary>
        public PsiDomainTable ArrayStateDomainTable {
            get {
                return (this.DataSet.Tables["ArrayStateDomain"] as PsiDomainTable);
            }
        }

         
        /// <summary>
        /// Builds a fresh list on each get, so every read parses all rows again, and changes to the
        /// returned list do not reach the table.
        /// </summary>
        public ConcurrentList<ArrayStateDomain> ArrayStateValues {
            get {
                ConcurrentList<ArrayStateDomain> l = new ConcurrentList<ArrayStateDomain>();

                // Rows are read in table order, so the list keeps row order and any duplicate
                // rows; an empty table gives an empty list.
                foreach(DataRow r in ArrayStateDomainTable.Rows) {
                    // The string cast throws InvalidCastException on a DBNull cell. This overload
                    // of Enum.Parse is case-sensitive and throws ArgumentException for text that
                    // names no ArrayStateDomain member, so one bad row fails the whole get. The
                    // same holds for every Enum.Parse getter below.
                    l.Add((ArrayStateDomain)Enum.Parse(typeof(ArrayStateDomain), (string)r["ArrayState"]));
                }
                return l;
            }
        }

         
        /// <summary>
        /// Table behind ChangeTriggerValues; null when the DataSet lacks it, which turns into a
        /// NullReferenceException in that getter.
        /// </summary>
        public PsiDomainTable ChangeTriggerDomainTable {
            get {
                return (this.DataSet.Tables["ChangeTriggerDomain"] as PsiDomainTable);
            }
        }

         
        /// <summary>
        /// The column read is "ChangeTrigger", not the table name. A missing column makes the
        /// DataRow indexer throw ArgumentException on the first row, while an empty table never
        /// reaches the indexer and returns an empty list.
        /// </summary>
        public ConcurrentList<ChangeTriggerDomain> ChangeTriggerValues {
            get {
                ConcurrentList<ChangeTriggerDomain> l = new ConcurrentList<ChangeTriggerDomain>();

                foreach(DataRow r in ChangeTriggerDomainTable.Rows) {
                    l.Add((ChangeTriggerDomain)Enum.Parse(typeof(ChangeTriggerDomain), (string)r["ChangeTrigger"]));
                }
                return l;
            }
        }

         
        /// <summary>
        /// Table behind ComponentValues, found by the exact name "ComponentDomain".
        /// </summary>
        public PsiDomainTable ComponentDomainTable {
            get {
                return (this.DataSet.Tables["ComponentDomain"] as PsiDomainTable);
            }
        }

         
        /// <summary>
        /// Parses the "Component" column of each row into ComponentDomain, in row order.
        /// </summary>
        public ConcurrentList<ComponentDomain> ComponentValues {
            get {
                ConcurrentList<ComponentDomain> l = new ConcurrentList<ComponentDomain>();

                foreach(DataRow r in ComponentDomainTable.Rows) {
                    l.Add((ComponentDomain)Enum.Parse(typeof(ComponentDomain), (string)r["Component"]));
                }
                return l;
            }
        }

         
        /// <summary>
        /// Feeds ControllerTypeValues further down, not ControllerFeatureValues, which reads the
        /// separate ControllerFeaturesDomain table.
        /// </summary>
        public PsiDomainTable ControllerDomainTable {
            get {
                return (this.DataSet.Tables["ControllerDomain"] as PsiDomainTable);
            }
        }

         
        /// <summary>
        /// Note the plural table name "ControllerFeaturesDomain"; the column
        /// ControllerFeatureValues reads from it is the singular "ControllerFeature".
        /// </summary>
        public PsiDomainTable ControllerFeaturesDomainTable {
            get {
                return (this.DataSet.Tables["ControllerFeaturesDomain"] as PsiDomainTable);
            }
        }

         
        /// <summary>
        /// Each row's "ControllerFeature" text must exactly match a ControllerFeaturesDomain member
        /// name, or a number, for the parse to succeed.
        /// </summary>
        public ConcurrentList<ControllerFeaturesDomain> ControllerFeatureValues {
            get {
                ConcurrentList<ControllerFeaturesDomain> l = new ConcurrentList<ControllerFeaturesDomain>();

                foreach(DataRow r in ControllerFeaturesDomainTable.Rows) {
                    l.Add((ControllerFeaturesDomain)Enum.Parse(typeof(ControllerFeaturesDomain), (string)r["ControllerFeature"]));
                }
                return l;
            }
        }

         
        /// <summary>
        /// Reads column "ControllerType" from ControllerDomainTable, so the property, table and
        /// column names all differ; renaming any one of them needs the matching string changed
        /// here.
        /// </summary>
        public ConcurrentList<ControllerDomain> ControllerTypeValues {
            get {
                ConcurrentList<ControllerDomain> l = new ConcurrentList<ControllerDomain>();

                foreach(DataRow r in ControllerDomainTable.Rows) {
                    l.Add((ControllerDomain)Enum.Parse(typeof(ControllerDomain), (string)r["ControllerType"]));
                }
                return l;
            }
        }

         
        /// <summary>
        /// Table behind DeviceTypeValues.
        /// </summary>
        public PsiDomainTable DeviceTypeDomainTable {
            get {
                return (this.DataSet.Tables["DeviceTypeDomain"] as PsiDomainTable);
            }
        }

         
        /// <summary>
        /// Parses column "DeviceType" into DeviceTypeDomain. Because the list is rebuilt on each
        /// get, callers that loop over it should read it once rather than per item.
        /// </summary>
        public ConcurrentList<DeviceTypeDomain> DeviceTypeValues {
            get {
                ConcurrentList<DeviceTypeDomain> l = new ConcurrentList<DeviceTypeDomain>();

                foreach(DataRow r in DeviceTypeDomainTable.Rows) {
                    l.Add((DeviceTypeDomain)Enum.Parse(typeof(DeviceTypeDomain), (string)r["DeviceType"]));
                }
                return l;
            }
        }

         
        /// <summary>
        /// Table behind DiskStateValues.
        /// </summary>
        public PsiDomainTable DiskStateDomainTable {
            get {
                return (this.DataSet.Tables["DiskStateDomain"] as PsiDomainTable);
            }
        }

         
        /// <summary>
        /// Parses column "DiskState" into DiskStateDomain, one entry per row with duplicates kept.
        /// </summary>
        public ConcurrentList<DiskStateDomain> DiskStateValues {
            get {
                ConcurrentList<DiskStateDomain> l = new ConcurrentList<DiskStateDomain>();

                foreach(DataRow r in DiskStateDomainTable.Rows) {
                    l.Add((DiskStateDomain)Enum.Parse(typeof(DiskStateDomain), (string)r["DiskState"]));
                }
                return l;
            }
        }

         
        /// <summary>
        /// Table behind DiskTypeValues.
        /// </summary>
        public PsiDomainTable DiskTypeDomainTable {
            get {
                return (this.DataSet.Tables["DiskTypeDomain"] as PsiDomainTable);
            }
        }

         
        /// <summary>
        /// Parses column "DiskType" into DiskTypeDomain.
        /// </summary>
        public ConcurrentList<DiskTypeDomain> DiskTypeValues {
            get {
                ConcurrentList<DiskTypeDomain> l = new ConcurrentList<DiskTypeDomain>();

                foreach(DataRow r in DiskTypeDomainTable.Rows) {
                    l.Add((DiskTypeDomain)Enum.Parse(typeof(DiskTypeDomain), (string)r["DiskType"]));
                }
                return l;
            }
        }

         
        /// <summary>
        /// Table behind DiskUnlockStatusValues.
        /// </summary>
        public PsiDomainTable DiskUnlockStatusDomainTable {
            get {
                return (this.DataSet.Tables["DiskUnlockStatusDomain"] as PsiDomainTable);
            }
        }

         
        /// <summary>
        /// Parses column "DiskUnlockStatus" into DiskUnlockStatusDomain.
        /// </summary>
        public ConcurrentList<DiskUnlockStatusDomain> DiskUnlockStatusValues {
            get {
                ConcurrentList<DiskUnlockStatusDomain> l = new ConcurrentList<DiskUnlockStatusDomain>();

                foreach(DataRow r in DiskUnlockStatusDomainTable.Rows) {
                    l.Add((DiskUnlockStatusDomain)Enum.Parse(typeof(DiskUnlockStatusDomain), (string)r["DiskUnlockStatus"]));
                }
                return l;
            }
        }

         
        /// <summary>
        /// Table behind DiskUsageValues.
        /// </summary>
        public PsiDomainTable DiskUsageDomainTable {
            get {
                return (this.DataSet.Tables["DiskUsageDomain"] as PsiDomainTable);
            }
        }

         
        /// <summary>
        /// Parses column "DiskUsage" into DiskUsageDomain.
        /// </summary>
        public ConcurrentList<DiskUsageDomain> DiskUsageValues {
            get {
                ConcurrentList<DiskUsageDomain> l = new ConcurrentList<DiskUsageDomain>();

                foreach(DataRow r in DiskUsageDomainTable.Rows) {
                    l.Add((DiskUsageDomain)Enum.Parse(typeof(DiskUsageDomain), (string)r["DiskUsage"]));
                }
                return l;
            }
        }

         
        /// <summary>
        /// Table behind DomainValues, named "DomainDomain".
        /// </summary>
        public PsiDomainTable DomainDomainTable {
            get {
                return (this.DataSet.Tables["DomainDomain"] as PsiDomainTable);
            }
        }

         
        /// <summary>
        /// Unlike the other values getters, this returns the raw "Domain" strings in a
        /// List&lt;string&gt;, with no enum parse. Any text is accepted, but a DBNull cell still
        /// fails the string cast.
        /// </summary>
        public List<string> DomainValues {
            get {
                List<string> l = new List<string>();

                foreach(DataRow r in DomainDomainTable.Rows) {
                    l.Add((string)r["Domain"]);
                }
                return l;
            }
        }

         
        /// <summary>
        /// Table behind EndDeviceTypeValues.
        /// </summary>
        public PsiDomainTable EndDeviceTypeDomainTable {
            get {
                return (this.DataSet.Tables["EndDeviceTypeDomain"] as PsiDomainTable);
            }
        }

         
        /// <summary>
        /// Parses column "EndDeviceType" into EndDeviceTypeDomain.
        /// </summary>
        public ConcurrentList<EndDeviceTypeDomain> EndDeviceTypeValues {
            get {
                ConcurrentList<EndDeviceTypeDomain> l = new ConcurrentList<EndDeviceTypeDomain>();

                foreach(DataRow r in EndDeviceTypeDomainTable.Rows) {
                    l.Add((EndDeviceTypeDomain)Enum.Parse(typeof(EndDeviceTypeDomain), (string)r["EndDeviceType"]));
                }
                return l;
            }
        }

         
        /// <summary>
        /// Table behind ExpanderTypeValues.
        /// </summary>
        public PsiDomainTable ExpanderTypeDomainTable {
            get {
                return (this.DataSet.Tables["ExpanderTypeDomain"] as PsiDomainTable);
            }
        }

         
        /// <summary>
        /// Parses column "ExpanderType" into ExpanderTypeDomain.
        /// </summary>
        public ConcurrentList<ExpanderTypeDomain> ExpanderTypeValues {
            get {
                ConcurrentList<ExpanderTypeDomain> l = new ConcurrentList<ExpanderTypeDomain>();

                foreach(DataRow r in ExpanderTypeDomainTable.Rows) {
                    l.Add((ExpanderTypeDomain)Enum.Parse(typeof(ExpanderTypeDomain), (string)r["ExpanderType"]));
                }
                return l;
            }
        }

        /// <summary>
        /// Reads StorageFilterDomainTable, declared further down, using the column "FilterType".
        /// Neither name matches this property's name, so the pairing is only visible here.
        /// </summary>
        public ConcurrentList<StorageFilterDomain> FilterTypeValues {
            get {
                ConcurrentList<StorageFilterDomain> l = new ConcurrentList<StorageFilterDomain>();

                foreach(DataRow r in StorageFilterDomainTable.Rows) {
                    l.Add((StorageFilterDomain)Enum.Parse(typeof(StorageFilterDomain), (string)r["FilterType"]));
                }
                return l;
            }
        }

         
        /// <summary>
        /// Table behind HardwareSkuVrocModeDomainValues.
        /// </summary>
        public PsiDomainTable HardwareSkuVrocModeDomainTable {
            get {
                return (this.DataSet.Tables["HardwareSkuVrocModeDomain"] as PsiDomainTable);
            }
        }

         
        /// <summary>
        /// Here the column is named "HardwareSkuVrocModeDomain", the same as the table's enum type,
        /// rather than a shortened name as in most getters.
        /// </summary>
        public ConcurrentList<HardwareSkuVrocModeDomain> HardwareSkuVrocModeDomainValues {
            get {
                ConcurrentList<HardwareSkuVrocModeDomain> l = new ConcurrentList<HardwareSkuVrocModeDomain>();

                foreach(DataRow r in HardwareSkuVrocModeDomainTable.Rows) {
                    l.Add((HardwareSkuVrocModeDomain)Enum.Parse(typeof(HardwareSkuVrocModeDomain), (string)r["HardwareSkuVrocModeDomain"]));
                }
                return l;
            }
        }

         
        /// <summary>
        /// Table behind IrrtSyncTypeValues, named "IrrtSyncDomain".
        /// </summary>
        public PsiDomainTable IrrtSyncDomainTable {
            get {
                return (this.DataSet.Tables["IrrtSyncDomain"] as PsiDomainTable);
            }
        }

         
        /// <summary>
        /// Parses column "IrrtSyncType", which carries a "Type" suffix that the table name lacks.
        /// </summary>
        public ConcurrentList<IrrtSyncDomain> IrrtSyncTypeValues {
            get {
                ConcurrentList<IrrtSyncDomain> l = new ConcurrentList<IrrtSyncDomain>();

                foreach(DataRow r in IrrtSyncDomainTable.Rows) {
                    l.Add((IrrtSyncDomain)Enum.Parse(typeof(IrrtSyncDomain), (string)r["IrrtSyncType"]));
                }
                return l;
            }
        }

         
        /// <summary>
        /// Table behind LockSecuritySettingValues.
        /// </summary>
        public PsiDomainTable LockSecuritySettingsDomainTable {
            get {
                return (this.DataSet.Tables["LockSecuritySettingsDomain"] as PsiDomainTable);
            }
        }

         
        /// <summary>
        /// Parses the singular column "LockSecuritySetting" from the plural-named table into
        /// LockSecuritySettingsDomain.
        /// </summary>
        public ConcurrentList<LockSecuritySettingsDomain> LockSecuritySettingValues {
            get {
                ConcurrentList<LockSecuritySettingsDomain> l = new ConcurrentList<LockSecuritySettingsDomain>();

                foreach(DataRow r in LockSecuritySettingsDomainTable.Rows) {
                    l.Add((LockSecuritySettingsDomain)Enum.Parse(typeof(LockSecuritySettingsDomain), (string)r["LockSecuritySetting"]));
                }
                return l;
            }
        }

         
        /// <summary>
        /// Feeds ParityValues further down, not a property named after this table.
        /// </summary>
        public PsiDomainTable NumericParityDomainTable {
            get {
                return (this.DataSet.Tables["NumericParityDomain"] as PsiDomainTable);
            }
        }

         
        /// <summary>
        /// Table behind NvcHealthValues.
        /// </summary>
        public PsiDomainTable NvcHealthDomainTable {
            get {
                return (this.DataSet.Tables["NvcHealthDomain"] as PsiDomainTable);
            }
        }

         
        /// <summary>
        /// Parses column "NvcHealth" into NvcHealthDomain.
        /// </summary>
        public ConcurrentList<NvcHealthDomain> NvcHealthValues {
            get {
                ConcurrentList<NvcHealthDomain> l = new ConcurrentList<NvcHealthDomain>();

                foreach(DataRow r in NvcHealthDomainTable.Rows) {
                    l.Add((NvcHealthDomain)Enum.Parse(typeof(NvcHealthDomain), (string)r["NvcHealth"]));
                }
                return l;
            }
        }

         
        /// <summary>
        /// Table behind NvcModeValues.
        /// </summary>
        public PsiDomainTable NvcModeDomainTable {
            get {
                return (this.DataSet.Tables["NvcModeDomain"] as PsiDomainTable);
            }
        }

         
        /// <summary>
        /// Parses column "NvcMode" into NvcModeDomain.
        /// </summary>
        public ConcurrentList<NvcModeDomain> NvcModeValues {
            get {
                ConcurrentList<NvcModeDomain> l = new ConcurrentList<NvcModeDomain>();

                foreach(DataRow r in NvcModeDomainTable.Rows) {
                    l.Add((NvcModeDomain)Enum.Parse(typeof(NvcModeDomain), (string)r["NvcMode"]));
                }
                return l;
            }
        }

        /// <summary>
        /// Reads column "Parity" from NumericParityDomainTable. As with every Enum.Parse getter,
        /// all-digit text parses to that underlying number even if no member has that value.
        /// </summary>
        public ConcurrentList<NumericParityDomain> ParityValues {
            get {
                ConcurrentList<NumericParityDomain> l = new ConcurrentList<NumericParityDomain>();

                foreach(DataRow r in NumericParityDomainTable.Rows) {
                    l.Add((NumericParityDomain)Enum.Parse(typeof(NumericParityDomain), (string)r["Parity"]));
                }
                return l;
            }
        }

         
        /// <summary>
        /// Table behind PartitionTypeValues.
        /// </summary>
        public PsiDomainTable PartitionTypeDomainTable {
            get {
                return (this.DataSet.Tables["PartitionTypeDomain"] as PsiDomainTable);
            }
        }

         
        /// <summary>
        /// Parses column "PartitionType" into PartitionTypeDomain.
        /// </summary>
        public ConcurrentList<PartitionTypeDomain> PartitionTypeValues {
            get {
                ConcurrentList<PartitionTypeDomain> l = new ConcurrentList<PartitionTypeDomain>();

                foreach(DataRow r in PartitionTypeDomainTable.Rows) {
                    l.Add((PartitionTypeDomain)Enum.Parse(typeof(PartitionTypeDomain), (string)r["PartitionType"]));
                }
                return l;
            }
        }
        
        /// <summary>
        /// Feeds ProtocolValues, declared further down.
        /// </summary>
        public PsiDomainTable PhyProtocolDomainTable {
            get {
                return (this.DataSet.Tables["PhyProtocolDomain"] as PsiDomainTable);
            }
        }
        
        /// <summary>
        /// Feeds SpeedValues, declared further down.
        /// </summary>
        public PsiDomainTable PhySpeedDomainTable {
            get {
                return (this.DataSet.Tables["PhySpeedDomain"] as PsiDomainTable);
            }
        }

         
        /// <summary>
        /// Table behind PrebootTypeDomainValues.
        /// </summary>
        public PsiDomainTable PrebootTypeDomainTable {
            get {
                return (this.DataSet.Tables["PrebootTypeDomain"] as PsiDomainTable);
            }
        }

         
        /// <summary>
        /// The column is named "PrebootTypeDomain", matching the enum type name rather than a
        /// shortened form.
        /// </summary>
        public ConcurrentList<PrebootTypeDomain> PrebootTypeDomainValues {
            get {
                ConcurrentList<PrebootTypeDomain> l = new ConcurrentList<PrebootTypeDomain>();

                foreach(DataRow r in PrebootTypeDomainTable.Rows) {
                    l.Add((PrebootTypeDomain)Enum.Parse(typeof(PrebootTypeDomain), (string)r["PrebootTypeDomain"]));
                }
                return l;
            }
        }

        /// <summary>
        /// Parses column "Protocol" of PhyProtocolDomainTable into PhyProtocolDomain.
        /// </summary>
        public ConcurrentList<PhyProtocolDomain> ProtocolValues {
            get {
                ConcurrentList<PhyProtocolDomain> l = new ConcurrentList<PhyProtocolDomain>();

                foreach(DataRow r in PhyProtocolDomainTable.Rows) {
                    l.Add((PhyProtocolDomain)Enum.Parse(typeof(PhyProtocolDomain), (string)r["Protocol"]));
                }
                return l;
            }
        }

         
        /// <summary>
        /// Table behind RaidLevelValues.
        /// </summary>
        public PsiDomainTable RaidLevelDomainTable {
            get {
                return (this.DataSet.Tables["RaidLevelDomain"] as PsiDomainTable);
            }
        }

         
        /// <summary>
        /// Parses column "RaidLevel" into RaidLevelDomain. Enum.Parse also accepts a numeric
        /// string, so row text "5" yields underlying value 5 whether or not a member is defined
        /// with it.
        /// </summary>
        public ConcurrentList<RaidLevelDomain> RaidLevelValues {
            get {
                ConcurrentList<RaidLevelDomain> l = new ConcurrentList<RaidLevelDomain>();

                foreach(DataRow r in RaidLevelDomainTable.Rows) {
                    l.Add((RaidLevelDomain)Enum.Parse(typeof(RaidLevelDomain), (string)r["RaidLevel"]));
                }
                return l;
            }
        }

         
        /// <summary>
        /// Table behind RaidSizeAlgorithmTypeValues.
        /// </summary>
        public PsiDomainTable RaidSizeAlgorithmDomainTable {
            get {
                return (this.DataSet.Tables["RaidSizeAlgorithmDomain"] as PsiDomainTable);
            }
        }

         
        /// <summary>
        /// Parses column "RaidSizeAlgorithmType", which has a "Type" suffix absent from the table
        /// name.
        /// </summary>
        public ConcurrentList<RaidSizeAlgorithmDomain> RaidSizeAlgorithmTypeValues {
            get {
                ConcurrentList<RaidSizeAlgorithmDomain> l = new ConcurrentList<RaidSizeAlgorithmDomain>();

                foreach(DataRow r in RaidSizeAlgorithmDomainTable.Rows) {
                    l.Add((RaidSizeAlgorithmDomain)Enum.Parse(typeof(RaidSizeAlgorithmDomain), (string)r["RaidSizeAlgorithmType"]));
                }
                return l;
            }
        }

         
        /// <summary>
        /// Table behind RaidWriteHoleDomainValues.
        /// </summary>
        public PsiDomainTable RaidWriteHoleDomainTable {
            get {
                return (this.DataSet.Tables["RaidWriteHoleDomain"] as PsiDomainTable);
            }
        }

         
        /// <summary>
        /// The column is named "RaidWriteHoleDomain", the same as the enum type.
        /// </summary>
        public ConcurrentList<RaidWriteHoleDomain> RaidWriteHoleDomainValues {
            get {
                ConcurrentList<RaidWriteHoleDomain> l = new ConcurrentList<RaidWriteHoleDomain>();

                foreach(DataRow r in RaidWriteHoleDomainTable.Rows) {
                    l.Add((RaidWriteHoleDomain)Enum.Parse(typeof(RaidWriteHoleDomain), (string)r["RaidWriteHoleDomain"]));
                }
                return l;
            }
        }

        /// <summary>
        /// Parses column "Speed" of PhySpeedDomainTable into PhySpeedDomain.
        /// </summary>
        public ConcurrentList<PhySpeedDomain> SpeedValues {
            get {
                ConcurrentList<PhySpeedDomain> l = new ConcurrentList<PhySpeedDomain>();

                foreach(DataRow r in PhySpeedDomainTable.Rows) {
                    l.Add((PhySpeedDomain)Enum.Parse(typeof(PhySpeedDomain), (string)r["Speed"]));
                }
                return l;
            }
        }

         
        /// <summary>
        /// Used by FilterTypeValues above, not by a property named after this table.
        /// </summary>
        public PsiDomainTable StorageFilterDomainTable {
            get {
                return (this.DataSet.Tables["StorageFilterDomain"] as PsiDomainTable);
            }
        }

         
        /// <summary>
        /// Table behind StorageStatusValues.
        /// </summary>
        public PsiDomainTable StorageStatusDomainTable {
            get {
                return (this.DataSet.Tables["StorageStatusDomain"] as PsiDomainTable);
            }
        }

         
        /// <summary>
        /// Parses column "StorageStatus" into StorageStatusDomain.
        /// </summary>
        public ConcurrentList<StorageStatusDomain> StorageStatusValues {
            get {
                ConcurrentList<StorageStatusDomain> l = new ConcurrentList<StorageStatusDomain>();

                foreach(DataRow r in StorageStatusDomainTable.Rows) {
                    l.Add((StorageStatusDomain)Enum.Parse(typeof(StorageStatusDomain), (string)r["StorageStatus"]));
                }
                return l;
            }
        }

         
        /// <summary>
        /// Table behind StripSizeValues.
        /// </summary>
        public PsiDomainTable StripSizeDomainTable {
            get {
                return (this.DataSet.Tables["StripSizeDomain"] as PsiDomainTable);
            }
        }

         
        /// <summary>
        /// Parses column "StripSize" into StripSizeDomain.
        /// </summary>
        public ConcurrentList<StripSizeDomain> StripSizeValues {
            get {
                ConcurrentList<StripSizeDomain> l = new ConcurrentList<StripSizeDomain>();

                foreach(DataRow r in StripSizeDomainTable.Rows) {
                    l.Add((StripSizeDomain)Enum.Parse(typeof(StripSizeDomain), (string)r["StripSize"]));
                }
                return l;
            }
        }

         
        /// <summary>
        /// Table behind SystemFeatureValues.
        /// </summary>
        public PsiDomainTable SystemFeaturesDomainTable {
            get {
                return (this.DataSet.Tables["SystemFeaturesDomain"] as PsiDomainTable);
            }
        }

         
        /// <summary>
        /// Parses the singular column "SystemFeature" into SystemFeaturesDomain. These values are
        /// the kind of input PrestoChango maps to controller features.
        /// </summary>
        public ConcurrentList<SystemFeaturesDomain> SystemFeatureValues {
            get {
                ConcurrentList<SystemFeaturesDomain> l = new ConcurrentList<SystemFeaturesDomain>();

                foreach(DataRow r in SystemFeaturesDomainTable.Rows) {
                    l.Add((SystemFeaturesDomain)Enum.Parse(typeof(SystemFeaturesDomain), (string)r["SystemFeature"]));
                }
                return l;
            }
        }

         
        /// <summary>
        /// Table behind TrialStateDomainValues.
        /// </summary>
        public PsiDomainTable TrialStateDomainTable {
            get {
                return (this.DataSet.Tables["TrialStateDomain"] as PsiDomainTable);
            }
        }

         
        /// <summary>
        /// The column is named "TrialStateDomain", matching the enum type name.
        /// </summary>
        public ConcurrentList<TrialStateDomain> TrialStateDomainValues {
            get {
                ConcurrentList<TrialStateDomain> l = new ConcurrentList<TrialStateDomain>();

                foreach(DataRow r in TrialStateDomainTable.Rows) {
                    l.Add((TrialStateDomain)Enum.Parse(typeof(TrialStateDomain), (string)r["TrialStateDomain"]));
                }
                return l;
            }
        }

         
        /// <summary>
        /// Table behind UpdateReasonValues.
        /// </summary>
        public PsiDomainTable UpdateReasonDomainTable {
            get {
                return (this.DataSet.Tables["UpdateReasonDomain"] as PsiDomainTable);
            }
        }

         
        /// <summary>
        /// Parses column "UpdateReason" into UpdateReasonDomain.
        /// </summary>
        public ConcurrentList<UpdateReasonDomain> UpdateReasonValues {
            get {
                ConcurrentList<UpdateReasonDomain> l = new ConcurrentList<UpdateReasonDomain>();

                foreach(DataRow r in UpdateReasonDomainTable.Rows) {
                    l.Add((UpdateReasonDomain)Enum.Parse(typeof(UpdateReasonDomain), (string)r["UpdateReason"]));
                }
                return l;
            }
        }

         
        /// <summary>
        /// Feeds VolumeCacheStateValues; the table says "Policy" while the property and column say
        /// "State".
        /// </summary>
        public PsiDomainTable VolumeCachePolicyDomainTable {
            get {
                return (this.DataSet.Tables["VolumeCachePolicyDomain"] as PsiDomainTable);
            }
        }

         
        /// <summary>
        /// Reads column "VolumeCacheState" but parses into VolumeCachePolicyDomain, so each row's
        /// text must name a policy enum member.
        /// </summary>
        public ConcurrentList<VolumeCachePolicyDomain> VolumeCacheStateValues {
            get {
                ConcurrentList<VolumeCachePolicyDomain> l = new ConcurrentList<VolumeCachePolicyDomain>();

                foreach(DataRow r in VolumeCachePolicyDomainTable.Rows) {
                    l.Add((VolumeCachePolicyDomain)Enum.Parse(typeof(VolumeCachePolicyDomain), (string)r["VolumeCacheState"]));
                }
                return l;
            }
        }

         
        /// <summary>
        /// Table behind VolumeStateValues.
        /// </summary>
        public PsiDomainTable VolumeStateDomainTable {
            get {
                return (this.DataSet.Tables["VolumeStateDomain"] as PsiDomainTable);
            }
        }

         
        /// <summary>
        /// Parses column "VolumeState" into VolumeStateDomain.
        /// </summary>
        public ConcurrentList<VolumeStateDomain> VolumeStateValues {
            get {
                ConcurrentList<VolumeStateDomain> l = new ConcurrentList<VolumeStateDomain>();

                foreach(DataRow r in VolumeStateDomainTable.Rows) {
                    l.Add((VolumeStateDomain)Enum.Parse(typeof(VolumeStateDomain), (string)r["VolumeState"]));
                }
                return l;
            }
        }
        #endregion
        #region Custom Code
        /// <summary>
        /// Maps by member name, not by numeric value. If SystemFeaturesDomain and
        /// ControllerFeaturesDomain both have a member with the same name, that controller member
        /// is returned even when the two underlying numbers differ. A name found only in
        /// SystemFeaturesDomain gives null. It does not read the DataSet, which is why it can be
        /// static.
        /// </summary>
        public static ControllerFeaturesDomain? PrestoChango(SystemFeaturesDomain feature) {
            ControllerFeaturesDomain? answer = null;

            // Enum.GetName returns null for a value that matches no named member, such as a cast
            // out-of-range number. Enum.IsDefined then throws ArgumentNullException rather than
            // this method returning null, so callers should pass named members.
            string featureName = Enum.GetName(feature.GetType(), feature);
            // IsDefined with a string needs an exact, case-sensitive member name. Once it passes,
            // the Parse below finds that same name and cannot throw.
            if(Enum.IsDefined(typeof(ControllerFeaturesDomain), featureName)) {
                answer = (ControllerFeaturesDomain)Enum.Parse(typeof(ControllerFeaturesDomain), featureName);
            }
            // Null is the only signal that no controller counterpart exists, so callers must check
            // HasValue before using the result.
            return answer;
        }
        #endregion
    }
    #endregion
}
