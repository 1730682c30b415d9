/*
 * Checks PsiSystemDataModel from end to end over XML system descriptions. The tests cover the
 * first load into every collection and table, polls that add, remove or keep rows, and poll
 * failures reported through PsiOutOfBandError. They also cover snapshots refused as a whole, the
 * locking rules, every IDataTableUpdater, and the helper types PollingManager, ConcurrentList and
 * StorageState. A test edits its XDocument, installs it with TestSystem.Use and runs one poll with
 * TestSystem.Poll, so a change becomes visible only after that poll. Static event handlers and the
 * static polling settings are restored in finally blocks, so one test cannot leak into another.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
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
            // The constructor used on the next line copies the first controller in full. The edits
            // below therefore change only the copy.
            var system = TestSystem.Sample();
            var second = new XElement(system.Root.Element("Controllers").Element("Controller"));
            // Handle 3 and host 3 keep the copy from clashing with controller handle 1 on host 2.
            // The raidInfoHandle is left alone, so both controllers share one RAID info.
            second.Element("controllerHandle").Value = "3";
            second.Element("controllerName").Value = "Controller1";
            second.Element("controllerType").Value = "MANAGED_CONTROLLERTYPE_VMD";
            second.Element("controllerAddress").Element("scsiAddress").Element("host").Value = "3";
            system.Root.Element("Controllers").Add(second);
            return system;
        }

        private static XElement Volume(XDocument system, string name)
        {
            // Single throws if the name is missing or appears twice.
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
                // The types are sorted because the order of the collection is not being tested.
                Assert.Equal(new[] { ControllerDomain.AHCI, ControllerDomain.VMD }, model.ControllerCollection.Select(c => c.ControllerType).OrderBy(t => t).ToArray());
                // Each controller contributes 25 features, so two controllers give 50.
                Assert.Equal(25 * 2, model.ControllerFeatureCollection.Count());
                // Distinct is needed because both controllers carry the same RAID info, so each
                // type appears once per controller.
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
                // The table name is the assertion message, so a failure names the empty table.
                foreach (var table in new[] { "LakeTiny", "NGSA", "NgsaDiskPair", "Zpodd", "ValControllerConfiguration", "ValControllerAhciInformation", "ValDevicePartitionTable", "ValDiskIdentifyData", "ValEndDeviceDict", "ValAhciControllerDict" })
                    Assert.True(Rows(model, table) > 0, table);
                Assert.Empty(model.ErrorCollection);
                Assert.Contains(UpdateReasonDomain.DriverUpdate, model.UpdateReasonValues);
            }
        }

        [Fact]
        public void APollPicksUpTheDriversChangesAndTellsTheCaller()
        {
            // The document is kept so that it can be edited after the model has loaded it.
            var system = TestSystem.Sample();
            using (var model = TestSystem.Start(system))
            {
                var changes = new List<PsiSystemDataChangedEventArgs>();
                EventHandler<PsiSystemDataChangedEventArgs> handler = (sender, e) => changes.Add(e);
                // The event is static, so the handler is removed in finally to avoid collecting
                // events from later tests.
                PsiSystemDataModel.PsiSystemDataChanged += handler;
                var deleting = new List<string>();
                // Records which volume rows the poll deletes.
                model.VolumeTable.RowDeleting += (sender, e) => deleting.Add((string)e.Row["Volume"]);
                try
                {
                    // Scratch is a copy of Data under the new handle 22. Volume0 is removed, so
                    // the poll must add one row and delete one row.
                    var added = new XElement(Volume(system, "Data"));
                    added.Element("volumeHandle").Value = "22";
                    added.Element("volumeName").Value = "Scratch";
                    system.Root.Element("Volumes").Add(added);
                    Volume(system, "Volume0").Remove();
                    // The edited document has to be installed before Poll, or the poll reads the
                    // old system.
                    TestSystem.Use(system);

                    TestSystem.Poll();
                }
                finally
                {
                    PsiSystemDataModel.PsiSystemDataChanged -= handler;
                }

                Assert.Equal(new[] { "Data", "Scratch" }, model.VolumeCollection.Select(v => v.Volume).ToArray());
                // Only Volume0 is deleted. Data survives the poll rather than being deleted and
                // added back.
                Assert.Equal(new[] { "Volume0" }, deleting);
                var change = changes.Last(e => e.UpdateReason == "DriverPoll");
                // The DriverPoll event carries the newest update number. Its update row has an end
                // time, so that update was closed.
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
                // The failing poll takes the next update number after the load.
                var pollNumber = model.UpdatesCollection.Max(u => u.UpdateNumber) + 1;
                var errors = new List<PsiOutOfBandErrorEventArgs>();
                EventHandler<PsiOutOfBandErrorEventArgs> handler = (sender, e) => errors.Add(e);
                PsiSystemDataModel.PsiOutOfBandError += handler;
                try
                {
                    // A copy of an end device is given handle 39 and points at controller 99,
                    // which does not exist. Reading it during the poll throws a
                    // NullReferenceException.
                    var orphan = new XElement(system.Root.Element("EndDevices").Element("EndDevice"));
                    orphan.Element("endDeviceHandle").Value = "39";
                    orphan.Element("controllerHandle").Value = "99";
                    system.Root.Element("EndDevices").Add(orphan);
                    TestSystem.Use(system);

                    TestSystem.Poll();
                }
                finally
                {
                    PsiSystemDataModel.PsiOutOfBandError -= handler;
                }

                var error = Assert.Single(errors);
                Assert.IsType<NullReferenceException>(error.Exception);
                // The error is recorded in the model as well as raised as an event.
                Assert.Equal("Exception in pollWorking_DoWork()", model.ErrorCollection.Single().Error);
                Assert.Equal(pollNumber, error.UpdateNumber);
            }
        }

        [Fact]
        public void APollOfAnUnchangedSystemKeepsEveryRowAsItWas()
        {
            var system = TestSystem.Sample();
            // With an invalid RAID info handle the controller has no RAID info, and later checks
            // show that MaxDisksPerArray stays null.
            system.Root.Element("Controllers").Element("Controller").Element("raidInfoHandle").Value = InvalidHandle.Value.ToString();
            using (var model = TestSystem.Start(system))
            {
                var load = model.UpdatesCollection.Max(u => u.UpdateNumber);
                // Takes a row count for every table before the poll, for comparison afterwards.
                var rows = model.DataSet.Tables.Cast<DataTable>().ToDictionary(t => t.TableName, t => t.Rows.Count);

                TestSystem.Poll();

                Assert.Empty(model.ErrorCollection);
                Assert.Equal("Controller0", model.ControllerCollection.Single().Controller);
                Assert.Null(model.ControllerCollection.Single().MaxDisksPerArray);
                foreach (DataTable table in model.DataSet.Tables)
                {
                    // Updates is skipped because the poll adds its own row there.
                    if (table.TableName == "Updates")
                        continue;
                    Assert.True(rows[table.TableName] == table.Rows.Count, table.TableName);
                    // No row may carry an update number newer than the load; a larger number would
                    // mean the poll rewrote an unchanged row. IsNull comes first because a DBNull
                    // value cannot be cast to int.
                    Assert.False(table.Columns.Contains("UpdateNumber") && table.Rows.Cast<DataRow>().Any(r => !r.IsNull("UpdateNumber") && (int)r["UpdateNumber"] > load), table.TableName);
                }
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
                    // The first call runs while polling is suspended, as TestSystem leaves it. The
                    // second runs with suspension lifted but the polling rate set to Off. Neither
                    // call may add an update.
                    PsiSystemDataModel.pollWorker_DoWork();
                    PsiSystemDataModel.PollingRate = PsiPollingRate.Off;
                    PsiSystemDataModel.PollingSuspended = false;
                    PsiSystemDataModel.pollWorker_DoWork();
                }
                finally
                {
                    // Restores the suspended state and the default rate that the other tests
                    // expect.
                    PsiSystemDataModel.PollingSuspended = true;
                    PsiSystemDataModel.PollingRate = PsiPollingRate.Default;
                }
                Assert.Equal(updates, model.UpdatesCollection.Count());
            }
        }

        [Fact]
        public void AnUnreadableDataFileIsRecordedAsAnError()
        {
            // A root element that is not a system description makes the data file unreadable.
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
            // Handle 99 points at RAID info that does not exist. The whole snapshot is refused, so
            // even the unrelated volumes stay empty.
            system.Root.Element("Controllers").Element("Controller").Element("raidInfoHandle").Value = "99";
            using (var model = TestSystem.Start(system))
            {
                Assert.Contains("Cannot find RaidInfo for Controller Controller0", model.ErrorCollection.Single().ErrorMessage);
                Assert.Empty(model.ControllerCollection);
                Assert.Empty(model.VolumeCollection);
            }

            system = TestSystem.Sample();
            // Making RAID0's first supported migration target RAID0 again creates a migration from
            // a level to itself, which the load rejects.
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
                // A second Lock while the model is locked throws instead of waiting.
                Assert.Throws<DataLockException>(() => model.Lock());
                // A lock the model never handed out does not unlock it; Unlock returns false and
                // the original lock still holds.
                Assert.False(model.Unlock(new DataLock()));
                Assert.True(model.IsLockedWith(dataLock));
                Assert.True(model.Unlock(dataLock));
                Assert.False(model.IsLocked);

                var tableLock = new DataLock();
                // LockWith locks the model with a caller-made lock and extends it to the tables,
                // as the VolumeTable checks show.
                model.LockWith(ref tableLock);
                Assert.True(model.VolumeTable.IsLockedWith(tableLock));
                // A locked table refuses to delete rows.
                Assert.Throws<DataLockException>(() => model.VolumeTable.Rows[0].Delete());
                Assert.True(model.Unlock(tableLock));
                Assert.False(model.VolumeTable.IsLocked);
            }

            // A standalone domain table follows the same rules: while unlocked, deleting a row
            // raises RowDeleting with value A, and once locked, deleting throws.
            var domain = PsiDomainTable.Create("TestDomain", "Value", typeof(string));
            domain.Rows.Add("A", null);
            domain.Rows.Add("B", null);
            var deleting = new List<object>();
            domain.RowDeleting += (sender, e) => deleting.Add(e.Row["Value"]);
            domain.Rows[0].Delete();
            Assert.Equal(new object[] { "A" }, deleting);
            domain.Lock();
            Assert.Throws<DataLockException>(() => domain.Rows[0].Delete());
        }

        [Fact]
        public void EveryTableUpdaterReturnsTheRowsItAdds()
        {
            using (var model = TestSystem.Start())
            {
                // Clone copies the schema without rows. Turning off constraint checks lets each
                // updater add rows without the related rows they refer to.
                var data = model.DataSet.Clone();
                data.EnforceConstraints = false;
                Dictionary<int, object> state;
                Assert.True(new PsiDataSource().GetSystemState(out state));

                // Reflection finds every class in the assembly that implements IDataTableUpdater.
                // Each one needs a parameterless constructor so that Activator can create it.
                foreach (var type in typeof(IDataTableUpdater).Assembly.GetTypes().Where(t => t.IsClass && typeof(IDataTableUpdater).IsAssignableFrom(t)))
                {
                    var updater = (IDataTableUpdater)Activator.CreateInstance(type);
                    var rows = updater.UpdateDataTable(1, data, state).ToList();
                    // Every updater must return at least one row and only rows of its own table;
                    // the type name identifies the updater that fails.
                    Assert.True(rows.Count > 0 && rows.All(r => r != null && r.Table.TableName == updater.TableNameInstance), type.Name);
                }
                // NGSA and signature features are checked on their own because their methods need
                // extra arguments taken from the state.
                var ngsa = new NGSAData { UpdateNumber = 1 };
                ngsa.SetID("Controller0");
                Assert.NotNull(Assert.Single(ngsa.CreateUpdateNgsaData(state.Values.OfType<managed_NgsaInfo>().Single(), null, data)));
                var controller = state.Values.OfType<managed_ControllerInfo>().Single();
                Assert.DoesNotContain(null, new SignatureFeatureData { Controller = controller.controllerName, UpdateNumber = 1 }.CreateUpdateSignatureFeatures(controller, data));
            }
        }

        [Fact]
        public void AStorageFilterReadFromItsRowCanBeWrittenBack()
        {
            // Builds only the columns and key that StorageFilterData uses, with one row whose
            // update number is 7.
            var data = new DataSet();
            var table = data.Tables.Add(StorageFilterData.TableName);
            table.Columns.Add("Feature", typeof(string));
            table.Columns.Add("IsPresent", typeof(bool));
            table.Columns.Add("UpdateNumber", typeof(int));
            table.PrimaryKey = new[] { table.Columns["Feature"] };
            table.Rows.Add(default(StorageFilterDomain).ToString(), true, 7);

            // A value read from the row is changed and written back into the same data set.
            new StorageFilterData(table.Rows[0]) { IsPresent = false }.CreateOrUpdate(data);

            Assert.False((bool)table.Rows[0]["IsPresent"]);
            // Writing back keeps the row's update number of 7.
            Assert.Equal(7, table.Rows[0]["UpdateNumber"]);
        }

        [Fact]
        public void PollingGoesOnAfterAPollThatThrowsAndStopsOnStop()
        {
            var polls = 0;
            // The first call throws. The manager must keep calling at 10 ms intervals anyway.
            var manager = new PollingManager(() =>
            {
                if (Interlocked.Increment(ref polls) == 1)
                    throw new InvalidOperationException();
            }, TimeSpan.FromMilliseconds(10));
            manager.Start();
            // SpinUntil waits up to 5000 ms for the second call and returns false if it never
            // comes.
            Assert.True(SpinWait.SpinUntil(() => Volatile.Read(ref polls) >= 2, 5000));
            manager.Stop();
            // The first pause lets any call already running finish. The count must then stay the
            // same over a second pause.
            Thread.Sleep(100);
            var stopped = Volatile.Read(ref polls);
            Thread.Sleep(100);
            Assert.Equal(stopped, Volatile.Read(ref polls));
        }

        [Fact]
        public void RemoveAtOutsideAConcurrentListThrows()
        {
            var list = new ConcurrentList<int>(new[] { 1 });
            // Index 1 is past the end of a one-item list, so it throws, while index 0 removes the
            // only item.
            Assert.Throws<ArgumentOutOfRangeException>(() => list.RemoveAt(1));
            list.RemoveAt(0);
            Assert.Equal(0, list.Count);
        }

        [Fact]
        public void StorageStateKeepsTheWorstStatusAndEveryDegradedElement()
        {
            // The root takes the worst status among the elements added to it, which is Error. Both
            // the Error and Warning elements count as degraded, giving 2.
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
