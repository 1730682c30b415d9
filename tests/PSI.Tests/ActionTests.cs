/*
 * Checks how PsiSystemDataModel.ProcessAction turns each PsiAction into a request for the driver,
 * against a sample system whose data source records every request it receives in
 * PsiDataSource.Requests. One theory runs once for each PsiAction subclass found by reflection. It
 * builds that class's action from the started model through the Cases table and compares the
 * single recorded request with the expected dictionary. Separate facts cover an unset sync
 * setting, a failed validation, a handle the driver lacks and a busy driver. VetoingSimulator is
 * loaded from this assembly through the settings and reports the hooks it hears through
 * application-domain data, which WithSimulator resets before each model starts.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using PsiData;
using Xunit;

namespace PSI.Tests
{
    public class ActionTests
    {
        /// <summary>
        /// The sample with the states some actions need: "Volume0" (20) verifying and not initialized,
        /// "Data" (21, RAID1, write-back cache) an IRRT volume with manual sync.
        /// </summary>
        private static XDocument ActionSystem()
        {
            // The volumes are picked by position, so the sample must list "Volume0" before "Data";
            // reordering its Volume elements would make the other volume verifying and
            // uninitialized.
            var system = TestSystem.Sample();
            var volumes = system.Root.Element("Volumes").Elements("Volume").ToList();
            volumes[0].Element("volumeState").Value = "MANAGED_VOLUME_STATE_VERIFYING";
            volumes[0].Element("isInitialized").Value = "false";
            volumes[1].Element("irrtSyncSetting").Value = "MANAGED_IRRTSYNC_MANUAL";
            return system;
        }

        private static VolumeData Volume(PsiSystemDataModel model, string name)
        {
            // Single throws when no volume, or more than one, has the name, so a renamed or
            // duplicated sample volume fails the case while it is built instead of sending a wrong
            // handle.
            return model.VolumeCollection.Single(v => v.Volume == name);
        }

        private static DiskData Disk(PsiSystemDataModel model, uint id)
        {
            // Matches on DeviceID, the handle the expected requests carry (30, 32, 33), and throws
            // unless exactly one disk has it.
            return model.DiskCollection.Single(d => d.DeviceID == id);
        }

        private static VolumeData NewVolume(string name, StripSizeDomain stripSize, ulong totalSize)
        {
            // Only name, strip size and size are set; every other property keeps VolumeData's
            // default, which the VolumeCreateFromArray case expects to reach the driver as
            // MANAGED_WRITE_HOLE_OFF.
            return new VolumeData { Volume = name, StripSize = stripSize, TotalSize = totalSize };
        }

        /// <summary>
        /// Runs the setter on item and hands back that same item, so a case can configure an action
        /// inside one lambda expression; when item is a class instance, such as a volume fetched
        /// from the model, the change lands on that shared object.
        /// </summary>
        private static T With<T>(T item, Action<T> set)
        {
            set(item);
            return item;
        }

        private static Dictionary<string, object> Request(UpdateReasonDomain name, params object[] keyValues)
        {
            // The reason is stored by its enum name, so Request(UpdateReasonDomain.Rescan) gives
            // the one entry "name" = "Rescan", the same string the simulator later reads back from
            // a real request.
            var request = new Dictionary<string, object> { { "name", name.ToString() } };
            // keyValues alternate key and value: an odd count throws IndexOutOfRangeException on
            // the last key, a non-string key throws InvalidCastException and a repeated key makes
            // Add throw. Values compare by their boxed type, so 21 (int) would not match the
            // driver's 21u (uint).
            for (var i = 0; i < keyValues.Length; i += 2)
                request.Add((string)keyValues[i], keyValues[i + 1]);
            return request;
        }

#pragma warning disable 612
        /// <summary>Per action class: the action built from the model, and the request the driver must get.</summary>
        private static readonly Dictionary<string, Tuple<Func<PsiSystemDataModel, PsiAction>, Dictionary<string, object>>> Cases =
            new Dictionary<string, Tuple<Func<PsiSystemDataModel, PsiAction>, Dictionary<string, object>>>
        {
            ["CreateCacheAndDataVolume"] = Case(
                m => With(CreateCacheAndDataVolume.Create(), a => { a.FastDiskId = 33; a.CacheVolumeSize = 17179869184UL; }),
                Request(UpdateReasonDomain.CreateCacheAndDataVolumeUpdateReason, "CacheVolumeSize", 17179869184UL, "FastDiskHandle", 33u)),
            ["VolumeSetSpindownPolicyAction"] = Case(
                m => With(VolumeSetSpindownPolicyAction.Create(), a => { a.Volume = Volume(m, "Data"); a.SpindownPolicy = NvcSpindownPolicyDomain.Balanced; }),
                Request(UpdateReasonDomain.SetSpindownPolicyVolumeUpdateReason, "volume", 21u, "spindownPolicy", managed_NvcSpindownPolicy.MANAGED_NVC_SPINDOWN_POLICY_BALANCED)),
            ["DiskSetSpindownPolicyAction"] = Case(
                m => With(DiskSetSpindownPolicyAction.Create(), a => { a.Disk = Disk(m, 33); a.SpindownPolicy = NvcSpindownPolicyDomain.PowerSaver; }),
                Request(UpdateReasonDomain.SetSpindownPolicyDiskUpdateReason, "disk", 33u, "spindownPolicy", managed_NvcSpindownPolicy.MANAGED_NVC_SPINDOWN_POLICY_POWER_SAVER)),
            ["SetBufferFlushAction"] = Case(
                m => With(SetBufferFlushAction.Create(), a => { a.Volume = Volume(m, "Data"); a.bufferFlushSetting = true; }),
                Request(UpdateReasonDomain.SetBufferFlush, "volume", 21u, "bufferFlushSetting", true)),
            ["EnableNGSAAction"] = Case(
                m => With(EnableNGSAAction.Create(), a => { a.FastDisk = Disk(m, 33); a.SlowDisk = Disk(m, 32); a.IsSeparationSafe = false; }),
                Request(UpdateReasonDomain.NgsaEnableConcatenatedDisk, "isseparationsafe", false, "fastdiskID", 33u, "slowdiskID", 32u)),
            ["SeparateConcatenationAction"] = Case(
                m => SeparateConcatenationAction.Create(m.ControllerCollection.Single()),
                Request(UpdateReasonDomain.NgsaSeparateConcatenatedDisk, "NgsaControllerHandle", 1u)),
            ["IntelHybridDiskSubClassCodeSwitch"] = Case(
                m => IntelHybridDiskSubClassCodeSwitch.Create(Disk(m, 33)),
                Request(UpdateReasonDomain.NgsaSwitchToCacheDisk, "SelectedDiskHandle", 33u)),
            ["AddDisksToArrayAction"] = Case(
                m => With(AddDisksToArrayAction.Create(), a => { a.Array = m.ArrayCollection.Single(); a.Disks.Add(Disk(m, 32)); a.Disks.Add(Disk(m, 33)); a.Volume = Volume(m, "Data"); }),
                Request(UpdateReasonDomain.AddDisksToArray, "array", 10u, "disks", new uint[] { 32, 33 }, "volume", 21u,
                    "stripSize", managed_StripSize.MANAGED_STRIPSIZE_64_SECTOR, "volumeSizeBytes", 536870912000UL)),
            ["ArraySetWriteCacheStateAction"] = Case(
                m => With(ArraySetWriteCacheStateAction.Create(), a => { a.Array = m.ArrayCollection.Single(); a.EnableCache = true; }),
                Request(UpdateReasonDomain.ArraySetWriteCacheState, "array", 10u, "enable", true)),
            ["CacheVolumeCreateFromArrayAction"] = Case(
                m => With(CacheVolumeCreateFromArrayAction.Create(), a => { a.Array = m.ArrayCollection.Single(); a.NewVolume = NewVolume("Cache", StripSizeDomain.SS16KB, 17179869184UL); a.RaidLevel = RaidLevelDomain.RAID0; }),
                Request(UpdateReasonDomain.CacheVolumeCreateFromArray, "arrayHandle", 10u, "volumeName", "Cache",
                    "stripSize", managed_StripSize.MANAGED_STRIPSIZE_16_SECTOR, "sizeInBytes", 17179869184UL, "raidLevel", managed_RaidLevel.MANAGED_RAID0)),
            ["CanExpandVolumeAction"] = Case(
                m => With(CanExpandVolumeAction.Create(), a => { a.Volume = Volume(m, "Data"); a.NewVolumeSize = 644245094400UL; }),
                Request(UpdateReasonDomain.CanExpandVolume, "volume", 21u, "NewVolumeSize", 644245094400UL, "CanExpand", true)),
            ["DiskSetCacheModeAction"] = Case(
                m => With(DiskSetCacheModeAction.Create(), a => { a.Disk = Disk(m, 33); a.CacheMode = NvcModeDomain.Safe; }),
                Request(UpdateReasonDomain.DiskSetCacheMode, "disk", 33u, "cacheMode", NvcModeDomain.Safe)),
            ["ExpandVolumeAction"] = Case(
                m => With(ExpandVolumeAction.Create(), a => { a.Volume = Volume(m, "Data"); a.NewVolumeSize = 0UL; }),
                Request(UpdateReasonDomain.ExpandVolume, "volume", 21u, "NewVolumeSize", 0UL)),
            ["LakeTinyConfigureAction"] = Case(
                m => With(LakeTinyConfigureAction.Create(), a => { a.LakeTiny = new LakeTinyData(m.DataSet.Tables["LakeTiny"].Rows[0]) { IsEnabled = true }; }),
                Request(UpdateReasonDomain.ConfigureLakeTiny, "lakeTinyEnabled", true, "lakeTinyAutoMode", true, "lakeTinyGear", '1')),
            ["PhyLocateAction"] = Case(
                m => With(PhyLocateAction.Create(), a => { a.Phy = m.PhyCollection.Single(p => p.Phy == 40); a.Mode = true; }),
                Request(UpdateReasonDomain.PhyLocate, "phy", 40u, "mode", true)),
            ["PhyRemoveAction"] = Case(
                m => With(PhyRemoveAction.Create(), a => { a.Phy = m.PhyCollection.Single(p => p.Phy == 43); }),
                Request(UpdateReasonDomain.PhyRemove, "phy", 43u, "mode", false)),
            ["RaidLevelModifyAction"] = Case(
                m => With(RaidLevelModifyAction.Create(), a => { a.Volume = Volume(m, "Volume0"); a.RaidLevel = RaidLevelDomain.RAID5; a.Disks.Add(Disk(m, 32)); }),
                Request(UpdateReasonDomain.RaidLevelModify, "volume", 20u, "stripSize", managed_StripSize.MANAGED_STRIPSIZE_128K, "volumeSizeBytes", 214748364800UL,
                    "raidLevel", managed_RaidLevel.MANAGED_RAID5, "disks", new uint[] { 32 })),
            ["RefreshPartitionInfoAction"] = Case(
                m => RefreshPartitionInfoAction.Create(),
                Request(UpdateReasonDomain.RefreshPartitionInfo)),
            ["RescanAction"] = Case(
                m => RescanAction.Create(),
                Request(UpdateReasonDomain.Rescan)),
            ["SetROHIStateAction"] = Case(
                m => With(SetROHIStateAction.Create(), a => { a.Controller = m.ControllerCollection.Single(); a.Value = true; }),
                Request(UpdateReasonDomain.SetRohiState, "controller", 1u, "value", true)),
            ["SetReadPatrolStateAction"] = Case(
                m => With(SetReadPatrolStateAction.Create(), a => { a.Controller = m.ControllerCollection.Single(); a.Value = true; }),
                Request(UpdateReasonDomain.SetReadPatrolState, "controller", 1u, "value", true)),
            ["ShrinkLastPartitionOnDiskAction"] = Case(
                m => With(ShrinkLastPartitionOnDiskAction.Create(), a => { a.Disk = Disk(m, 32); a.BytesToShrink = 1073741824UL; }),
                Request(UpdateReasonDomain.ShrinkLastPartitionOnDisk, "disk", 32u, "bytesToShrink", 1073741824UL)),
            ["VolumeConvertIrrtToRaid1Action"] = Case(
                m => With(VolumeConvertIrrtToRaid1Action.Create(), a => { a.NewVolume = With(Volume(m, "Data"), v => v.TotalSize = 0); }),
                Request(UpdateReasonDomain.VolumeConvertIrrtToRaid1, "volume", 21u)),
            ["VolumeConvertRaid1ToIrrtAction"] = Case(
                m => With(VolumeConvertRaid1ToIrrtAction.Create(), a => { a.MasterDisk = Disk(m, 30); a.NewVolume = With(Volume(m, "Data"), v => v.TotalSize = 0); a.SyncSetting = IrrtSyncDomain.Automatic; }),
                Request(UpdateReasonDomain.VolumeConvertRaid1ToIrrt, "masterDisk", 30u, "syncSetting", IrrtSyncDomain.Automatic, "volume", 21u)),
            ["VolumeCreateFromArrayAction"] = Case(
                m => With(VolumeCreateFromArrayAction.Create(), a => { a.Array = m.ArrayCollection.Single(); a.RaidLevel = RaidLevelDomain.RAID1; a.journalingDrive = Disk(m, 33); a.NewVolume = NewVolume("New", StripSizeDomain.SS64KB, 107374182400UL); }),
                Request(UpdateReasonDomain.VolumeCreateFromArray, "array", 10u, "raidLevel", managed_RaidLevel.MANAGED_RAID1, "journalingDrive", 33u, "volumeName", "New",
                    "stripSize", managed_StripSize.MANAGED_STRIPSIZE_64_SECTOR, "volumeSizeBytes", 107374182400UL, "raidWriteHole", managed_RaidWriteHole.MANAGED_WRITE_HOLE_OFF)),
            ["VolumeCreateFromDisksAction"] = Case(
                m => With(VolumeCreateFromDisksAction.Create(), a =>
                {
                    // The disks are added before SourceDisk is set, so the source can be one of
                    // them; the expected request lists disks 32 and 33 and source 32.
                    a.Disks.Add(Disk(m, 32));
                    a.Disks.Add(Disk(m, 33));
                    a.SourceDisk = a.Disks[0];
                    a.RaidLevel = RaidLevelDomain.RAID1;
                    // A size of 0 and the Distributed write-hole policy are expected to reach the
                    // driver unchanged, as volumeSizeBytes 0 and MANAGED_WRITE_HOLE_DISTRIBUTED.
                    a.NewVolume = With(NewVolume("Mirror", StripSizeDomain.SS64KB, 0), v => v.RaidWriteHole = RaidWriteHoleDomain.Distributed);
                }),
                Request(UpdateReasonDomain.VolumeCreateFromDisks, "disks", new uint[] { 32, 33 }, "source", 32u, "raidLevel", managed_RaidLevel.MANAGED_RAID1, "volumeName", "Mirror",
                    "stripSize", managed_StripSize.MANAGED_STRIPSIZE_64_SECTOR, "raidWriteHole", managed_RaidWriteHole.MANAGED_WRITE_HOLE_DISTRIBUTED, "volumeSizeBytes", 0UL)),
            ["VolumeInitializeAction"] = Case(
                m => With(VolumeInitializeAction.Create(), a => { a.Volume = Volume(m, "Volume0"); }),
                Request(UpdateReasonDomain.VolumeInitialize, "volume", 20u)),
            ["VolumeIrrtCreateAction"] = Case(
                m => With(VolumeIrrtCreateAction.Create(), a => { a.MasterDisk = Disk(m, 32); a.PartnerDisk = Disk(m, 33); a.NewVolume = NewVolume("Irrt", StripSizeDomain.SS64KB, 0); a.SyncSetting = IrrtSyncDomain.Manual; a.UseMasterAsSource = true; }),
                Request(UpdateReasonDomain.VolumeIrrtCreate, "partnerDisk", 33u, "masterDisk", 32u, "syncSetting", IrrtSyncDomain.Manual, "volumeName", "Irrt",
                    "stripSize", managed_StripSize.MANAGED_STRIPSIZE_64_SECTOR, "useMasterAsSource", true)),
            ["VolumeIrrtSyncAction"] = Case(
                m => With(VolumeIrrtSyncAction.Create(), a => { a.Volume = Volume(m, "Data"); }),
                Request(UpdateReasonDomain.VolumeIrrtSync, "volume", 21u)),
            ["VolumeIrrtMountPartnerAction"] = Case(
                m => With(VolumeIrrtMountPartnerAction.Create(), a => { a.Volume = Volume(m, "Data"); }),
                Request(UpdateReasonDomain.VolumeIrrtMountPartner, "volume", 21u)),
            ["VolumeIrrtUnMountPartnerAction"] = Case(
                m => With(VolumeIrrtUnMountPartnerAction.Create(), a => { a.Volume = Volume(m, "Data"); }),
                Request(UpdateReasonDomain.VolumeIrrtUnMountPartner, "volume", 21u)),
            ["VolumeIrrtSwapDisksAction"] = Case(
                m => With(VolumeIrrtSwapDisksAction.Create(), a => { a.Volume = Volume(m, "Data"); }),
                Request(UpdateReasonDomain.VolumeIrrtSwapDisks, "volume", 21u)),
            ["VolumeIrrtSetManualSyncAction"] = Case(
                m => With(VolumeIrrtSetManualSyncAction.Create(), a => { a.Volume = Volume(m, "Data"); }),
                Request(UpdateReasonDomain.VolumeIrrtSetManualSync, "volume", 21u)),
            ["VolumeIrrtSetAutomaticSyncAction"] = Case(
                m => With(VolumeIrrtSetAutomaticSyncAction.Create(), a => { a.Volume = Volume(m, "Data"); }),
                Request(UpdateReasonDomain.VolumeIrrtSetAutomaticSync, "volume", 21u)),
            ["VolumeNvcDisassociateAction"] = Case(
                m => With(VolumeNvcDisassociateAction.Create(), a => { a.Volume = Volume(m, "Data"); }),
                Request(UpdateReasonDomain.NvcDisassociate, "cacheVolume", 21u)),
            ["VolumeRenameAction"] = Case(
                m => With(VolumeRenameAction.Create(), a => { a.Volume = Volume(m, "Data"); a.NewName = "Renamed"; }),
                Request(UpdateReasonDomain.VolumeRename, "volume", 21u, "newName", "Renamed")),
            ["VolumeSetCacheModeAction"] = Case(
                m => With(VolumeSetCacheModeAction.Create(), a => { a.Volume = Volume(m, "Data"); a.CacheMode = NvcModeDomain.Performance; }),
                Request(UpdateReasonDomain.VolumeSetCacheMode, "volume", 21u, "cacheMode", NvcModeDomain.Performance)),
            ["VolumeSetCachePolicyAction"] = Case(
                m => With(VolumeSetCachePolicyAction.Create(), a => { a.Volume = Volume(m, "Data"); a.Policy = VolumeCachePolicyDomain.WriteThroughCache; }),
                Request(UpdateReasonDomain.VolumeSetCachePolicy, "volume", 21u, "policy", VolumeCachePolicyDomain.WriteThroughCache)),
            ["VolumeSetRwhPolicyAction"] = Case(
                m => With(VolumeSetRwhPolicyAction.Create(), a => { a.Volume = Volume(m, "Data"); a.Policy = RaidWriteHoleDomain.JournalingDrive; a.JournalingDriveHandle = Disk(m, 33); }),
                Request(UpdateReasonDomain.VolumeSetRwhPolicy, "volume", 21u, "policyRwh", RaidWriteHoleDomain.JournalingDrive, "disk", 33u)),
            ["VolumeVerifyAction"] = Case(
                m => With(VolumeVerifyAction.Create(), a => { a.Volume = Volume(m, "Data"); a.Repair = true; }),
                Request(UpdateReasonDomain.VolumeVerify, "volume", 21u, "repair", true)),
            ["VolumeCancelVerifyAction"] = Case(
                m => With(VolumeCancelVerifyAction.Create(), a => { a.Volume = Volume(m, "Volume0"); }),
                Request(UpdateReasonDomain.VolumeCancelVerify, "volume", 20u)),
        };
#pragma warning restore 612

        /// <summary>
        /// The builder takes the started model, so each case fetches the model's own controller,
        /// array, volume, disk and phy objects. Sizes in the expected requests are byte counts:
        /// 17179869184 is 16 × 1073741824 (16 GiB), 536870912000 is 500 GiB and 644245094400 is 600
        /// GiB. Entries no builder sets, such as "CanExpand" true, PhyRemove's "mode" false, the
        /// strip size and size in AddDisksToArray and RaidLevelModify, or the LakeTiny auto mode
        /// and gear, come from the action or the sample data, so changing the sample can break
        /// those cases.
        /// </summary>
        private static Tuple<Func<PsiSystemDataModel, PsiAction>, Dictionary<string, object>> Case(Func<PsiSystemDataModel, PsiAction> build, Dictionary<string, object> request)
        {
            return Tuple.Create(build, request);
        }

        /// <summary>Every action class of PSI, so a class without a case fails its test.</summary>
        public static IEnumerable<object[]> ActionClasses()
        {
            // Searches only the assembly that defines PsiAction; IsSubclassOf takes indirect
            // subclasses as well and leaves out PsiAction itself. Each class is reported by its
            // bare Name, wrapped in a one-item object[] as MemberData requires, so two classes
            // with the same name in different namespaces would share one Cases entry.
            return typeof(PsiAction).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(PsiAction))).Select(t => new object[] { t.Name });
        }

        [Theory]
        [MemberData(nameof(ActionClasses))]
        public void ProcessActionSendsTheRequestToTheDriver(string actionClass)
        {
            // The using block disposes this model before the next theory row starts its own.
            using (var model = TestSystem.Start(ActionSystem()))
            {
                // The indexer throws KeyNotFoundException for a class with no entry in Cases,
                // which is how a newly added action class fails here until a case is written for
                // it.
                var action = Cases[actionClass].Item1(model);

                // A true result is expected for every case; the false results are covered by the
                // unknown-handle and busy-driver facts below.
                Assert.True(PsiSystemDataModel.ProcessAction(action));

                // Assert.Single fails unless exactly one request was recorded and returns it;
                // Assert.Equal then compares keys and values, so an extra key, a missing key or a
                // value of another type fails the case.
                Assert.Equal(Cases[actionClass].Item2, Assert.Single(PsiDataSource.Requests));
                // The update is matched by its reason alone, so other updates already in the
                // collection, such as the data load, do not disturb it.
                Assert.Contains(model.UpdatesCollection, u => u.UpdateReason == action.Action);
            }
        }

        [Fact]
        public void AnIrrtVolumeLeftAtTheDefaultSyncSettingSendsNone()
        {
            using (var model = TestSystem.Start())
            {
                var action = VolumeIrrtCreateAction.Create();
                action.MasterDisk = Disk(model, 32);
                action.PartnerDisk = Disk(model, 33);
                action.NewVolume = NewVolume("Irrt", StripSizeDomain.SS64KB, 0);

                // Only ToDictionary is checked, with nothing sent; leaving SyncSetting unassigned
                // must omit the key entirely, whereas the VolumeIrrtCreate case sets Manual and
                // expects "syncSetting" in the request.
                Assert.DoesNotContain("syncSetting", action.ToDictionary().Keys);
            }
        }

        [Fact]
        public void AnInvalidActionIsRefusedBeforeTheDriver()
        {
            using (var model = TestSystem.Start())
            {
                var action = VolumeRenameAction.Create();
                action.Volume = Volume(model, "Data");
                // The '?' is what makes validation fail; the other fields are valid, as in the
                // VolumeRename case.
                action.NewName = "Bad?Name";

                // Validation failure surfaces as an exception out of ProcessAction, not as a false
                // return.
                Assert.Throws<PsiActionValidationException>(() => PsiSystemDataModel.ProcessAction(action));

                // No recorded request and no VolumeRename update show that the check ran before
                // anything reached the data source.
                Assert.Empty(PsiDataSource.Requests);
                Assert.DoesNotContain(model.UpdatesCollection, u => u.UpdateReason == UpdateReasonDomain.VolumeRename);
            }
        }

        [Fact]
        public void AHandleTheDriverLacksIsRecordedAsAnActionError()
        {
            using (var model = TestSystem.Start())
            {
                var action = CreateCacheAndDataVolume.Create();
                // The test relies on no disk of the sample having handle 99.
                action.FastDiskId = 99;

                // Unlike validation, an unknown handle gives a false return and an entry in
                // ErrorCollection instead of an exception.
                Assert.False(PsiSystemDataModel.ProcessAction(action));

                Assert.Empty(PsiDataSource.Requests);
                // Exactly one error must carry this action's reason, and its code must be the
                // unknown-handle code.
                var error = Assert.Single(model.ErrorCollection, e => e.ActionError == action.Action);
                Assert.Equal(PsiError.UnknownHandleErrorCode, error.ErrorCode);
                Assert.DoesNotContain(model.UpdatesCollection, u => u.UpdateReason == action.Action);
            }
        }

        [Fact]
        public void ABusyDriverRaisesPsiDriverBusy()
        {
            var busyEvents = 0;
            EventHandler<PsiDriverBusyEventArgs> onBusy = (sender, e) => busyEvents++;
            using (var model = TestSystem.Start())
            {
                // The Busy attribute goes on a second sample handed over after the model has
                // started, so the initial load ran normally and only the action meets the busy
                // driver.
                var busy = TestSystem.Sample();
                busy.Root.SetAttributeValue("Busy", "true");
                TestSystem.Use(busy);
                // PsiDriverBusy is static and outlives the model; the finally block removes the
                // handler even if ProcessAction throws, so it cannot keep counting in later tests.
                PsiSystemDataModel.PsiDriverBusy += onBusy;
                try
                {
                    Assert.False(PsiSystemDataModel.ProcessAction(RescanAction.Create()));
                }
                finally
                {
                    PsiSystemDataModel.PsiDriverBusy -= onBusy;
                }

                // One refused action must raise the event exactly once.
                Assert.Equal(1, busyEvents);
                Assert.Empty(PsiDataSource.Requests);
                // A busy refusal is recorded as an ordinary action error flagged IsBusyError,
                // keyed by the Rescan reason.
                Assert.True(Assert.Single(model.ErrorCollection, e => e.ActionError == UpdateReasonDomain.Rescan).IsBusyError);
            }
        }

        /// <summary>
        /// Starts the model with the test's simulator loaded (through the settings' indexer, as a
        /// program's .config would set them) and runs the test with it, polling suspended.
        /// </summary>
        private static void WithSimulator(XDocument system, Action<PsiSystemDataModel> test)
        {
            // The current values are kept so the finally block can restore them; setting through
            // the indexer changes them only in memory, as no Save is called, and restoring them
            // lets later tests start the model without the simulator.
            var settings = Properties.Settings.Default;
            var allowLoad = settings.AllowSimulatorLoad;
            var simulatorName = settings.SimulatorName;
            settings["AllowSimulatorLoad"] = true;
            settings["SimulatorName"] = "PSI.Tests.dll";
            // Application-domain data outlives each test, so a post-action name or veto flag left
            // by an earlier test is cleared here. The heard list must exist before the model
            // starts, because the initial load already calls PreLoad and PostLoad, and Hear casts
            // the stored value and adds to it.
            AppDomain.CurrentDomain.SetData(VetoingSimulator.PostActionKey, null);
            AppDomain.CurrentDomain.SetData(VetoingSimulator.VetoUpdateKey, null);
            AppDomain.CurrentDomain.SetData(VetoingSimulator.HeardKey, new List<string>());
            try
            {
                // The model starts only after the settings are changed, so the load that Start
                // performs finds the simulator.
                using (var model = TestSystem.Start(system))
                    test(model);
            }
            finally
            {
                settings["AllowSimulatorLoad"] = allowLoad;
                settings["SimulatorName"] = simulatorName;
            }
        }

        [Fact]
        public void TheSimulatorCanVetoAnAction()
        {
            WithSimulator(null, model =>
            {
                // ProcessAction still returns true when the simulator's PreAction refuses the
                // action.
                Assert.True(PsiSystemDataModel.ProcessAction(RescanAction.Create()));

                // Nothing reached the data source, yet PostAction ran and saw the request's "name"
                // entry, "Rescan".
                Assert.Empty(PsiDataSource.Requests);
                Assert.Equal("Rescan", AppDomain.CurrentDomain.GetData(VetoingSimulator.PostActionKey));
            });
        }

        [Fact]
        public void TheSimulatorHearsTheLoadAndEveryReload()
        {
            WithSimulator(null, model =>
            {
                var heard = (List<string>)AppDomain.CurrentDomain.GetData(VetoingSimulator.HeardKey);
                // The hooks' updateId matches the UpdateNumber the model records; the last
                // DataLoad is the one made by Start, and PreLoad must come before PostLoad.
                var load = model.UpdatesCollection.Last(u => u.UpdateReason == UpdateReasonDomain.DataLoad).UpdateNumber;
                Assert.Equal(new[] { "PreLoad " + load, "PostLoad " + load }, heard);

                // Clearing the list leaves only the hooks fired by the one poll below to compare.
                heard.Clear();
                TestSystem.Poll();
                // One poll must record exactly one DriverPoll update, whose number the update
                // hooks must report.
                var poll = model.UpdatesCollection.Single(u => u.UpdateReason == UpdateReasonDomain.DriverPoll).UpdateNumber;
                Assert.Equal(new[] { "PreUpdate " + poll, "PostUpdate " + poll }, heard);
            });
        }

        [Fact]
        public void ASimulatorRefusingAnUpdateLeavesTheDataAsTheyWere()
        {
            var system = TestSystem.Sample();
            WithSimulator(system, model =>
            {
                // The XElement copy constructor copies the first Volume with all its child
                // elements; only handle and name change, giving a distinct volume 22, "Scratch",
                // with otherwise valid fields.
                var added = new XElement(system.Root.Element("Volumes").Element("Volume"));
                added.Element("volumeHandle").Value = "22";
                added.Element("volumeName").Value = "Scratch";
                system.Root.Element("Volumes").Add(added);
                // The changed document is handed to the data source again, and the veto is
                // switched on only now, after the initial load has already passed.
                TestSystem.Use(system);
                AppDomain.CurrentDomain.SetData(VetoingSimulator.VetoUpdateKey, true);

                TestSystem.Poll();

                // After the refused poll the model must still list only the two sample volumes, in
                // their order, and record no DriverPoll update.
                Assert.Equal(new[] { "Volume0", "Data" }, model.VolumeCollection.Select(v => v.Volume).ToArray());
                Assert.DoesNotContain(model.UpdatesCollection, u => u.UpdateReason == UpdateReasonDomain.DriverPoll);
            });
        }
    }

    /// <summary>
    /// The simulator plug-in the model loads from this assembly: it vetoes every action, and every
    /// update while VetoUpdateKey is set, and notes what it hears in the application domain's data
    /// (the model may load a second copy of this type, so its own statics are not shared).
    /// </summary>
    public class VetoingSimulator : IProvideSimulation
    {
        public const string PostActionKey = "PSI.Tests.VetoingSimulator.PostAction";
        public const string VetoUpdateKey = "PSI.Tests.VetoingSimulator.VetoUpdate";
        public const string HeardKey = "PSI.Tests.VetoingSimulator.Heard";

        /// <summary>
        /// Records "hook updateId", for example "PreUpdate 7" for update 7, in the shared list,
        /// which must hold a List&lt;string&gt; or the cast and Add throw.
        /// </summary>
        private static bool Hear(string hook, int updateId)
        {
            ((List<string>)AppDomain.CurrentDomain.GetData(HeardKey)).Add(hook + " " + updateId);
            // Lets the load or update through only while VetoUpdateKey holds nothing; any stored
            // value, even false, refuses it.
            return AppDomain.CurrentDomain.GetData(VetoUpdateKey) == null;
        }

        /// <summary>
        /// Accepts every start; the snapshot object is not kept.
        /// </summary>
        public bool Start(ITakeSnapshots dataCamera) { return true; }

        public void End() { }

        public bool PreAction(Dictionary<string, object> actionRequest, DataSet dataset, int updateId) { return false; }

        public void PostAction(Dictionary<string, object> actionRequest, DataSet dataset, int updateId)
        {
            // Stores the request's "name" entry, which for RescanAction is "Rescan", for
            // TheSimulatorCanVetoAnAction to read back.
            AppDomain.CurrentDomain.SetData(PostActionKey, actionRequest["name"]);
        }

        /// <summary>
        /// PreLoad goes through Hear as well, so setting VetoUpdateKey before a load would refuse
        /// that load too.
        /// </summary>
        public bool PreLoad(DataSet dataset, int updateId) { return Hear("PreLoad", updateId); }

        /// <summary>
        /// The post hooks record what they hear but have nothing to return, so VetoUpdateKey has no
        /// effect on them.
        /// </summary>
        public void PostLoad(DataSet dataset, int updateId) { Hear("PostLoad", updateId); }

        public bool PreUpdate(DataSet dataset, int updateId) { return Hear("PreUpdate", updateId); }

        public void PostUpdate(DataSet dataset, int updateId) { Hear("PostUpdate", updateId); }
    }
}
