// Stand-in for the storage driver's managed interface (namespace PsiData). The driver is a
// device and is not rebuilt here; this reads the storage system it reports from an XML data file.
namespace PsiData
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>
    /// The data file: path from the environment variable PSIDATA_SYSTEM, else SampleSystem.xml
    /// beside this assembly. Objects whose type has no handle field of its own carry a
    /// handle="..." attribute. Handles are unique and non-zero (key 0 of a state holds errors).
    /// </summary>
    [XmlRoot("PsiSystem")]
    public class SystemFile
    {
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(SystemFile));

        /// <summary>The driver is busy: every request fails with a busy PsiError.</summary>
        [XmlAttribute]
        public bool Busy;

        /// <summary>Answer of PsiDirectAction.GetVolumeMigrationRange.</summary>
        public uint VolumeMigrationRange;

        /// <summary>Delivered by SharedEvents.EventWaitInterface, each once per process.</summary>
        [XmlArrayItem("OptaneEvent")]
        public List<PsiDataOptaneEvent> OptaneEvents = new List<PsiDataOptaneEvent>();

        [XmlArrayItem("Controller")]
        public List<managed_ControllerInfo> Controllers = new List<managed_ControllerInfo>();

        [XmlArrayItem("RaidInfo")]
        public List<managed_RaidInfo> RaidInfos = new List<managed_RaidInfo>();

        [XmlArrayItem("Array")]
        public List<managed_ArrayInfo> Arrays = new List<managed_ArrayInfo>();

        [XmlArrayItem("Volume")]
        public List<managed_VolumeInfo> Volumes = new List<managed_VolumeInfo>();

        [XmlArrayItem("EndDevice")]
        public List<managed_EndDeviceInfo> EndDevices = new List<managed_EndDeviceInfo>();

        [XmlArrayItem("Phy")]
        public List<managed_PhyInfo> Phys = new List<managed_PhyInfo>();

        [XmlArrayItem("LakeTinyInfo")]
        public List<managed_LakeTinyInfo> LakeTinyInfos = new List<managed_LakeTinyInfo>();

        [XmlArrayItem("ZpoddInfo")]
        public List<managed_ZpoddInfo> ZpoddInfos = new List<managed_ZpoddInfo>();

        [XmlArrayItem("DiskIdentifyData")]
        public List<managed_ValDiskIdentifyData> DiskIdentifyDataList = new List<managed_ValDiskIdentifyData>();

        [XmlArrayItem("PartitionTable")]
        public List<managed_ValDevicePartitionTable> PartitionTables = new List<managed_ValDevicePartitionTable>();

        [XmlArrayItem("NgsaInfo")]
        public List<managed_NgsaInfo> NgsaInfos = new List<managed_NgsaInfo>();

        [XmlArrayItem("NvcInfo")]
        public List<managed_NvcInfo> NvcInfos = new List<managed_NvcInfo>();

        [XmlArrayItem("NgsaDiskPair")]
        public List<managed_NgsaDiskPair> NgsaDiskPairs = new List<managed_NgsaDiskPair>();

        /// <summary>Every object of the file keyed by Convert.ToInt32(handle).</summary>
        internal Dictionary<int, object> State;

        internal static string Path
        {
            get
            {
                return Environment.GetEnvironmentVariable("PSIDATA_SYSTEM")
                    ?? System.IO.Path.Combine(System.IO.Path.GetDirectoryName(typeof(SystemFile).Assembly.Location), "SampleSystem.xml");
            }
        }

        /// <summary>Reads the data file afresh; throws a PsiError when it cannot be read or is invalid.</summary>
        internal static SystemFile Read()
        {
            string path = Path;
            try
            {
                // The handle="..." attributes are mapped to no field; they arrive here.
                var handles = new Dictionary<object, uint>();
                var events = new XmlDeserializationEvents
                {
                    OnUnknownAttribute = (sender, e) =>
                    {
                        if (e.Attr.LocalName == "handle")
                        {
                            handles[e.ObjectBeingDeserialized] = XmlConvert.ToUInt32(e.Attr.Value);
                        }
                    }
                };

                SystemFile system;
                using (XmlReader reader = XmlReader.Create(path))
                {
                    system = (SystemFile)Serializer.Deserialize(reader, events);
                }

                system.State = new Dictionary<int, object>();
                foreach (var x in system.RaidInfos)
                {
                    x.raidLevelInfo = x.raidLevelInfoList.ToDictionary(level => level.raidLevel);
                }

                foreach (var x in system.Controllers) system.Add(x.controllerHandle, x);
                foreach (var x in system.Arrays) system.Add(x.arrayHandle, x);
                foreach (var x in system.Volumes) system.Add(x.volumeHandle, x);
                foreach (var x in system.EndDevices) system.Add(x.endDeviceHandle, x);
                foreach (var x in system.Phys) system.Add(x.phyHandle, x);
                foreach (var x in system.RaidInfos.Cast<object>()
                    .Concat(system.LakeTinyInfos).Concat(system.ZpoddInfos).Concat(system.DiskIdentifyDataList)
                    .Concat(system.PartitionTables).Concat(system.NgsaInfos).Concat(system.NvcInfos).Concat(system.NgsaDiskPairs))
                {
                    uint handle;
                    handles.TryGetValue(x, out handle);
                    system.Add(handle, x);
                }

                return system;
            }
            catch (Exception ex)
            {
                throw new PsiError(
                    PsiError.DataFileErrorCode,
                    "Invalid system data file",
                    string.Format("The system data file \"{0}\" cannot be read: {1}", path, ex.Message),
                    ex.ToString());
            }
        }

        /// <summary>As Read, and throws a busy PsiError when the file says the driver is busy.</summary>
        internal static SystemFile ReadReady()
        {
            SystemFile system = Read();
            if (system.Busy)
            {
                throw new PsiError(PsiError.BusyErrorCode, "Driver busy", "The driver is busy.", "Busy=\"true\" in " + Path);
            }

            return system;
        }

        private void Add(uint handle, object item)
        {
            if (handle == 0)
            {
                throw new InvalidDataException(item.GetType().Name + " has no handle (0 is reserved).");
            }

            if (State.ContainsKey(Convert.ToInt32(handle)))
            {
                throw new InvalidDataException("Handle " + handle + " is used twice.");
            }

            State.Add(Convert.ToInt32(handle), item);
        }
    }
}
