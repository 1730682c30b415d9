/*
 * Copies one controller's snapshot from the back end into rows of the shared _staticSystemDataSet,
 * and turns a driver error list into a single recorded failure. ProcessControllerData fills
 * reusable ControllerData, ControllerFeatureData, RAID attribute, strip size, write-hole,
 * migration and VersionData objects and writes each one with CreateOrUpdate. After a write, the
 * returned row is taken out of the caller's rowsToDelete, so the rows left in that list are those
 * this snapshot did not touch. When the snapshot is inconsistent, or the driver reports errors,
 * the code calls CancelUpdate first and then RecordExceptionInDataSet with the same updateId.
 * ProcessControllerData then returns false, and ProcessDriverErrors returns without writing any
 * rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using PsiData;

namespace PSI
{
    /// <summary>
    /// Transfers system data from the PSI layer to the management layer.
    /// </summary>
    public partial class PsiSystemDataModel : ILockForChanges, IDisposable
    {
        /// <summary>
        /// Translates the controller information received from the back end
        /// into management classes.
        /// </summary>
        /// <param name="updateId">The sequence number for the snapshot being taken from the back-end.</param>
        /// <param name="systemState">The system state passed from the back end.</param>
        /// <param name="controllerInfo">The info about the controller being processed.</param>
        /// <param name="rowsToDelete">List of rows that were not available in the back-end and can be deleted.</param>
        /// <returns>True on success, otherwise false (error is logged in PSI Data set).</returns>
        private static bool ProcessControllerData(int updateId, Dictionary<int, object> systemState, PsiData.managed_ControllerInfo controllerInfo, List<DataRow> rowsToDelete)
        {
            // Holds the row returned by the latest CreateOrUpdate call, so that each write can be
            // looked up and removed from rowsToDelete.
            DataRow row = null;
            // A single ControllerData object is filled once and written again after the RAID
            // limits are known, so every field set here is carried into each of its writes.
            ControllerData controllerData = new ControllerData();
            // A single ControllerFeatureData object is reused for every feature row: Controller
            // and UpdateNumber are set once below, and only Feature and IsSupported change between
            // writes.
            ControllerFeatureData controllerFeatureData = new ControllerFeatureData();

            // Name and handle are set before the Find call further down, which looks the
            // controller up in _staticSystemDataSet using this object.
            controllerData.Controller = controllerInfo.controllerName;
            controllerData.ControllerID = controllerInfo.controllerHandle;

            controllerFeatureData.Controller = controllerInfo.controllerName;
            controllerFeatureData.UpdateNumber = updateId;

            // ConvertTo maps the back-end enum onto the domain enum. ControllerType is set early
            // because it is later copied into the RAID attribute, strip size, write-hole and
            // migration rows.
            controllerData.ControllerType = ConvertTo<ControllerDomain>(controllerInfo.controllerType);

            // The SCSI address is copied only when both the address and its scsiAddress part are
            // present. Otherwise all four fields are set to null, so the row written below carries
            // no address.
            if (controllerInfo.controllerAddress != null && controllerInfo.controllerAddress.scsiAddress != null)
            {
                controllerData.ScsiHost = controllerInfo.controllerAddress.scsiAddress.host;
                controllerData.ScsiBus = controllerInfo.controllerAddress.scsiAddress.bus;
                controllerData.ScsiTarget = controllerInfo.controllerAddress.scsiAddress.target;
                controllerData.ScsiLun = controllerInfo.controllerAddress.scsiAddress.lun;
            }
            else
            {
                controllerData.ScsiHost = null;
                controllerData.ScsiBus = null;
                controllerData.ScsiTarget = null;
                controllerData.ScsiLun = null;
            }

            // Port and disk counts are copied as they are, with no range checks.
            controllerData.TotalNumberPorts = controllerInfo.totalNumberOfPorts;
            controllerData.TotalSupportedDisks = controllerInfo.totalSupportedDisks;

            // These hardware identifiers come straight from hardwareVer. hardwareRevisionId is
            // also reused as the minor version of the Controller version row at the end.
            controllerData.DeviceId = controllerInfo.hardwareVer.deviceId;
            controllerData.HardwareRevision = controllerInfo.hardwareVer.hardwareRevisionId;
            controllerData.SubClassCode = controllerInfo.hardwareVer.subClassCode;
            controllerData.SubsystemId = controllerInfo.hardwareVer.subSystemId;
            controllerData.SubVendorId = controllerInfo.hardwareVer.subVendorId;
            controllerData.VendorId = controllerInfo.hardwareVer.vendorId;

            // A feature that is not supported stores null rather than false, so "unsupported" can
            // be told apart from "supported but off". For example, support=true and enabled=false
            // gives false, while support=false gives null whatever the enabled flag says.
            controllerData.IsReadPatrolEnabled = controllerInfo.readPatrolSupport ? (bool?)controllerInfo.readPatrolEnabled : null;
            controllerData.IsRohiEnabled = controllerInfo.rohiSupport ? (bool?)controllerInfo.rohiEnabled : null;
            // Set to false here whatever the snapshot says. The xorSupported flag is recorded
            // separately, as the XorSupport feature row further down.
            controllerData.IsXorSupportEnabled = false;

            controllerData.HardwareSkuMode = ConvertTo<HardwareSkuVrocModeDomain>(controllerInfo.HardwareSkuMode);
            controllerData.PrebootType = ConvertTo<PrebootTypeDomain>(controllerInfo.prebootType);
            // Every row this method writes is stamped with updateId, which ties it to this
            // snapshot.
            controllerData.UpdateNumber = updateId;
            controllerData.TrialState = ConvertTo<TrialStateDomain>(controllerInfo.trialState);
            controllerData.remainingDays = controllerInfo.remainingDays;


            // The controller row is written here, before the RAID limits are known, only when it
            // does not exist yet. Each branch below writes it again, with the limits filled in or
            // cleared, and takes it out of rowsToDelete.
            if (controllerData.Find(_staticSystemDataSet) == null)
            {
                controllerData.CreateOrUpdate(_staticSystemDataSet);
            }

            // No RAID info handle means no RAID limits: they are cleared on the controller row and
            // only the RaidSupport feature row is written. The granular RAID features, RAID
            // levels, strip sizes, write-hole modes and migrations are skipped entirely.
            if (controllerInfo.raidInfoHandle == PsiData.InvalidHandle.Value)
            {
                // In this branch the per-array and per-HBA limits are written as null, so limits
                // from an earlier snapshot do not survive on the controller row.
                controllerData.MaxDisksPerArray = null;
                controllerData.MaxVolumesPerArray = null;
                controllerData.MaxVolumesPerHBA = null;
                row = controllerData.CreateOrUpdate(_staticSystemDataSet);
                // When CreateOrUpdate hands back a row that is still in rowsToDelete, removing it
                // marks that row as present in this snapshot. The same step follows every write
                // below.
                if (rowsToDelete.Contains(row))
                {
                    rowsToDelete.Remove(row);
                }

                // RaidSupport is written in both branches from controllerInfo.supportsRaid. A
                // controller without a RAID info handle can therefore still report RAID support as
                // true.
                controllerFeatureData.Feature = ControllerFeaturesDomain.RaidSupport;
                controllerFeatureData.IsSupported = controllerInfo.supportsRaid;
                row = controllerFeatureData.CreateOrUpdate(_staticSystemDataSet);
                if (rowsToDelete.Contains(row))
                {
                    rowsToDelete.Remove(row);
                }
            }
            else
            {
                // Should be one and one only entry in systemState per raid info handle
                PsiData.managed_RaidInfo raidInfo = GetAs<PsiData.managed_RaidInfo>(controllerInfo.raidInfoHandle, systemState);

                // A handle that has no matching RaidInfo means the snapshot does not hold
                // together. The message is built, the update is cancelled and the error is
                // recorded with code 0, no busy flag and reason Unknown. The method then returns
                // before any feature or version row is written.
                if (raidInfo == null)
                {
                    StringBuilder sb = new StringBuilder();

                    // AppendFormat with no placeholders simply appends the text. The lines are
                    // separated with AppendLine so the message reads as three lines.
                    sb.AppendFormat("Invalid system state received from ISI.");
                    sb.AppendLine();

                    sb.AppendFormat("Cannot find RaidInfo for Controller {0}", controllerInfo.controllerName);
                    sb.AppendLine();

                    sb.AppendFormat("RAIDInfo handle =  {0}", controllerInfo.raidInfoHandle);

                    // The update is cancelled before the exception is recorded, and every failure
                    // path in this file keeps that order.
                    CancelUpdate(updateId);
                    RecordExceptionInDataSet(
                                            0,
                                            updateId,
                                            "Invalid System State",
                                            sb.ToString(),
                                            false,
                                            UpdateReasonDomain.Unknown,
                                           new Exception(sb.ToString()));

                    return false;
                }

                // MaxTotalRaidDisks is set only in this branch, together with the three limits
                // that the other branch clears.
                controllerData.MaxDisksPerArray = raidInfo.maxDisksPerArray;
                controllerData.MaxTotalRaidDisks = raidInfo.maxRaidDisksSupported;
                controllerData.MaxVolumesPerArray = raidInfo.maxVolumesPerArray;
                controllerData.MaxVolumesPerHBA = raidInfo.maxVolumesPerHba;
                // Second write of the controller row, now carrying the RAID limits. It updates the
                // row that may have been created before the branch.
                row = controllerData.CreateOrUpdate(_staticSystemDataSet);
                if (rowsToDelete.Contains(row))
                {
                    rowsToDelete.Remove(row);
                }

                controllerFeatureData.Feature = ControllerFeaturesDomain.RaidSupport;
                controllerFeatureData.IsSupported = controllerInfo.supportsRaid;
                row = controllerFeatureData.CreateOrUpdate(_staticSystemDataSet);
                if (rowsToDelete.Contains(row))
                {
                    rowsToDelete.Remove(row);
                }

                // granular support
                controllerFeatureData.Feature = ControllerFeaturesDomain.GlobalSpare;
                // These granular features are read from raidInfo, not from controllerInfo, so they
                // exist only when a RAID info handle is present.
                controllerFeatureData.IsSupported = raidInfo.supportsGlobalSpare;
                row = controllerFeatureData.CreateOrUpdate(_staticSystemDataSet);
                if (rowsToDelete.Contains(row))
                {
                    rowsToDelete.Remove(row);
                }

                controllerFeatureData.Feature = ControllerFeaturesDomain.DedicatedSpare;
                controllerFeatureData.IsSupported = raidInfo.supportsDedicatedSpare;
                row = controllerFeatureData.CreateOrUpdate(_staticSystemDataSet);
                if (rowsToDelete.Contains(row))
                {
                    rowsToDelete.Remove(row);
                }

                controllerFeatureData.Feature = ControllerFeaturesDomain.VolumeCreateFromExisting;
                controllerFeatureData.IsSupported = raidInfo.supportsCreateFromExisting;
                row = controllerFeatureData.CreateOrUpdate(_staticSystemDataSet);
                if (rowsToDelete.Contains(row))
                {
                    rowsToDelete.Remove(row);
                }

                controllerFeatureData.Feature = ControllerFeaturesDomain.EmptyArraySupport;
                controllerFeatureData.IsSupported = raidInfo.supportsEmptyArrays;
                row = controllerFeatureData.CreateOrUpdate(_staticSystemDataSet);
                if (rowsToDelete.Contains(row))
                {
                    rowsToDelete.Remove(row);
                }

                // This object is never written itself. It only holds ControllerType and
                // ControllerID, which are copied into the per-level attribute rows and the strip
                // size, write-hole and migration rows.
                var controllerAttributeData = new ControllerRaidAttributeData();
                controllerAttributeData.ControllerType = controllerData.ControllerType;
                controllerAttributeData.ControllerID = controllerData.ControllerID;
                controllerAttributeData.UpdateNumber = updateId;

                // IRRT support is derived from whether MANAGED_IRRT appears among the RAID levels,
                // not from a flag. For example, levels {RAID0, IRRT} give true, levels {RAID0}
                // give false, and an empty level dictionary gives false.
                bool supportsIrrt = false;

                // raidLevelInfo is a dictionary keyed by RAID level, as the ContainsKey call and
                // the indexer further down show. Only its values are walked here.
                foreach (var levelInfo in raidInfo.raidLevelInfo.Values)
                {
                    if (levelInfo.raidLevel == managed_RaidLevel.MANAGED_IRRT)
                    {
                        supportsIrrt = true;
                    }

                    var raidLevelData = new ControllerRaidAttributeData();
                    // FindOrCreateRaidType gives the RAID type string for a level. The second loop
                    // calls it again for the same level and updateId, so the two passes use the
                    // same type value.
                    raidLevelData.RaidType = FindOrCreateRaidType(levelInfo, updateId);
                    raidLevelData.ControllerID = controllerAttributeData.ControllerID;
                    raidLevelData.ControllerType = controllerAttributeData.ControllerType;
                    // Two default strip sizes are stored per level: the general one and the one
                    // for Intel SSDs. Both are converted to StripSizeDomain.
                    raidLevelData.DefaultStripSize = ConvertTo<PSI.StripSizeDomain>(levelInfo.defaultStripSize);
                    raidLevelData.DefaultIntelSsdStripSize = ConvertTo<PSI.StripSizeDomain>(levelInfo.intelSsdDefStripSize);
                    raidLevelData.UpdateNumber = updateId;

                    // One attribute row is written per RAID level for this controller, keyed by
                    // type, controller and RAID type as set above.
                    row = raidLevelData.CreateOrUpdate(_staticSystemDataSet);
                    if (rowsToDelete.Contains(row))
                    {
                        rowsToDelete.Remove(row);
                    }
                }

                // The IRRT feature row is written only after the first loop, because supportsIrrt
                // is known only once every level has been seen.
                controllerFeatureData.Feature = ControllerFeaturesDomain.IRRT;
                controllerFeatureData.IsSupported = supportsIrrt;
                row = controllerFeatureData.CreateOrUpdate(_staticSystemDataSet);
                if (rowsToDelete.Contains(row))
                {
                    rowsToDelete.Remove(row);
                }

                // A second pass over the same levels writes the list-valued data. These rows carry
                // ControllerType and RaidType but no ControllerID.
                foreach (var levelInfo in raidInfo.raidLevelInfo.Values)
                {
                    string raidType = FindOrCreateRaidType(levelInfo, updateId);

                    foreach (managed_StripSize stripSize in levelInfo.stripSizesSupported)
                    {
                        // One SupportedStripSizeData row is written per strip size the level
                        // lists. An empty list writes none for that level.
                        row = new SupportedStripSizeData() { RaidType = raidType, ControllerType = controllerAttributeData.ControllerType, StripSize = ConvertTo<PSI.StripSizeDomain>(stripSize), UpdateNumber = updateId }.CreateOrUpdate(_staticSystemDataSet);
                        if (rowsToDelete.Contains(row))
                        {
                            rowsToDelete.Remove(row);
                        }
                    }

                    foreach (managed_RaidWriteHole writeHoleMode in levelInfo.rwhSupported)
                    {
                        // One RaidWriteHoleModeData row is written per write-hole mode the level
                        // supports, converted to RaidWriteHoleDomain.
                        row = new RaidWriteHoleModeData() { RaidType = raidType, ControllerType = controllerAttributeData.ControllerType, RaidWriteHoleMode = ConvertTo<PSI.RaidWriteHoleDomain>(writeHoleMode), UpdateNumber = updateId }.CreateOrUpdate(_staticSystemDataSet);
                        if (rowsToDelete.Contains(row))
                        {
                            rowsToDelete.Remove(row);
                        }
                    }

                    // Each listed migration is checked before it is written. If any check fails,
                    // the whole method returns false, after rows for earlier levels and features
                    // have already been passed to CreateOrUpdate.
                    foreach (var supportedMigration in levelInfo.supportedMigrations)
                    {
                        // Verify that raid levels are different
                        if (levelInfo.raidLevel == supportedMigration.raidLevel)
                        {
                            // From and To raid levels are the same, something must be wrong in ISI

                            StringBuilder sb = new StringBuilder();

                            sb.AppendFormat("Invalid system state received from ISI.");
                            sb.AppendLine();

                            // Reports the level that lists a migration to itself, formatted
                            // through the enum's ToString.
                            sb.AppendFormat("Cannot migrate to and from the same RAID level ({0})", levelInfo.raidLevel);
                            sb.AppendLine();

                            sb.AppendFormat(
                                    "Controller Name {0} ({1})",
                                    controllerInfo.controllerName,
                                    controllerAttributeData.ControllerType);

                            // The update is cancelled and the error recorded exactly as in the
                            // missing-RaidInfo path, with the same title, code 0 and reason
                            // Unknown.
                            CancelUpdate(updateId);
                            RecordExceptionInDataSet(
                                                    0,
                                                    updateId,
                                                    "Invalid System State",
                                                    sb.ToString(),
                                                    false,
                                                    UpdateReasonDomain.Unknown,
                                                   new Exception(sb.ToString()));

                            return false;
                        }

                        // Verify that to RAID level exists in list of supported raid level infos
                        if (!raidInfo.raidLevelInfo.ContainsKey(supportedMigration.raidLevel))
                        {
                            // to RAID level not found. Log and abort:

                            StringBuilder sb = new StringBuilder();

                            sb.AppendFormat("Invalid system state received from ISI.");
                            sb.AppendLine();

                            // The target level is named twice in the message, as both the
                            // destination and the level missing from the controller's list.
                            sb.AppendFormat("Cannot migrate from {0} to {1} because {1} is not a supported raid level for Controller = \"{2}\"", levelInfo.raidLevel, supportedMigration.raidLevel, controllerInfo.controllerName);
                            sb.AppendLine();

                            sb.AppendFormat("Controller Type =  {0}", controllerAttributeData.ControllerType);
                            sb.AppendLine();

                            sb.AppendFormat("Raid Levels for Controller:");

                            // Lists every level the controller does report, with its minimum and
                            // maximum disk counts, so the log shows what the migration could have
                            // pointed to.
                            foreach (var listedLevel in raidInfo.raidLevelInfo.Values)
                            {
                                sb.AppendLine();
                                sb.AppendFormat("Level {0}, MinDisks {1}, MaxDisk{2}", listedLevel.raidLevel, listedLevel.minDisks, listedLevel.maxDisks);
                            }

                            // The update is cancelled before the error is recorded, as in the
                            // other failure paths.
                            CancelUpdate(updateId);
                            RecordExceptionInDataSet(
                                                    0,
                                                    updateId,
                                                    "Invalid System State",
                                                    sb.ToString(),
                                                    false,
                                                    UpdateReasonDomain.Unknown,
                                                   new Exception(sb.ToString()));

                            return false;
                        }

                        // The indexer is reached only after the ContainsKey check above has
                        // passed, so the target level's info is always present. For example, a
                        // level A that lists a migration to B with diskAddRequired=true writes
                        // From = type of A, To = type of B and IsDiskAddRequired = true.
                        row = new SupportedMigrationData()
                                  {
                                      ControllerType = controllerAttributeData.ControllerType,
                                      FromRaidType = raidType,
                                      ToRaidType = FindOrCreateRaidType(raidInfo.raidLevelInfo[supportedMigration.raidLevel], updateId),
                                      IsDiskAddRequired = supportedMigration.diskAddRequired,
                                      UpdateNumber = updateId
                                  }.CreateOrUpdate(_staticSystemDataSet);
                        if (rowsToDelete.Contains(row))
                        {
                            rowsToDelete.Remove(row);
                        }
                    }
                }
            }

            // From here on the feature rows are written for every controller, whichever branch
            // ran. Each one takes its flag directly from controllerInfo.
            controllerFeatureData.Feature = ControllerFeaturesDomain.TwoTbVolumeSupport;
            controllerFeatureData.IsSupported = controllerInfo.twoTbVolumePrebootSupport;
            row = controllerFeatureData.CreateOrUpdate(_staticSystemDataSet);
            if (rowsToDelete.Contains(row))
            {
                rowsToDelete.Remove(row);
            }

            controllerFeatureData.Feature = ControllerFeaturesDomain.TwoTbDiskSupport;
            controllerFeatureData.IsSupported = controllerInfo.twoTbDiskPrebootSupport;
            row = controllerFeatureData.CreateOrUpdate(_staticSystemDataSet);
            if (rowsToDelete.Contains(row))
            {
                rowsToDelete.Remove(row);
            }

            // LimitEsataPortSpanning records the back-end flag that disables eSATA spanning, so
            // true here means spanning is limited.
            controllerFeatureData.Feature = ControllerFeaturesDomain.LimitEsataPortSpanning;
            controllerFeatureData.IsSupported = controllerInfo.disableESataSpanning;
            row = controllerFeatureData.CreateOrUpdate(_staticSystemDataSet);
            if (rowsToDelete.Contains(row))
            {
                rowsToDelete.Remove(row);
            }

            // The XorSupport feature carries the real flag, while the controller row's
            // IsXorSupportEnabled was fixed to false above.
            controllerFeatureData.Feature = ControllerFeaturesDomain.XorSupport;
            controllerFeatureData.IsSupported = controllerInfo.xorSupported;
            row = controllerFeatureData.CreateOrUpdate(_staticSystemDataSet);
            if (rowsToDelete.Contains(row))
            {
                rowsToDelete.Remove(row);
            }

            controllerFeatureData.Feature = ControllerFeaturesDomain.NvsramSupport;
            controllerFeatureData.IsSupported = controllerInfo.nvsramSupported;
            row = controllerFeatureData.CreateOrUpdate(_staticSystemDataSet);
            if (rowsToDelete.Contains(row))
            {
                rowsToDelete.Remove(row);
            }

            controllerFeatureData.Feature = ControllerFeaturesDomain.SocketLocate;
            controllerFeatureData.IsSupported = controllerInfo.phyLocateSupport;
            row = controllerFeatureData.CreateOrUpdate(_staticSystemDataSet);
            if (rowsToDelete.Contains(row))
            {
                rowsToDelete.Remove(row);
            }

            controllerFeatureData.Feature = ControllerFeaturesDomain.RemoveDisk;
            controllerFeatureData.IsSupported = controllerInfo.phyRemoveDiskSupport;
            row = controllerFeatureData.CreateOrUpdate(_staticSystemDataSet);
            if (rowsToDelete.Contains(row))
            {
                rowsToDelete.Remove(row);
            }

            controllerFeatureData.Feature = ControllerFeaturesDomain.DiskUnlock;
            controllerFeatureData.IsSupported = controllerInfo.diskUnlockSupport;
            row = controllerFeatureData.CreateOrUpdate(_staticSystemDataSet);
            if (rowsToDelete.Contains(row))
            {
                rowsToDelete.Remove(row);
            }

            controllerFeatureData.Feature = ControllerFeaturesDomain.AssignStoragePool;
            controllerFeatureData.IsSupported = controllerInfo.assignStoragePoolSupport;
            row = controllerFeatureData.CreateOrUpdate(_staticSystemDataSet);
            if (rowsToDelete.Contains(row))
            {
                rowsToDelete.Remove(row);
            }

            controllerFeatureData.Feature = ControllerFeaturesDomain.DiskMarkSpare;
            controllerFeatureData.IsSupported = controllerInfo.markAsNormalSupport;
            row = controllerFeatureData.CreateOrUpdate(_staticSystemDataSet);
            if (rowsToDelete.Contains(row))
            {
                rowsToDelete.Remove(row);
            }

            controllerFeatureData.Feature = ControllerFeaturesDomain.VolumeDelete;
            controllerFeatureData.IsSupported = controllerInfo.volumeDeleteSupport;
            row = controllerFeatureData.CreateOrUpdate(_staticSystemDataSet);
            if (rowsToDelete.Contains(row))
            {
                rowsToDelete.Remove(row);
            }

            controllerFeatureData.Feature = ControllerFeaturesDomain.ArrayCreate;
            controllerFeatureData.IsSupported = controllerInfo.arrayCreateSupport;
            row = controllerFeatureData.CreateOrUpdate(_staticSystemDataSet);
            if (rowsToDelete.Contains(row))
            {
                rowsToDelete.Remove(row);
            }

            controllerFeatureData.Feature = ControllerFeaturesDomain.RaidLevelModify;
            controllerFeatureData.IsSupported = controllerInfo.raidLevelModifySupport;
            row = controllerFeatureData.CreateOrUpdate(_staticSystemDataSet);
            if (rowsToDelete.Contains(row))
            {
                rowsToDelete.Remove(row);
            }

            controllerFeatureData.Feature = ControllerFeaturesDomain.VolumeRename;
            controllerFeatureData.IsSupported = controllerInfo.volumeRenameSupport;
            row = controllerFeatureData.CreateOrUpdate(_staticSystemDataSet);
            if (rowsToDelete.Contains(row))
            {
                rowsToDelete.Remove(row);
            }

            controllerFeatureData.Feature = ControllerFeaturesDomain.ArrayAddDisk;
            controllerFeatureData.IsSupported = controllerInfo.addDisksToArraySupport;
            row = controllerFeatureData.CreateOrUpdate(_staticSystemDataSet);
            if (rowsToDelete.Contains(row))
            {
                rowsToDelete.Remove(row);
            }

            controllerFeatureData.Feature = ControllerFeaturesDomain.CacheTuning;
            controllerFeatureData.IsSupported = controllerInfo.volumeSetCachePolicySupport;
            row = controllerFeatureData.CreateOrUpdate(_staticSystemDataSet);
            if (rowsToDelete.Contains(row))
            {
                rowsToDelete.Remove(row);
            }

            controllerFeatureData.Feature = ControllerFeaturesDomain.VolumeCancelVerify;
            controllerFeatureData.IsSupported = controllerInfo.volumeCancelVerifySupport;
            row = controllerFeatureData.CreateOrUpdate(_staticSystemDataSet);
            if (rowsToDelete.Contains(row))
            {
                rowsToDelete.Remove(row);
            }

            controllerFeatureData.Feature = ControllerFeaturesDomain.DiskMarkSpare;
            controllerFeatureData.IsSupported = controllerInfo.markAsSpareSupport;
            row = controllerFeatureData.CreateOrUpdate(_staticSystemDataSet);
            if (rowsToDelete.Contains(row))
            {
                rowsToDelete.Remove(row);
            }

            // ReadPatrol mirrors readPatrolSupport, the same flag that decided earlier whether
            // IsReadPatrolEnabled is null.
            controllerFeatureData.Feature = ControllerFeaturesDomain.ReadPatrol;
            controllerFeatureData.IsSupported = controllerInfo.readPatrolSupport;
            row = controllerFeatureData.CreateOrUpdate(_staticSystemDataSet);
            if (rowsToDelete.Contains(row))
            {
                rowsToDelete.Remove(row);
            }

            // RohiSupport mirrors rohiSupport, the flag that decided earlier whether IsRohiEnabled
            // is null.
            controllerFeatureData.Feature = ControllerFeaturesDomain.RohiSupport;
            controllerFeatureData.IsSupported = controllerInfo.rohiSupport;
            row = controllerFeatureData.CreateOrUpdate(_staticSystemDataSet);
            if (rowsToDelete.Contains(row))
            {
                rowsToDelete.Remove(row);
            }
            row = controllerFeatureData.CreateOrUpdate(_staticSystemDataSet);
            if (rowsToDelete.Contains(row))
            {
                rowsToDelete.Remove(row);
            }

            // A single VersionData object is reused for every version row. Any field not
            // reassigned before a write keeps the value from the previous write.
            var versionData = new VersionData();
            // Every controller gets a Driver version row built from driverVersionInfo and the
            // driverVer string.
            versionData.ID = controllerInfo.controllerName;
            versionData.Component = ComponentDomain.Driver;
            versionData.MajorVersion = controllerInfo.driverVersionInfo.majorVersion;
            versionData.MinorVersion = controllerInfo.driverVersionInfo.minorVersion;
            versionData.PatchVersion = controllerInfo.driverVersionInfo.hotFixNum;
            versionData.BuildVersion = controllerInfo.driverVersionInfo.buildNum;
            versionData.VersionString = controllerInfo.driverVer;
            versionData.UpdateNumber = updateId;
            row = versionData.CreateOrUpdate(_staticSystemDataSet);
            if (rowsToDelete.Contains(row))
            {
                rowsToDelete.Remove(row);
            }

            // VMD controllers also get a VMDdriver row with the same driver numbers and string as
            // the Driver row, told apart only by Component.
            if (controllerInfo.controllerType == PsiData.managed_ControllerType.MANAGED_CONTROLLERTYPE_VMD)
            {
                versionData.ID = controllerInfo.controllerName;
                versionData.Component = ComponentDomain.VMDdriver;
                versionData.MajorVersion = controllerInfo.driverVersionInfo.majorVersion;
                versionData.MinorVersion = controllerInfo.driverVersionInfo.minorVersion;
                versionData.PatchVersion = controllerInfo.driverVersionInfo.hotFixNum;
                versionData.BuildVersion = controllerInfo.driverVersionInfo.buildNum;
                versionData.VersionString = controllerInfo.driverVer;
                versionData.UpdateNumber = updateId;
                row = versionData.CreateOrUpdate(_staticSystemDataSet);
                if (rowsToDelete.Contains(row))
                {
                    rowsToDelete.Remove(row);
                }
            }

            // NVMe controllers get an NVMeDriver row instead, again built from the same driver
            // version data.
            if (controllerInfo.controllerType == PsiData.managed_ControllerType.MANAGED_CONTROLLERTYPE_NVME)
            {
                versionData.ID = controllerInfo.controllerName;
                versionData.Component = ComponentDomain.NVMeDriver;
                versionData.MajorVersion = controllerInfo.driverVersionInfo.majorVersion;
                versionData.MinorVersion = controllerInfo.driverVersionInfo.minorVersion;
                versionData.PatchVersion = controllerInfo.driverVersionInfo.hotFixNum;
                versionData.BuildVersion = controllerInfo.driverVersionInfo.buildNum;
                versionData.VersionString = controllerInfo.driverVer;
                versionData.UpdateNumber = updateId;
                row = versionData.CreateOrUpdate(_staticSystemDataSet);
                if (rowsToDelete.Contains(row))
                {
                    rowsToDelete.Remove(row);
                }
            }

            // Every non-NVMe controller gets a PreOs row. So a VMD controller ends with Driver,
            // VMDdriver, PreOs and Controller rows, an NVMe controller with Driver, NVMeDriver and
            // Controller, and any other type with Driver, PreOs and Controller.
            if (controllerInfo.controllerType != PsiData.managed_ControllerType.MANAGED_CONTROLLERTYPE_NVME)
            {
                versionData.ID = controllerInfo.controllerName;
                versionData.Component = ComponentDomain.PreOs;
                versionData.MajorVersion = controllerInfo.preBootMgrVersionInfo.majorVersion;
                versionData.MinorVersion = controllerInfo.preBootMgrVersionInfo.minorVersion;
                versionData.PatchVersion = controllerInfo.preBootMgrVersionInfo.hotFixNum;
                versionData.BuildVersion = controllerInfo.preBootMgrVersionInfo.buildNum;
                // UpdateNumber is not set again here, and it still holds updateId from the Driver
                // row written above.
                versionData.VersionString = controllerInfo.prebootManagerVer;
                row = versionData.CreateOrUpdate(_staticSystemDataSet);
                if (rowsToDelete.Contains(row))
                {
                    rowsToDelete.Remove(row);
                }
            }

            versionData.ID = controllerInfo.controllerName;
            versionData.Component = ComponentDomain.Controller;
            // For the Controller component, only the hardware revision goes in as the minor
            // version.
            versionData.MajorVersion = null;
            versionData.MinorVersion = controllerInfo.hardwareVer.hardwareRevisionId;
            // The other version fields are cleared explicitly because the object is reused, and
            // would otherwise keep the driver or pre-boot values from the previous write.
            versionData.PatchVersion = null;
            versionData.BuildVersion = null;
            versionData.VersionString = null;
            versionData.UpdateNumber = updateId;
            row = versionData.CreateOrUpdate(_staticSystemDataSet);
            if (rowsToDelete.Contains(row))
            {
                rowsToDelete.Remove(row);
            }
            // Reached only when no consistency check failed, after the controller, feature, RAID
            // and version rows have all been written.
            return true;
        }

        /// <summary>
        /// Takes the list of PsiErrors returned from the driver, cancels the update and
        /// records the errors (summary, details and debug information) in the data set.
        /// </summary>
        /// <param name="updateId">The sequence number of the update that failed.</param>
        /// <param name="systemState">Driver output; entry 0 holds the list of PsiErrors.</param>
        /// <param name="actionIfAny">What action was being taken (if any) that produced this error.</param>
        private static void ProcessDriverErrors(int updateId, Dictionary<int, Object> systemState, UpdateReasonDomain actionIfAny)
        {
            // Filled from entry 0 of systemState, which the driver uses to pass its list of
            // PsiError objects.
            List<PsiData.PsiError> error = null;
            StringBuilder summary = new StringBuilder();
            StringBuilder details = new StringBuilder();
            StringBuilder debug = new StringBuilder();
            // Holds the first non-zero ErrorCode in the list, or 0 when there is none. It becomes
            // the code recorded for the whole failure.
            int firstErrorCode = 0;

            // Each of the three guard paths cancels the update and records an exception with code
            // 0 and no busy flag, then returns without reading any errors.
            if (systemState == null)
            {
                CancelUpdate(updateId);
                RecordExceptionInDataSet(0, updateId, "systemState is null", string.Empty, false, actionIfAny, new Exception("Driver returned null systemState in ProcessDriverErrors()"));
                return;
            }

            if (systemState.Count == 0)
            {
                CancelUpdate(updateId);
                RecordExceptionInDataSet(0, updateId, "Empty systemState", string.Empty, false, actionIfAny, new Exception("Driver returned an empty error list in ProcessDriverErrors()"));
                return;
            }

            // Only key 0 is read. The as-cast gives null when that entry is not a List of
            // PsiError, and this is handled like the empty cases above.
            error = systemState[0] as List<PsiData.PsiError>;
            if (error == null)
            {
                CancelUpdate(updateId);
                RecordExceptionInDataSet(0, updateId, "Empty error list", string.Empty, false, actionIfAny, new Exception("Driver returned empty error list in ProcessDriverErrors()"));
                return;
            }

            bool isDriverBusy = false;

            // The list is walked in order, and each error adds one numbered line to each of the
            // three texts.
            for (int i = 0; i < error.Count; i++)
            {
                PsiData.PsiError psiError = error[i];
                // firstErrorCode stays 0 until a non-zero code appears. For example, codes [0, 5,
                // 7] record 5, and codes [0, 0] record 0.
                if (firstErrorCode == 0)
                {
                    firstErrorCode = psiError.ErrorCode;
                }

                // Each line is prefixed with the error's index, so the summary, details and debug
                // texts line up. For example, the second error appears as "1: ..." in all three.
                summary.AppendLine(string.Format("{0}: {1}", i, psiError.Error));
                details.AppendLine(string.Format("{0}: {1}", i, psiError.ErrorMessage));
                debug.AppendLine(string.Format("{0}: {1}", i, psiError.DebugInformation));
                // DriverErrorCount is optional and null-checked. When set, it is incremented once
                // per error, not once per call.
                if (DriverErrorCount != null)
                {
                    DriverErrorCount.Increment();
                }

                // Raise 'Driver Busy' event if error code matches "Driver Busy" - regardless of no. of errors
                if (psiError.IsBusyError())
                {
                    // The busy event fires once for each busy error, so two busy errors raise it
                    // twice. isDriverBusy only remembers that at least one was seen.
                    InvokePsiDriverBusyEvent();
                    isDriverBusy = true;
                }
            }

            // Reached even for an empty list, which cancels the update and records code 0 with
            // empty texts. Otherwise the summary is recorded as the title, the details as the
            // message and the debug text as the exception message.
            CancelUpdate(updateId);
            RecordExceptionInDataSet(
                                    firstErrorCode,
                                    updateId,
                                    summary.ToString(),
                                    details.ToString(),
                                    isDriverBusy,
                                    actionIfAny,
                                    new Exception(debug.ToString()));
        }
    }
}
