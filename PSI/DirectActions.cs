namespace PSI
{
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using PsiData;
    using StorageCommon;

    /// <summary>
    /// DirectActions class defines a set of direct actions available with PSI.
    /// Direct Action are atomic and immediate. 
    /// </summary>
    public class DirectActions
    {
        /// <summary>
        /// Only the two listed members map. Any other value, such as an integer cast to the enum,
        /// throws a plain Exception rather than PsiError.
        /// </summary>
        internal static PsiData.managed_NGSA_DISK_MEMBER ConvertNgsaDiskMember(NgsaDiskConcatenationMemberDomain member)
        {
            switch (member)
            {
                case NgsaDiskConcatenationMemberDomain.NgsaDiskConcatenationStandalone:
                    return PsiData.managed_NGSA_DISK_MEMBER.NGSA_DISK_CONCATENATION_STANDALONE;
                case NgsaDiskConcatenationMemberDomain.NgsaDiskConcatenationMember:
                    return PsiData.managed_NGSA_DISK_MEMBER.NGSA_DISK_CONCATENATION_MEMBER;
                default:
                    throw new Exception($"Cannot convert \"{nameof(NgsaDiskConcatenationMemberDomain)}\" to type\" {nameof(managed_NGSA_DISK_MEMBER)}\".");
            }
        }
        /// <summary>
        /// Check if disk is ngsa valid, i.e the disk is of the NGSA subclass is valid(not in failed state) and has enough space to be used as slower disk
        /// during the concatenation process. 
        /// </summary>
        /// <param name="diskHandle">Device ID of the disk to be checked for NGSA validity.</param>
        /// <returns>Enum containing the validity status.</returns>
        public static NgsaDiskValidStatusDomain CheckIfDiskNgsaValid(uint diskHandle, NgsaDiskConcatenationMemberDomain member)
        {
            // The member is converted first, so an unmappable member throws before PsiDirectAction
            // is called. A PsiError from that call is not wrapped in MwError here.
            PsiData.managed_NGSA_DISK_VALID_STATUS managedNgsaValidStatus = PsiDirectAction.CheckIfDiskNgsaValid(diskHandle, ConvertNgsaDiskMember(member));
            // The managed status is mapped to the domain enum through ConvertTo.
            return PsiSystemDataModel.ConvertTo<NgsaDiskValidStatusDomain>(managedNgsaValidStatus);
        }

        /// <summary>
        /// Check if disk pair is NGSA valid, i.e the slower disk has already NGSA concatenated in NGSA style and has a fast disk from the same vendor.
        /// </summary>
        /// <param name="slowDiskHandle">Device ID of the slow/hard disk in the disk pair.</param>
        /// <param name="fastDiskHandle">Device ID of the fast/cache disk in the disk pair.</param>
        /// <returns>Enum containing the validity status.</returns>
        public static NgsaDiskPairStatusDomain CheckIfDiskPairNgsaValid(uint slowDiskHandle, uint fastDiskHandle)
        {
            // As with the single-disk check, a PsiError from this call reaches the caller
            // unwrapped.
            PsiData.managed_NGSA_DISK_PAIR_STATUS managedNgsaPairStatus = PsiDirectAction.CheckIfDiskPairNgsaValid(slowDiskHandle, fastDiskHandle);
            return PsiSystemDataModel.ConvertTo<NgsaDiskPairStatusDomain>(managedNgsaPairStatus);
        }

        /// <summary>
        /// Thsi method provides the estimated time(seconds) an ongoing NGSA migration operation will require to complete.
        /// </summary>
        /// <returns>Estimated time(seconds) an ongoing NGSA migration operation will require to complete</returns>
        public static uint GetVolumeMigrationRange()
        {
            return PsiDirectAction.GetVolumeMigrationRange();
        }
        /// <summary>
        /// This method should be called if disk is safe for.
        /// Claiming the disk. Actual disk format occurs when this disk becomes part of a volume when a caching relation is built on disk via 
        /// ISM. The owner of the disk must call this method with a disk ID of disk to be claimed. If the disk ID passed is incorrect, PSI will 
        /// return an error indicating that the supplied disk ID does not exist. 
        /// </summary>
        /// <param name="diskHandle">Device ID of the disk to be claimed.</param>
        public static void ClaimDisk(uint diskHandle)
        {
            // Errors from PsiDirectAction, including one for a disk ID that does not exist, are
            // passed straight through without MwError wrapping.
            PsiDirectAction.ClaimDisk(diskHandle);
        }

        public static void ValSetReadPatrolUnit(int controllerScsiId, int volumeIsmIndex, UInt64 patrolUnit)
        {
            PsiDirectAction.ValSetReadPatrolUnit(
                controllerScsiId,
                volumeIsmIndex,
                patrolUnit);
        }
    
        public static void ValSetDiskAsFailed(uint diskHandle)
        {
            PsiDirectAction.ValSetDiskAsFailed(diskHandle);
        }

        public static void ValSetDiskAsOffline(uint diskHandle)
        {
            PsiDirectAction.ValSetDiskAsOffline(diskHandle);
        }

        public static void ValSetDiskAsOnline(uint diskHandle)
        {
            PsiDirectAction.ValSetDiskAsOnline(diskHandle);
        }
        
        public static void ValSetDiskSmartEvent(uint diskHandle)
        {
            PsiDirectAction.ValSetDiskSmartEvent(diskHandle);
        }

        public static void ValUnlockDiskEvent(uint diskHandle, String password, Boolean isUserLevelPassword)
        {
            PsiDirectAction.ValUnlockDiskEvent(
                diskHandle,
                password,
                isUserLevelPassword);
        }

        /// <summary>
        /// Configure a volume's coalescer bypass policy in memory.
        /// </summary>
        /// <param name="controllerScsiId">controller SCSI ID</param>
        /// <param name="volumeIsmIndex">Volume's ISM index</param>
        /// <param name="value">Configuration value: 0 (coalescer bypass disabled), 1 (coalescer bypass enabled)</param>
        public static void ValToggleCoalescerPolicy(int controllerScsiId, int volumeIsmIndex, UInt32 value)
        {
            // The value goes through unchecked. Anything other than 0 or 1 reaches PsiDirectAction
            // as given.
            PsiDirectAction.ValToggleCoalescerPolicy(
                controllerScsiId, 
                volumeIsmIndex, 
                value);
        }

        /// <summary>
        /// controllerHandle defaults to 0 and is passed unchanged to all three lookups.
        /// </summary>
        public static List<DiskData> ValGetRdpDictDisks(UInt32 controllerHandle = 0)
        {
            List<DiskData> toReturn = new List<DiskData>();

            try
            {
                // All three lookups run before the loop. A PsiError from them or from inside the
                // loop becomes MwError, and no partial list is returned.
                var managedIsmEndDevices = PsiDirectAction.ValGetRdpDictEndDevices(controllerHandle);
                var managedIsmArrays = PsiDirectAction.ValGetIsmArrays(controllerHandle);

                var managedController = PsiDirectAction.ValGetController(controllerHandle);
                foreach (var managedIsmEndDevice in managedIsmEndDevices)
                {
                    EndDeviceData endDevice = new EndDeviceData();
                    endDevice.UpdateEndDeviceData(managedIsmEndDevice, managedController);

                    DiskData disk = new DiskData();
                    // SingleOrDefault gives null when no array shares the device's arrayHandle. It
                    // throws InvalidOperationException when more than one does, and that exception
                    // is not wrapped.
                    var managedArray = managedIsmArrays.SingleOrDefault(x => x.arrayHandle == managedIsmEndDevice.arrayHandle);
                    // Only disks for which UpdateDiskData returns true are kept. The result can
                    // therefore be shorter than the end-device list.
                    if (endDevice.UpdateDiskData(disk, managedIsmEndDevice, managedArray))
                    {
                        toReturn.Add(disk);
                    }
                }
            }
            catch (PsiError ex)
            {
                throw new MwError(ex);
            }

            return toReturn;
        }

        /// <summary>
        /// Unlike ValGetRdpDictDisks, every end device is returned, with no array lookup and no
        /// filtering.
        /// </summary>
        public static List<EndDeviceData> ValGetRdpDictEndDevices(UInt32 controllerHandle = 0)
        {
            List<EndDeviceData> toReturn = new List<EndDeviceData>();

            try
            {
                var managedIsmEndDevices = PsiDirectAction.ValGetRdpDictEndDevices(controllerHandle);

                var managedController = PsiDirectAction.ValGetController(controllerHandle);
                foreach (var managedIsmEndDevice in managedIsmEndDevices)
                {
                    EndDeviceData endDevice = new EndDeviceData();
                    endDevice.UpdateEndDeviceData(managedIsmEndDevice, managedController);
                    toReturn.Add(endDevice);
                }
            }
            catch (PsiError ex)
            {
                throw new MwError(ex);
            }

            return toReturn;
        }

        public static List<DiskData> ValGetIsmDisks(UInt32 controllerHandle = 0)
        {
            List<DiskData> toReturn = new List<DiskData>();

            try
            {
                // This is the same shape as ValGetRdpDictDisks, but it draws on the ISM end-device
                // list instead of the RDP dictionary.
                var managedIsmEndDevices = PsiDirectAction.ValGetIsmEndDevices(controllerHandle);
                var managedIsmArrays = PsiDirectAction.ValGetIsmArrays(controllerHandle);

                var managedController = PsiDirectAction.ValGetController(controllerHandle);
                foreach (var managedIsmEndDevice in managedIsmEndDevices)
                {
                    EndDeviceData endDevice = new EndDeviceData();
                    endDevice.UpdateEndDeviceData(managedIsmEndDevice, managedController);

                    DiskData disk = new DiskData();
                    var managedArray = managedIsmArrays.SingleOrDefault(x => x.arrayHandle == managedIsmEndDevice.arrayHandle);
                    endDevice.UpdateDiskData(disk, managedIsmEndDevice, managedArray);
                    if (endDevice.UpdateDiskData(disk, managedIsmEndDevice, managedArray))
                    {
                        toReturn.Add(disk);
                    }
                }
            }
            catch (PsiError ex)
            {
                throw new MwError(ex);
            }

            return toReturn;
        }

        public static List<EndDeviceData> ValGetIsmEndDevices(UInt32 controllerHandle = 0)
        {
            List<EndDeviceData> toReturn = new List<EndDeviceData>();

            try
            {
                var managedIsmEndDevices = PsiDirectAction.ValGetIsmEndDevices(controllerHandle);

                var managedController = PsiDirectAction.ValGetController(controllerHandle);
                foreach (var managedIsmEndDevice in managedIsmEndDevices)
                {
                    EndDeviceData endDevice = new EndDeviceData();
                    endDevice.UpdateEndDeviceData(managedIsmEndDevice, managedController);
                    toReturn.Add(endDevice);
                }
            }
            catch (PsiError ex)
            {
                throw new MwError(ex);
            }

            return toReturn;
        }

        public static List<VolumeData> ValGetIsmVolumes(UInt32 controllerHandle = 0)
        {
            List<VolumeData> toReturn = new List<VolumeData>();

            try
            {
                // Arrays are fetched once, and the whole list is handed to each volume's
                // UpdateInfo.
                var managedIsmVolumes = PsiDirectAction.ValGetIsmVolumes(controllerHandle);                
                var managedArrays = PsiDirectAction.ValGetIsmArrays(controllerHandle);
                                
                foreach (var managedIsmVolume in managedIsmVolumes)
                {
                    VolumeData ismVolume = new VolumeData();
                    ismVolume.UpdateInfo(managedIsmVolume, managedArrays);
                    toReturn.Add(ismVolume);
                }
            }
            catch (PsiError ex)
            {
                throw new MwError(ex);
            }

            return toReturn;
        }

        public static List<ArrayData> ValGetIsmArrays(UInt32 controllerHandle = 0)
        {
            List<ArrayData> toReturn = new List<ArrayData>();

            try
            {
                var managedIsmArrays = PsiDirectAction.ValGetIsmArrays(controllerHandle);

                foreach (var managedIsmArray in managedIsmArrays)
                {
                    // One ArrayData is built per managed array, in the order PsiDirectAction
                    // returned them.
                    ArrayData ismArray = new ArrayData();
                    ismArray.UpdateInfo(managedIsmArray);
                    toReturn.Add(ismArray);
                }
            }
            catch (PsiError ex)
            {
                throw new MwError(ex);
            }

            return toReturn;
        }

        public static void DiskSetCacheBufferFlushSetting(uint physicalDriveNumber, bool bufferFlushingSetting)
        {
            try
            {
                // This takes a physical drive number, not the uint disk handles the methods above
                // use. A PsiError surfaces as MwError.
                PsiDirectAction.DiskSetCacheBufferFlushSetting(physicalDriveNumber, bufferFlushingSetting);
            }
            catch (PsiError ex)
            {
                throw new MwError(ex);
            }
        }

        public static void DiskSetWriteCachingPolicySetting(uint physicalDriveNumber, bool writeCachingPolicySetting)
        {
            try
            {
                PsiDirectAction.DiskSetWriteCachingPolicySetting(physicalDriveNumber, writeCachingPolicySetting);
            }
            catch (PsiError ex)
            {
                throw new MwError(ex);
            }
        }

        // Method to be used when MCP or a storage client needs to know whether this drive's port allows RTD3 to be enabled
        public static bool GetIsRTD3HotEnabled(byte controllerId, byte busId, byte targetId, byte lunId)
        {
            // The four bytes are packed into one SCSI ID by ScsiId(), so both overloads share the
            // uint path and its MwError wrapping.
            managed_ScsiAddress scsiAddress = new managed_ScsiAddress
            {
                host = controllerId,
                bus = busId,
                target = targetId,
                lun = lunId
            };
            return GetIsRTD3HotEnabled(scsiAddress.ScsiId());
        }

        // Method to be used when MCP or a storage client needs to know whether this drive's port allows RTD3 to be enabled
        public static bool GetIsRTD3HotEnabled(uint phyScsiId)
        {
            try
            {
                return PsiDirectAction.GetIsRTD3HotEnabled(phyScsiId);
            }
            catch (PsiError ex)
            {
                throw new MwError(ex);
            }
        }

        // Method to be used when MCP or a storage client needs to know the specific Pm values based off PhyData.scsiAddress...
        public static void GetPmInterfaceValues(out int interfacePm, out int interfacePmTransitions, uint scsiId)
        {
            try
            {
                managed_ScsiAddress scsiAddress = new managed_ScsiAddress();
                // SetScsiId splits the ID back into host, bus, target and lun bytes. The byte
                // overload then performs the query.
                scsiAddress.SetScsiId(scsiId);
                GetPmInterfaceValues(out interfacePm, out interfacePmTransitions,
                    scsiAddress.host, scsiAddress.bus, scsiAddress.target, scsiAddress.lun);
            }
            catch (PsiError ex)
            {
                throw new MwError(ex);
            }
        }

        // Method to be used when MCP or a storage client needs to know the specific Pm values based off PhyData.scsiAddress...
        public static void GetPmInterfaceValues(out int interfacePm, out int interfacePmTransitions, byte controllerId, byte busId, byte targetId, byte lunId)
        {
            try
            {
                managed_PhyInterfacePm pmInfo = new managed_PhyInterfacePm();

                //Intialize the object that needs to be passed.
                pmInfo.scsiAddress = new managed_ScsiAddress();
                pmInfo.scsiAddress.host = controllerId;
                pmInfo.scsiAddress.bus = busId;
                pmInfo.scsiAddress.target = targetId;
                pmInfo.scsiAddress.lun = lunId;

                // The results are read from pmInfo only after GetPmInterface returns. On a
                // PsiError neither out value is used, since MwError is thrown.
                PsiDirectAction.GetPmInterface(pmInfo);
                interfacePm = pmInfo.interfacePm;
                interfacePmTransitions = pmInfo.interfacePmTransitionsAllowed;
            }
            catch (PsiError ex)
            {
                throw new MwError(ex);
            }
        }

    }
}
