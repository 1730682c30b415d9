using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using PsiData;
using Xunit;

namespace PSI.Tests
{
    public class ModelTests
    {
        /// <summary>The sample with a second controller, a VMD one, on the same RAID info.</summary>
        private static XDocument TwoControllers()
        {
            var system = TestSystem.Sample();
            var second = new XElement(system.Root.Element("Controllers").Element("Controller"));
            second.Element("controllerHandle").Value = "3";
            second.Element("controllerName").Value = "Controller1";
            second.Element("controllerType").Value = "MANAGED_CONTROLLERTYPE_VMD";
            second.Element("controllerAddress").Element("scsiAddress").Element("host").Value = "3";
            system.Root.Element("Controllers").Add(second);
            return system;
        }

        private static XElement Volume(XDocument system, string name)
        {
            return system.Root.Element("Volumes").Elements("Volume").Single(v => v.Element("volumeName").Value == name);
        }

        private static int Rows(PsiSystemDataModel model, string table)
        {
            return model.DataSet.Tables[table].Rows.Count;
        }

        [Fact]
        public void StartReadsTheDriversSystemIntoEveryCollection()
        {
            using (var model = TestSystem.Start(TwoControllers()))
            {
                Assert.True(PsiSystemDataModel.Ready);
                Assert.Equal(new[] { ControllerDomain.AHCI, ControllerDomain.VMD }, model.ControllerCollection.Select(c => c.ControllerType).OrderBy(t => t).ToArray());
                Assert.Equal(25 * 2, model.ControllerFeatureCollection.Count());
                Assert.Equal(new[] { "RAID0_000", "RAID1_000", "RAID5_000" }, model.ControllerRaidAttributeCollection.Select(a => a.RaidType).Distinct().OrderBy(t => t).ToArray());
                Assert.Contains(model.RaidTypeCollection, t => t.RaidType == "RAID5_000" && t.RaidLevel == RaidLevelDomain.RAID5 && t.IsSupported);
                Assert.NotEmpty(model.SupportedStripSizeCollection);
                Assert.NotEmpty(model.RaidWriteHoleModeCollection);
                Assert.NotEmpty(model.SupportedMigrationCollection);
                Assert.Contains(model.VersionCollection, v => v.ID == "Controller1" && v.Component == ComponentDomain.VMDdriver);
                Assert.Equal("Array_0000", model.ArrayCollection.Single().Array);
                Assert.Equal(4, model.DiskCollection.Count());
                Assert.Equal(2, model.DiskCollection.Count(d => d.Usage == DiskUsageDomain.ArrayMember));
                Assert.Equal(4, model.EndDeviceCollection.Count());
                Assert.Equal(4, model.PhyCollection.Count());
                Assert.Equal(new[] { "Volume0", "Data" }, model.VolumeCollection.Select(v => v.Volume).ToArray());
                Assert.Equal(StripSizeDomain.SS64KB, model.VolumeCollection.Single(v => v.Volume == "Data").StripSize);
                Assert.Equal(2, Rows(model, "IsmInformation"));
                Assert.Equal(20, Rows(model, "SignatureFeature"));
                foreach (var table in new[] { "LakeTiny", "NGSA", "NgsaDiskPair", "Zpodd", "ValControllerConfiguration", "ValControllerAhciInformation", "ValDevicePartitionTable", "ValDiskIdentifyData", "ValEndDeviceDict", "ValAhciControllerDict" })
                    Assert.True(Rows(model, table) > 0, table);
                Assert.Empty(model.ErrorCollection);
                Assert.Contains(UpdateReasonDomain.DriverUpdate, model.UpdateReasonValues);
            }
        }

        [Fact]
        public void APollPicksUpTheDriversChangesAndTellsTheCaller()
        {
            var system = TestSystem.Sample();
            using (var model = TestSystem.Start(system))
            {
                var changes = new List<PsiSystemDataChangedEventArgs>();
                EventHandler<PsiSystemDataChangedEventArgs> handler = (sender, e) => changes.Add(e);
                PsiSystemDataModel.PsiSystemDataChanged += handler;
                try
                {
                    PsiSystemDataModel.PollingSuspended = false;
                    var added = new XElement(Volume(system, "Data"));
                    added.Element("volumeHandle").Value = "22";
                    added.Element("volumeName").Value = "Scratch";
                    system.Root.Element("Volumes").Add(added);
                    Volume(system, "Volume0").Remove();
                    TestSystem.Use(system);

                    PsiSystemDataModel.pollWorker_DoWork();
                }
                finally
                {
                    PsiSystemDataModel.PsiSystemDataChanged -= handler;
                    PsiSystemDataModel.PollingSuspended = true;
                }

                Assert.Equal(new[] { "Data", "Scratch" }, model.VolumeCollection.Select(v => v.Volume).ToArray());
                var change = changes.Last(e => e.UpdateReason == "DriverPoll");
                Assert.Equal(model.UpdatesCollection.Max(u => u.UpdateNumber), change.UpdateNumber);
                Assert.NotNull(model.UpdatesCollection.Single(u => u.UpdateNumber == change.UpdateNumber).UpdateEndTime);
            }
        }

        [Fact]
        public void APollThatThrowsRaisesPsiOutOfBandError()
        {
            var system = TestSystem.Sample();
            using (var model = TestSystem.Start(system))
            {
                var pollNumber = model.UpdatesCollection.Max(u => u.UpdateNumber) + 1;
                var errors = new List<PsiOutOfBandErrorEventArgs>();
                EventHandler<PsiOutOfBandErrorEventArgs> handler = (sender, e) => errors.Add(e);
                PsiSystemDataModel.PsiOutOfBandError += handler;
                try
                {
                    PsiSystemDataModel.PollingSuspended = false;
                    var orphan = new XElement(system.Root.Element("EndDevices").Element("EndDevice"));
                    orphan.Element("endDeviceHandle").Value = "39";
                    orphan.Element("controllerHandle").Value = "99";
                    system.Root.Element("EndDevices").Add(orphan);
                    TestSystem.Use(system);

                    PsiSystemDataModel.pollWorker_DoWork();
                }
                finally
                {
                    PsiSystemDataModel.PsiOutOfBandError -= handler;
                    PsiSystemDataModel.PollingSuspended = true;
                }

                var error = Assert.Single(errors);
                Assert.IsType<NullReferenceException>(error.Exception);
                Assert.Equal("Exception in pollWorking_DoWork()", model.ErrorCollection.Single().Error);
                Assert.Equal(pollNumber, error.UpdateNumber);
            }
        }

        [Fact]
        public void PollingSuspendedOrOffLeavesTheDataAsItIs()
        {
            using (var model = TestSystem.Start())
            {
                var updates = model.UpdatesCollection.Count();
                try
                {
                    PsiSystemDataModel.pollWorker_DoWork();
                    PsiSystemDataModel.PollingRate = PsiPollingRate.Off;
                    PsiSystemDataModel.PollingSuspended = false;
                    PsiSystemDataModel.pollWorker_DoWork();
                }
                finally
                {
                    PsiSystemDataModel.PollingSuspended = true;
                    PsiSystemDataModel.PollingRate = PsiPollingRate.Default;
                }
                Assert.Equal(updates, model.UpdatesCollection.Count());
            }
        }

        [Fact]
        public void AnUnreadableDataFileIsRecordedAsAnError()
        {
            var broken = new XDocument(new XElement("NotASystem"));
            using (var model = TestSystem.Start(broken))
            {
                var error = model.ErrorCollection.Single();
                Assert.Equal(PsiError.DataFileErrorCode, error.ErrorCode);
                Assert.Null(error.ActionError);
                // The failed load's update is cancelled; the base data's load and the error stay.
                Assert.Equal(new[] { UpdateReasonDomain.DataLoad, UpdateReasonDomain.Error }, model.UpdatesCollection.Select(u => u.UpdateReason).ToArray());
                Assert.Empty(model.ControllerCollection);
            }
        }

        [Fact]
        public void AnInconsistentSnapshotIsRefusedWhole()
        {
            var system = TestSystem.Sample();
            system.Root.Element("Controllers").Element("Controller").Element("raidInfoHandle").Value = "99";
            using (var model = TestSystem.Start(system))
            {
                Assert.Contains("Cannot find RaidInfo for Controller Controller0", model.ErrorCollection.Single().ErrorMessage);
                Assert.Empty(model.ControllerCollection);
                Assert.Empty(model.VolumeCollection);
            }

            system = TestSystem.Sample();
            var raid0 = system.Root.Descendants("RaidLevelInfo").First(l => l.Element("raidLevel").Value == "MANAGED_RAID0");
            raid0.Element("supportedMigrations").Elements().First().Element("raidLevel").Value = "MANAGED_RAID0";
            using (var model = TestSystem.Start(system))
            {
                Assert.Contains("Cannot migrate to and from the same RAID level", model.ErrorCollection.Single().ErrorMessage);
                Assert.Empty(model.SupportedMigrationCollection);
            }
        }

        [Fact]
        public void LockAndUnlockFollowTheLocksRules()
        {
            using (var model = TestSystem.Start())
            {
                var dataLock = model.Lock();
                Assert.True(model.IsLocked);
                Assert.Throws<DataLockException>(() => model.Lock());
                Assert.False(model.Unlock(new DataLock()));
                Assert.True(model.IsLockedWith(dataLock));
                Assert.True(model.Unlock(dataLock));
                Assert.False(model.IsLocked);

                var tableLock = new DataLock();
                model.LockWith(ref tableLock);
                Assert.True(model.VolumeTable.IsLockedWith(tableLock));
                Assert.Throws<DataLockException>(() => model.VolumeTable.Rows[0].Delete());
                Assert.True(model.Unlock(tableLock));
                Assert.False(model.VolumeTable.IsLocked);
            }
        }

        [Fact]
        public void StorageStateKeepsTheWorstStatusAndEveryDegradedElement()
        {
            var root = StorageState.Create(null, StorageStatusDomain.Normal);
            var warning = StorageState.Create(null, StorageStatusDomain.Warning);
            root.AppendElement(StorageState.Create(null, StorageStatusDomain.Error));
            root.AppendElement(warning);
            root.AppendElement(StorageState.Create(null, StorageStatusDomain.Normal));

            Assert.Equal(StorageStatusDomain.Error, root.Status);
            Assert.True(root.IsDegraded);
            Assert.Equal(2, root.DegradedElements.Count);
            Assert.False(warning.IsMoreDegraded(StorageState.Create(null, StorageStatusDomain.ExpiredTrial)));
        }
    }
}
