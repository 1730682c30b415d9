// Stand-in for the storage driver's managed interface (namespace PsiData). The driver is a
// device and is not rebuilt here; queries answer from the data file, commands are only recorded.
namespace PsiData
{
    using System.Collections.Generic;
    using System.Linq;

    public static class PsiDirectAction
    {
        /// <summary>
        /// The commands received, in order: key "name" = method name, plus the arguments under
        /// their parameter names.
        /// </summary>
        public static List<Dictionary<string, object>> Requests { get; } = new List<Dictionary<string, object>>();

        public static managed_NGSA_DISK_VALID_STATUS CheckIfDiskNgsaValid(uint diskHandle, managed_NGSA_DISK_MEMBER member)
        {
            return Disk(SystemFile.ReadReady(), diskHandle).ngsaDiskValidStatus;
        }

        /// <summary>The status of the pair as the file lists it; unknown when it lists no such pair.</summary>
        public static managed_NGSA_DISK_PAIR_STATUS CheckIfDiskPairNgsaValid(uint slowDiskHandle, uint fastDiskHandle)
        {
            SystemFile system = SystemFile.ReadReady();
            Disk(system, slowDiskHandle);
            Disk(system, fastDiskHandle);
            managed_NgsaDiskPair pair = system.NgsaDiskPairs.FirstOrDefault(x => x.slowDisk == slowDiskHandle && x.fastDisk == fastDiskHandle);
            return pair == null ? managed_NGSA_DISK_PAIR_STATUS.NGSA_DISK_PAIR_STATUS_UNKNOWN : pair.status;
        }

        public static uint GetVolumeMigrationRange()
        {
            return SystemFile.ReadReady().VolumeMigrationRange;
        }

        public static void ClaimDisk(uint diskHandle)
        {
            Disk(SystemFile.ReadReady(), diskHandle);
            Record(new Dictionary<string, object> { { "name", nameof(ClaimDisk) }, { "diskHandle", diskHandle } });
        }

        public static void ValSetReadPatrolUnit(int controllerScsiId, int volumeIsmIndex, ulong patrolUnit)
        {
            ControllerByScsiId(SystemFile.ReadReady(), controllerScsiId);
            Record(new Dictionary<string, object> { { "name", nameof(ValSetReadPatrolUnit) }, { "controllerScsiId", controllerScsiId }, { "volumeIsmIndex", volumeIsmIndex }, { "patrolUnit", patrolUnit } });
        }

        public static void ValSetDiskAsFailed(uint diskHandle)
        {
            Disk(SystemFile.ReadReady(), diskHandle);
            Record(new Dictionary<string, object> { { "name", nameof(ValSetDiskAsFailed) }, { "diskHandle", diskHandle } });
        }

        public static void ValSetDiskAsOffline(uint diskHandle)
        {
            Disk(SystemFile.ReadReady(), diskHandle);
            Record(new Dictionary<string, object> { { "name", nameof(ValSetDiskAsOffline) }, { "diskHandle", diskHandle } });
        }

        public static void ValSetDiskAsOnline(uint diskHandle)
        {
            Disk(SystemFile.ReadReady(), diskHandle);
            Record(new Dictionary<string, object> { { "name", nameof(ValSetDiskAsOnline) }, { "diskHandle", diskHandle } });
        }

        public static void ValSetDiskSmartEvent(uint diskHandle)
        {
            Disk(SystemFile.ReadReady(), diskHandle);
            Record(new Dictionary<string, object> { { "name", nameof(ValSetDiskSmartEvent) }, { "diskHandle", diskHandle } });
        }

        public static void ValUnlockDiskEvent(uint diskHandle, string password, bool isUserLevelPassword)
        {
            Disk(SystemFile.ReadReady(), diskHandle);
            Record(new Dictionary<string, object> { { "name", nameof(ValUnlockDiskEvent) }, { "diskHandle", diskHandle }, { "password", password }, { "isUserLevelPassword", isUserLevelPassword } });
        }

        public static void ValToggleCoalescerPolicy(int controllerScsiId, int volumeIsmIndex, uint value)
        {
            ControllerByScsiId(SystemFile.ReadReady(), controllerScsiId);
            Record(new Dictionary<string, object> { { "name", nameof(ValToggleCoalescerPolicy) }, { "controllerScsiId", controllerScsiId }, { "volumeIsmIndex", volumeIsmIndex }, { "value", value } });
        }

        /// <summary>controllerHandle 0 = the first controller of the file.</summary>
        public static managed_ControllerInfo ValGetController(uint controllerHandle)
        {
            return Controller(SystemFile.ReadReady(), controllerHandle);
        }

        public static IEnumerable<managed_ArrayInfo> ValGetIsmArrays(uint controllerHandle)
        {
            SystemFile system = SystemFile.ReadReady();
            uint handle = Controller(system, controllerHandle).controllerHandle;
            return system.Arrays.Where(x => x.controllerHandle == handle).ToList();
        }

        public static IEnumerable<managed_VolumeInfo> ValGetIsmVolumes(uint controllerHandle)
        {
            SystemFile system = SystemFile.ReadReady();
            uint handle = Controller(system, controllerHandle).controllerHandle;
            var arrays = system.Arrays.Where(x => x.controllerHandle == handle).Select(x => x.arrayHandle).ToList();
            return system.Volumes.Where(x => arrays.Contains(x.arrayHandle)).ToList();
        }

        public static IEnumerable<managed_EndDeviceInfo> ValGetIsmEndDevices(uint controllerHandle)
        {
            SystemFile system = SystemFile.ReadReady();
            uint handle = Controller(system, controllerHandle).controllerHandle;
            return system.EndDevices.Where(x => x.controllerHandle == handle).ToList();
        }

        public static IEnumerable<managed_EndDeviceInfo> ValGetRdpDictEndDevices(uint controllerHandle)
        {
            return ValGetIsmEndDevices(controllerHandle);
        }

        public static void DiskSetCacheBufferFlushSetting(uint physicalDriveNumber, bool bufferFlushingSetting)
        {
            DiskByDriveNumber(SystemFile.ReadReady(), physicalDriveNumber);
            Record(new Dictionary<string, object> { { "name", nameof(DiskSetCacheBufferFlushSetting) }, { "physicalDriveNumber", physicalDriveNumber }, { "bufferFlushingSetting", bufferFlushingSetting } });
        }

        public static void DiskSetWriteCachingPolicySetting(uint physicalDriveNumber, bool writeCachingPolicySetting)
        {
            DiskByDriveNumber(SystemFile.ReadReady(), physicalDriveNumber);
            Record(new Dictionary<string, object> { { "name", nameof(DiskSetWriteCachingPolicySetting) }, { "physicalDriveNumber", physicalDriveNumber }, { "writeCachingPolicySetting", writeCachingPolicySetting } });
        }

        public static bool GetIsRTD3HotEnabled(uint phyScsiId)
        {
            return Phy(SystemFile.ReadReady(), phyScsiId).isRTD3HotEnabled;
        }

        /// <summary>Fills pm from the phy whose SCSI address is pm.scsiAddress.</summary>
        public static void GetPmInterface(managed_PhyInterfacePm pm)
        {
            managed_PhyInfo phy = Phy(SystemFile.ReadReady(), pm.scsiAddress.ScsiId());
            pm.interfacePm = phy.interfacePm;
            pm.interfacePmTransitionsAllowed = phy.interfacePmTransitionsAllowed;
        }

        private static void Record(Dictionary<string, object> request)
        {
            lock (Requests)
            {
                Requests.Add(request);
            }
        }

        private static managed_ControllerInfo Controller(SystemFile system, uint controllerHandle)
        {
            managed_ControllerInfo controller = controllerHandle == 0
                ? system.Controllers.FirstOrDefault()
                : system.Controllers.FirstOrDefault(x => x.controllerHandle == controllerHandle);
            if (controller == null)
            {
                throw PsiError.UnknownHandle("Controller handle", controllerHandle, "PsiDirectAction");
            }

            return controller;
        }

        /// <summary>The controller SCSI ID is the host of the controller's SCSI address.</summary>
        private static managed_ControllerInfo ControllerByScsiId(SystemFile system, int controllerScsiId)
        {
            managed_ControllerInfo controller = system.Controllers.FirstOrDefault(x =>
                x.controllerAddress != null && x.controllerAddress.scsiAddress != null && x.controllerAddress.scsiAddress.host == controllerScsiId);
            if (controller == null)
            {
                throw PsiError.UnknownHandle("Controller SCSI ID", controllerScsiId, "PsiDirectAction");
            }

            return controller;
        }

        private static managed_EndDeviceInfo Disk(SystemFile system, uint diskHandle)
        {
            managed_EndDeviceInfo disk = system.EndDevices.FirstOrDefault(x => x.endDeviceHandle == diskHandle);
            if (disk == null)
            {
                throw PsiError.UnknownHandle("Disk handle", diskHandle, "PsiDirectAction");
            }

            return disk;
        }

        private static managed_EndDeviceInfo DiskByDriveNumber(SystemFile system, uint physicalDriveNumber)
        {
            managed_EndDeviceInfo disk = system.EndDevices.FirstOrDefault(x => x.physicalDriveNumber == physicalDriveNumber);
            if (disk == null)
            {
                throw PsiError.UnknownHandle("Physical drive number", physicalDriveNumber, "PsiDirectAction");
            }

            return disk;
        }

        private static managed_PhyInfo Phy(SystemFile system, uint phyScsiId)
        {
            managed_PhyInfo phy = system.Phys.FirstOrDefault(x => x.scsiAddress != null && x.scsiAddress.ScsiId() == phyScsiId);
            if (phy == null)
            {
                throw PsiError.UnknownHandle("Phy SCSI ID", phyScsiId, "PsiDirectAction");
            }

            return phy;
        }
    }
}
