/*
 * Checks that each DirectActions call either turns the driver's answer into a model value or
 * records exactly one command with the expected name and arguments. The driver answers come from
 * the sample system. The constructor installs that system and empties PsiDirectAction.Requests
 * before each test. AssertCommand then reads back the single recorded request, so argument types
 * count: the int 32 passed to ClaimDisk must come back as 32u. The last two tests show that an
 * unknown handle fails before anything is sent. Depending on the call, that failure arrives as
 * MwError or as PsiError.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using PsiData;
using StorageCommon;
using Xunit;

namespace PSI.Tests
{
    /// <summary>
    /// DirectActions against the stand-in's sample system: controller 1 (SCSI host 2), array 10,
    /// volumes 20-21, disks 30-33 (drive numbers 0-3; 30 and 31 in the array), phys 40-43 at
    /// targets 0-3 of host 2, NGSA pair 32/33.
    /// </summary>
    public class DirectActionsTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so this setup runs before each one and no
        /// test sees another's data or requests.
        /// </summary>
        public DirectActionsTests()
        {
            // A test that needs different driver data builds its own document and installs it
            // after this default.
            TestSystem.Use(TestSystem.Sample());
            // Without this, requests from earlier tests would stay in the list and the Single call
            // in AssertCommand would throw.
            PsiDirectAction.Requests.Clear();
        }

        /// <summary>
        /// Compares the recorded "name" entry, then every other value in enumeration order against
        /// the arguments. Boxed values compare by type and value, so 2 and 2u do not match.
        /// </summary>
        private static void AssertCommand(string name, params object[] arguments)
        {
            // Single also asserts that exactly one command was sent; zero or two requests fail
            // here.
            var request = PsiDirectAction.Requests.Single();
            Assert.Equal(name, request["name"]);
            Assert.Equal(arguments, request.Where(x => x.Key != "name").Select(x => x.Value).ToArray());
        }

        [Fact]
        public void CheckIfDiskNgsaValidConvertsTheDiskStatus()
        {
            // Disk 32 is half of the NGSA pair, and asking about it as a concatenation member
            // gives Valid.
            Assert.Equal(NgsaDiskValidStatusDomain.Valid,
                DirectActions.CheckIfDiskNgsaValid(32, NgsaDiskConcatenationMemberDomain.NgsaDiskConcatenationMember));
        }

        [Fact]
        public void CheckIfDiskPairNgsaValidConvertsThePairStatus()
        {
            // Passing disks 32 and 33 together gives the pair status Valid.
            Assert.Equal(NgsaDiskPairStatusDomain.Valid, DirectActions.CheckIfDiskPairNgsaValid(32, 33));
        }

        [Fact]
        public void GetVolumeMigrationRangeAnswersTheDriverRange()
        {
            // Edits a fresh copy of the sample so that only this test sees the value 120 in
            // VolumeMigrationRange.
            var doc = TestSystem.Sample();
            doc.Root.Element("VolumeMigrationRange").Value = "120";
            TestSystem.Use(doc);

            // The stored text "120" must come back as the unsigned value 120u.
            Assert.Equal(120u, DirectActions.GetVolumeMigrationRange());
        }

        [Fact]
        public void ClaimDiskSendsTheDisk()
        {
            DirectActions.ClaimDisk(32);

            // The literal 32 is recorded as the uint 32u, so the call converts the disk number
            // before sending it.
            AssertCommand("ClaimDisk", 32u);
        }

        [Fact]
        public void ValSetReadPatrolUnitSendsItsArguments()
        {
            DirectActions.ValSetReadPatrolUnit(2, 0, 64UL);

            // Here the first two arguments stay ints and the last stays a ulong, so each parameter
            // keeps its own type.
            AssertCommand("ValSetReadPatrolUnit", 2, 0, 64UL);
        }

        /// <summary>
        /// Each row holds a command name and the method expected to send it. The theory below
        /// therefore runs four times, once for each row.
        /// </summary>
        public static IEnumerable<object[]> DiskCommands()
        {
            yield return new object[] { "ValSetDiskAsFailed", new Action<uint>(DirectActions.ValSetDiskAsFailed) };
            yield return new object[] { "ValSetDiskAsOffline", new Action<uint>(DirectActions.ValSetDiskAsOffline) };
            yield return new object[] { "ValSetDiskAsOnline", new Action<uint>(DirectActions.ValSetDiskAsOnline) };
            yield return new object[] { "ValSetDiskSmartEvent", new Action<uint>(DirectActions.ValSetDiskSmartEvent) };
        }

        [Theory]
        [MemberData(nameof(DiskCommands))]
        public void ValSetDiskCommandsSendTheDisk(string name, Action<uint> command)
        {
            // Disk 31 is an array member, but any known disk would show the same pass-through.
            command(31);

            AssertCommand(name, 31u);
        }

        [Fact]
        public void ValUnlockDiskEventSendsThePassword()
        {
            // The text and the flag must reach the request unchanged, after the disk number.
            DirectActions.ValUnlockDiskEvent(31, "secret", true);

            AssertCommand("ValUnlockDiskEvent", 31u, "secret", true);
        }

        [Fact]
        public void ValToggleCoalescerPolicySendsTheValue()
        {
            DirectActions.ValToggleCoalescerPolicy(2, 1, 1u);

            AssertCommand("ValToggleCoalescerPolicy", 2, 1, 1u);
        }

        [Fact]
        public void ValGetRdpDictDisksConvertsTheDisksWithTheirArray()
        {
            // Disks 30 and 31 carry the array's name and the two disks outside it carry null.
            // Index 2 is disk 32, which is reported as PassThru.
            var disks = DirectActions.ValGetRdpDictDisks();

            Assert.Equal(new uint[] { 30, 31, 32, 33 }, disks.Select(x => x.DeviceID));
            Assert.Equal(new[] { "Array_0000", "Array_0000", null, null }, disks.Select(x => x.Array));
            Assert.Equal(DiskUsageDomain.PassThru, disks[2].Usage);
        }

        [Fact]
        public void ValGetRdpDictEndDevicesConvertsTheEndDevices()
        {
            var endDevices = DirectActions.ValGetRdpDictEndDevices();

            Assert.Equal(new uint[] { 30, 31, 32, 33 }, endDevices.Select(x => x.DeviceID));
            // Controller handle 1 is named Controller0, so every end device names that controller.
            Assert.All(endDevices, x => Assert.Equal("Controller0", x.Controller));
            Assert.All(endDevices, x => Assert.Equal(EndDeviceTypeDomain.Disk, x.EndDeviceType));
        }

        [Fact]
        public void ValGetIsmDisksConvertsTheDisksWithTheirArray()
        {
            // Controller handle 1 gives the same four disks. Disk 30, at index 0, is an array
            // member in the Normal state.
            var disks = DirectActions.ValGetIsmDisks(1);

            Assert.Equal(new uint[] { 30, 31, 32, 33 }, disks.Select(x => x.DeviceID));
            Assert.Equal(new[] { "Array_0000", "Array_0000", null, null }, disks.Select(x => x.Array));
            Assert.Equal(DiskUsageDomain.ArrayMember, disks[0].Usage);
            Assert.Equal(DiskStateDomain.Normal, disks[0].State);
        }

        [Fact]
        public void ValGetIsmEndDevicesConvertsTheEndDevices()
        {
            var endDevices = DirectActions.ValGetIsmEndDevices(1);

            Assert.Equal(new uint[] { 30, 31, 32, 33 }, endDevices.Select(x => x.DeviceID));
            Assert.All(endDevices, x => Assert.Equal("Controller0", x.Controller));
        }

        [Fact]
        public void ValGetIsmVolumesConvertsTheVolumesWithTheirArray()
        {
            var volumes = DirectActions.ValGetIsmVolumes();

            // Volume 20 is Volume0 and volume 21 is Data; both belong to Array_0000.
            Assert.Equal(new[] { "Volume0", "Data" }, volumes.Select(x => x.Volume));
            Assert.All(volumes, x => Assert.Equal("Array_0000", x.Array));
            Assert.Equal(StripSizeDomain.SS128KB, volumes[0].StripSize);
            Assert.True(volumes[1].IsNvCache);
        }

        [Fact]
        public void ValGetIsmArraysConvertsTheArrays()
        {
            // Assert.Single returns the lone array, so its fields can be checked directly.
            var array = Assert.Single(DirectActions.ValGetIsmArrays(1));

            Assert.Equal(10u, array.ArrayID);
            Assert.Equal("Array_0000", array.Array);
            Assert.Equal(ArrayStateDomain.Stable, array.ArrayState);
        }

        [Fact]
        public void DiskSetCacheBufferFlushSettingSendsTheDriveNumber()
        {
            // Drive number 2 is disk 32, and it is sent as 2u together with the flag.
            DirectActions.DiskSetCacheBufferFlushSetting(2, true);

            AssertCommand("DiskSetCacheBufferFlushSetting", 2u, true);
        }

        [Fact]
        public void DiskSetWriteCachingPolicySettingSendsTheDriveNumber()
        {
            // Drive number 3 is disk 33.
            DirectActions.DiskSetWriteCachingPolicySetting(3, false);

            AssertCommand("DiskSetWriteCachingPolicySetting", 3u, false);
        }

        [Fact]
        public void GetIsRTD3HotEnabledByScsiIdAnswersThePhy()
        {
            // Phy 42: host 2, target 2 (host in the low byte, then bus, target, lun).
            Assert.True(DirectActions.GetIsRTD3HotEnabled(0x00020002u));
        }

        [Fact]
        public void GetIsRTD3HotEnabledByAddressPacksTheAddress()
        {
            // With host 2, bus 0, target 3 and lun 0, the id packs to 0x00030002, which is phy 43.
            Assert.True(DirectActions.GetIsRTD3HotEnabled(2, 0, 3, 0));
        }

        [Fact]
        public void GetPmInterfaceValuesByScsiIdSplitsTheId()
        {
            int interfacePm, transitions;
            // The id 0x00020002 is phy 42, whose recorded values are 2 and 1.
            DirectActions.GetPmInterfaceValues(out interfacePm, out transitions, 0x00020002u);

            Assert.Equal(2, interfacePm);
            Assert.Equal(1, transitions);
        }

        [Fact]
        public void GetPmInterfaceValuesByAddressAnswersThePhy()
        {
            int interfacePm, transitions;
            // Host 2, bus 0, target 1 is phy 41, whose recorded values are 1 and 3.
            DirectActions.GetPmInterfaceValues(out interfacePm, out transitions, 2, 0, 1, 0);

            Assert.Equal(1, interfacePm);
            Assert.Equal(3, transitions);
        }

        [Fact]
        public void UnknownHandleSurfacesAsMwErrorWhereWrapped()
        {
            // Handle 99 is not in the sample. These two calls report the failure as MwError, and
            // each message includes the handle.
            var arraysError = Assert.Throws<MwError>(() => DirectActions.ValGetIsmArrays(99));
            var flushError = Assert.Throws<MwError>(() => DirectActions.DiskSetCacheBufferFlushSetting(99, true));

            Assert.Contains("99", arraysError.Message);
            Assert.Contains("99", flushError.Message);
            // The lookup fails before any command is recorded.
            Assert.Empty(PsiDirectAction.Requests);
        }

        [Fact]
        public void UnknownHandleSurfacesAsPsiErrorWhereNotWrapped()
        {
            // These calls let the underlying PsiError through unchanged.
            Assert.Throws<PsiError>(() => DirectActions.ClaimDisk(99));
            Assert.Throws<PsiError>(() => DirectActions.CheckIfDiskNgsaValid(99, NgsaDiskConcatenationMemberDomain.NgsaDiskConcatenationStandalone));
            Assert.Empty(PsiDirectAction.Requests);
        }
    }
}
