/*
 * Keeps one process-wide ADO.NET data set that mirrors the storage driver's system state, and runs
 * its start, stop and reloads. Every change goes through an update bracket: StartUpdate takes the
 * data set's update permission, and EndUpdate or CancelUpdate commits or rolls back and gives it
 * back. A -1 from StartUpdate means no update was opened. Two background loops drive reloads: a
 * PollingManager calls pollWorker_DoWork at the chosen interval, and a PollWorker waits on driver
 * events. Stop and the event-driven reload share a lock, so the simulator is never ended while a
 * reload is running.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using PsiData;

namespace PSI
{
    /// <summary>
    /// Start and stop of the model, the update bracket and the load of the driver's system state.
    /// </summary>
    public partial class PsiSystemDataModel : ILockForChanges, IDisposable
    {
        private const string CounterCategory = "PSI";
        /// <summary>
        /// Upper bound on each driver-event wait, so the event loop checks for cancellation at
        /// least this often.
        /// </summary>
        private const int EventWaitTimeoutMs = 1000;

        /// <summary>
        /// Held around each event-driven reload and around the teardown in Stop, so the two never
        /// overlap.
        /// </summary>
        private static readonly object _pollworkerLock = new object();
        private static readonly object startUpdateLock = new object();
        /// <summary>
        /// Filled by EndUpdate with the pending changes of each committed update; the queue is
        /// thread-safe because updates can end on the worker threads.
        /// </summary>
        private static readonly ConcurrentQueue<ChangesDataTable> _staticChangePackets = new ConcurrentQueue<ChangesDataTable>();
        private static readonly int _updateNumberBase = 1;

        private static PsiDataSet _staticSystemDataSet;
        private static PsiDataSource _staticDataSource;
        private static IProvideSimulation _simulationProvider;
        private static ITakeSnapshots _snapshotProvider;
        private static PollingManager _pollingManager;
        private static PollWorker _pollWorker;
        private static PsiPollingRate _pollingSpeed = PsiPollingRate.Default;
        /// <summary>
        /// Cached milliseconds for _pollingSpeed; the setter below keeps the two in step.
        /// </summary>
        private static int _pollingRateMs = PollingIntervalMs(PsiPollingRate.Default);

        private static PerformanceCounter DriverBusyCount;
        private static PerformanceCounter DriverErrorCount;
        private static PerformanceCounter PendingSnapshotCount;

        public static event EventHandler<PsiDriverBusyEventArgs> PsiDriverBusy;
        public static event EventHandler<PsiOutOfBandErrorEventArgs> PsiOutOfBandError;
        public static event EventHandler<PsiSystemDataChangedEventArgs> PsiSystemDataChanged;

        /// <summary>
        /// Initializing during Start and after Stop, Ready after a complete load, Error if Start
        /// threw. The event loop reloads only while Ready.
        /// </summary>
        public static DataModelReadiness Readiness { get; private set; }

        public static bool Ready { get { return Readiness == DataModelReadiness.Ready; } }

        public static bool PollingSuspended { get; set; }

        public static bool PollWorkerActive { get; private set; }

        /// <summary>
        /// Every instance shares the same static data set, so a lock taken through one instance is
        /// seen by all of them.
        /// </summary>
        public PsiDataSet DataSet { get { return _staticSystemDataSet; } }

        /// <summary>
        /// Setting the rate restarts a running poll at the new interval; Off keeps the loop but
        /// every poll returns at once.
        /// </summary>
        public static PsiPollingRate PollingRate
        {
            get { return _pollingSpeed; }
            set
            {
                _pollingSpeed = value;
                _pollingRateMs = PollingIntervalMs(value);
                // A manager exists only between Start and Stop, so a rate set before Start is just
                // stored and picked up when Start begins polling.
                if (_pollingManager != null)
                    StartPolling();
            }
        }

        /// <summary>
        /// Builds the data set, loads the driver's system into it and starts polling and the
        /// driver's event watch.
        /// </summary>
        public static PsiSystemDataModel Start()
        {
            // Tears down the workers of any earlier Start, so calling Start twice never leaves two
            // pollers running.
            Stop();
            Readiness = DataModelReadiness.Initializing;
            try
            {
                var dataset = PsiDataSet.Create("PsiSystemData");
                CreateDomainTables(dataset);
                CreateDataTables(dataset);
                CreateAdditionalConstraints(dataset);
                // Accepting here makes the empty schema the baseline, so the first change packet
                // holds only loaded rows.
                dataset.AcceptChanges();
                _staticSystemDataSet = dataset;
                _staticDataSource = new PsiDataSource();

                DriverBusyCount = CreateCounter("DriverBusyCount");
                DriverErrorCount = CreateCounter("DriverErrorCount");
                PendingSnapshotCount = CreateCounter("PendingSnapshotCount");

                // Base data gets its own DataLoad update, so it is committed before the simulator
                // model and the driver data are loaded on top of it.
                var updateId = StartUpdate(UpdateReasonDomain.DataLoad);
                LoadBaseData(dataset, updateId);
                EndUpdate(updateId);
                LoadSimulatorModel();
                // The DataLoad reason makes UpdateDriverData call the simulator's PreLoad and
                // PostLoad rather than PreUpdate and PostUpdate.
                LoadDriverData(UpdateReasonDomain.DataLoad);
                // Set before the workers start, so the event loop's Ready check passes from its
                // first signal.
                Readiness = DataModelReadiness.Ready;
            }
            catch (Exception exception)
            {
                Readiness = DataModelReadiness.Error;
                RecordExceptionInEventLog(exception);
                // On failure nothing is started and the caller gets the exception; Readiness stays
                // Error until the next Start or Stop.
                throw;
            }

            StartPolling();
            _pollWorker = new PollWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
            _pollWorker.DoWork += eventWorker_DoWork;
            _pollWorker.ProgressChanged += pollWorker_ProgressChanged;
            _pollWorker.RunWorkerCompleted += pollWorker_RunWorkerCompleted;
            // The worker's DoWork loop runs until it is cancelled or the driver's wait returns
            // quit.
            _pollWorker.RunWorkerAsync();
            // The returned object holds no state of its own; every member reads the static fields.
            return new PsiSystemDataModel();
        }

        /// <summary>
        /// Ends polling, the event watch and the simulator; the data set stays readable.
        /// </summary>
        public static void Stop()
        {
            StopPolling();
            if (_pollWorker != null)
            {
                // CancelAsync only sets CancellationPending; the loop sees it after its current
                // wait, which lasts at most EventWaitTimeoutMs.
                _pollWorker.CancelAsync();
                _pollWorker.Dispose();
                _pollWorker = null;
            }

            // Waits for a poll still running.
            lock (_pollworkerLock)
            {
                _simulationProvider?.End();
                _simulationProvider = null;
                // Set inside the lock, so a reload that is waiting for the lock sees the model as
                // not Ready and skips.
                Readiness = DataModelReadiness.Initializing;
            }
        }

        public void Dispose()
        {
            // Stops the shared model for every instance, not just this one.
            Stop();
        }

        /// <summary>
        /// Runs an action against the driver in an update named after it, and answers whether the
        /// driver took it and the data were reloaded. An invalid action throws its
        /// PsiActionValidationException.
        /// </summary>
        public static bool ProcessAction(PsiAction action)
        {
            var updateId = StartUpdate(action.Action);
            // -1 means no update could be opened, so the action is not sent to the driver at all.
            if (updateId == -1)
                return false;

            bool result;
            try
            {
                result = DriverAction(updateId, action);
            }
            catch (Exception)
            {
                // The rollback releases the permission before the exception goes on to the caller.
                CancelUpdate(updateId);
                throw;
            }

            // Skipped when the permission is already gone, for example when the update was
            // cancelled during DriverAction; otherwise the changes are committed.
            if (_staticSystemDataSet.HasUpdatePermission)
                EndUpdate(updateId);
            return result;
        }

        internal static IEnumerable<T> GetItemsFromSystemState<T>(IEnumerable<object> values)
        {
            // OfType filters by runtime type and drops null values, so a state mixing controllers,
            // arrays and disks yields only the requested kind.
            return values.OfType<T>();
        }

        #region ILockForChanges

        public bool IsLocked { get { return DataSet.IsLocked; } }

        public void BreakLock() { DataSet.BreakLock(); }

        public bool IsLockedWith(DataLock dataLock) { return DataSet.IsLockedWith(dataLock); }

        public DataLock Lock() { return DataSet.Lock(); }

        public DataLock LockedBy() { return DataSet.LockedBy(); }

        public DataLock LockWith(ref DataLock dataLock) { return DataSet.LockWith(ref dataLock); }

        public bool Unlock(DataLock dataLock) { return DataSet.Unlock(dataLock); }

        #endregion

        /// <summary>
        /// Max gives 500 ms, High 1000, Low 10000; Default and every other value, Off included,
        /// fall to 3000.
        /// </summary>
        private static int PollingIntervalMs(PsiPollingRate rate)
        {
            switch (rate)
            {
                case PsiPollingRate.Max:
                    return 500;
                case PsiPollingRate.High:
                    return 1000;
                case PsiPollingRate.Low:
                    return 10000;
                default:
                    return 3000;
            }
        }

        private static void StartPolling()
        {
            // A fresh manager is built on every start, so a rate change simply replaces the old
            // task with one at the new interval.
            StopPolling();
            _pollingManager = new PollingManager(pollWorker_DoWork, TimeSpan.FromMilliseconds(_pollingRateMs));
            _pollingManager.Start();
        }

        private static void StopPolling()
        {
            if (_pollingManager == null)
                return;
            try
            {
                _pollingManager.Stop();
            }
            catch (ObjectDisposedException)
            {
                // The polling task has already ended.
            }
            // Cleared even if Stop threw ObjectDisposedException, so the next StartPolling begins
            // clean.
            _pollingManager = null;
        }

        private static PerformanceCounter CreateCounter(string name)
        {
            try
            {
                // The category is created once with all three counters, so a later call for any of
                // the names finds it already there.
                if (!PerformanceCounterCategory.Exists(CounterCategory))
                {
                    var counters = new CounterCreationDataCollection();
                    foreach (var counterName in new[] { "DriverBusyCount", "DriverErrorCount", "PendingSnapshotCount" })
                        counters.Add(new CounterCreationData(counterName, counterName, PerformanceCounterType.NumberOfItems64));
                    PerformanceCounterCategory.Create(CounterCategory, "PSI data model", PerformanceCounterCategoryType.SingleInstance, counters);
                }
                // Opened writable (readOnly false), so the model can set and increment it.
                return new PerformanceCounter(CounterCategory, name, false);
            }
            catch (Exception exception)
            {
                // Without the counter the model runs on; every increment checks for null.
                RecordExceptionInEventLog(exception);
                return null;
            }
        }

        /// <summary>
        /// Waits on the driver's events; a signal records the Optane events and reloads the data.
        /// </summary>
        private static void eventWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            var worker = (PollWorker)sender;
            while (!worker.CancellationPending)
            {
                // A timed-out wait returns a result other than signaled and just loops, which
                // keeps the cancellation check regular.
                var status = worker.WaitOnEvent(EventWaitTimeoutMs);
                if (status.result == PsiDataEventWaitResult.EventWaitQuit)
                    break;
                if (status.result != PsiDataEventWaitResult.PSI_DATA_EVENT_RESULT_SIGNALED || worker.CancellationPending)
                    continue;

                OptaneRegistryFlags.ProcessOptaneEvents(status);
                // Hands the signal's status to the ProgressChanged handler, which runs apart from
                // this loop.
                worker.ReportProgress(0, status);
                lock (_pollworkerLock)
                {
                    // Checked under the lock because Stop may have run during the wait; after
                    // Stop, Readiness is Initializing and the reload is skipped.
                    if (Ready)
                        LoadDriverData(UpdateReasonDomain.DriverUpdate);
                }
            }
            // Marks the run as cancelled only when it ended through a cancel request, not through
            // a quit result.
            e.Cancel = worker.CancellationPending;
        }

        /// <summary>
        /// Reloads the driver's system state in its own update.
        /// </summary>
        private static void LoadDriverData(UpdateReasonDomain reason)
        {
            var updateNumber = StartUpdate(reason);
            // No update could be opened, so this reload is dropped; the next poll or event tries
            // again.
            if (updateNumber == -1)
                return;
            try
            {
                // A false result may already have cancelled the update; a second CancelUpdate then
                // does nothing because the permission is gone.
                if (!UpdateDriverData(updateNumber))
                    CancelUpdate(updateNumber);
            }
            catch (Exception exception)
            {
                // Rolled back before the error is recorded, so the half-applied reload leaves no
                // rows behind.
                CancelUpdate(updateNumber);
                RecordExceptionInDataSet(0, updateNumber, "Exception in LoadDriverData()", exception.Message, false, reason, exception);
                InvokePsiOutOfBandErrorEvent(new object(), updateNumber, exception, DateTime.Now);
            }

            // Commits only if neither branch above cancelled the update.
            if (_staticSystemDataSet.HasUpdatePermission)
                EndUpdate(updateNumber);
        }

        /// <summary>
        /// Throws away the update's changes, its Updates row included, and releases the update
        /// permission. Without the permission (already ended, or never granted) it does nothing.
        /// </summary>
        private static void CancelUpdate(int updateId)
        {
            if (_staticSystemDataSet == null || !_staticSystemDataSet.HasUpdatePermission)
                return;
            try
            {
                // Updates goes last: its rows are the parents of every other table's rows.
                foreach (DataTable table in _staticSystemDataSet.Tables)
                    if (table is PsiDataTable && table.TableName != "Updates")
                        table.RejectChanges();
                // Rejecting the Updates row also drops the bracket's own record, so a cancelled
                // update leaves no trace in the data set.
                _staticSystemDataSet.Tables["Updates"].RejectChanges();
            }
            finally
            {
                // Runs even if a RejectChanges throws, so a failed rollback cannot hold the
                // permission.
                _staticSystemDataSet.ReleasePermission();
            }
        }

        /// <summary>
        /// Stamps the update's end time, queues its change packet, accepts the changes, releases
        /// the permission and tells the listeners. Without the permission it does nothing.
        /// </summary>
        private static void EndUpdate(int updateId)
        {
            if (_staticSystemDataSet == null || !_staticSystemDataSet.HasUpdatePermission)
                return;
            string reason;
            DateTime updateTime;
            try
            {
                // Found by primary key; the row was added by StartUpdate under the same id.
                var updateRow = _staticSystemDataSet.Tables["Updates"].Rows.Find(updateId);
                updateRow["UpdateEndTime"] = DateTime.Now;
                reason = (string)updateRow["UpdateReason"];
                updateTime = (DateTime)updateRow["UpdateTime"];

                // Must come before AcceptChanges, which resets every row state and would leave
                // nothing to capture.
                var changes = ChangesDataTable.Create(_staticSystemDataSet);
                if (changes != null)
                    _staticChangePackets.Enqueue(changes);
                _staticSystemDataSet.AcceptChanges();
            }
            finally
            {
                _staticSystemDataSet.ReleasePermission();
            }

            // Raised only after the permission is released, so a handler can start its own update.
            // If the try block threw, the exception propagates and no event is raised.
            PsiSystemDataChanged?.Invoke(new object(), new PsiSystemDataChangedEventArgs(updateId, reason, updateTime));
        }

        /// <summary>
        /// Seeds the base RaidType row of each RAID level, keyed by the level's name, from which
        /// CreateNewRaidType copies.
        /// </summary>
        private static void LoadStartUpData(PsiDataSet dataset, int updateId)
        {
            var raidTypes = dataset.Tables["RaidType"];
            // One row for each value of RaidLevelDomain; MinDisks is 0 and every flag is false
            // until later code fills them in.
            foreach (RaidLevelDomain level in Enum.GetValues(typeof(RaidLevelDomain)))
            {
                var row = raidTypes.NewRow();
                row["RaidType"] = level.ToString();
                row["RaidLevel"] = level.ToString();
                row["MinDisks"] = 0u;
                row["DefaultDomain"] = false;
                row["IsRedundant"] = false;
                row["IsSupported"] = false;
                row["IsCreated"] = false;
                row["SizeAlgorithm"] = RaidSizeAlgorithmDomain.Unknown.ToString();
                row["UpdateNumber"] = updateId;
                raidTypes.Rows.Add(row);
            }
        }

        /// <summary>
        /// Reads the driver's system state into the data set under the open update. Rows of the
        /// driver's tables that the state no longer holds are deleted. False means the state
        /// could not be read or applied; the update is then already cancelled and the error
        /// recorded. A loaded simulator hears PreLoad and PostLoad around the start's load, and
        /// PreUpdate and PostUpdate around every later reload; a false from either Pre skips it.
        /// </summary>
        private static bool UpdateDriverData(int updateId)
        {
            // The reason is stored as the enum's name, so the start's load is told apart from
            // later reloads by string comparison.
            var load = (string)_staticSystemDataSet.Tables["Updates"].Rows.Find(updateId)["UpdateReason"] == UpdateReasonDomain.DataLoad.ToString();
            // A false from the simulator's Pre hook skips the whole reload before the driver is
            // read.
            if (_simulationProvider != null && !(load ? _simulationProvider.PreLoad(_staticSystemDataSet, updateId) : _simulationProvider.PreUpdate(_staticSystemDataSet, updateId)))
                return false;

            Dictionary<int, object> systemState;
            if (!_staticDataSource.GetSystemState(out systemState))
            {
                // systemState is passed on even though the read failed, so the error handling can
                // use whatever part of it was filled.
                ProcessDriverErrors(updateId, systemState, UpdateReasonDomain.Unknown);
                return false;
            }

            var dataset = _staticSystemDataSet;
            // Mark and sweep: every live row of the driver's tables starts marked, each handler
            // below returns the rows it created or updated, and KeepRows unmarks them. If a table
            // holds rows A, B and C and the state yields A and C, only B is deleted.
            var rowsToDelete = new List<DataRow>();
            foreach (DataTable table in dataset.Tables)
                if (table is PsiDataTable && table.TableName != "Updates" && table.TableName != ErrorData.TableName && table.TableName != RaidTypeData.TableName)
                    rowsToDelete.AddRange(table.Rows.Cast<DataRow>().Where(row => row.RowState != DataRowState.Deleted));

            var controllers = GetItemsFromSystemState<managed_ControllerInfo>(systemState.Values).ToList();
            foreach (var controllerInfo in controllers)
            {
                // Stops the reload on the first controller that fails, before any row is deleted;
                // the sweep below never runs.
                if (!ProcessControllerData(updateId, systemState, controllerInfo, rowsToDelete))
                    return false;

                var signatureFeatures = new SignatureFeatureData { Controller = controllerInfo.controllerName, UpdateNumber = updateId };
                KeepRows(rowsToDelete, signatureFeatures.CreateUpdateSignatureFeatures(controllerInfo, dataset));

                // The same first NGSA entry is used for every controller, but rows are added only
                // for controllers whose signature features include NGSA.
                var ngsaInfo = GetItemsFromSystemState<managed_NgsaInfo>(systemState.Values).FirstOrDefault();
                if (ngsaInfo != null && controllerInfo.signatureFeatures.signatureFeature_Ngsa)
                {
                    var ngsaData = new NGSAData { ControllerID = controllerInfo.controllerHandle, UpdateNumber = updateId };
                    ngsaData.SetID(controllerInfo.controllerName);
                    KeepRows(rowsToDelete, ngsaData.CreateUpdateNgsaData(ngsaInfo, GetItemsFromSystemState<managed_NvcInfo>(systemState.Values).FirstOrDefault(), dataset));
                }
            }

            // Each class in that assembly that implements IDataTableUpdater is created anew by its
            // parameterless constructor on every reload and updates its own table.
            foreach (var updaterType in typeof(IDataTableUpdater).Assembly.GetTypes().Where(type => type.IsClass && typeof(IDataTableUpdater).IsAssignableFrom(type)))
                KeepRows(rowsToDelete, ((IDataTableUpdater)Activator.CreateInstance(updaterType)).UpdateDataTable(updateId, dataset, systemState));

            // Materialised so each volume can look up its array in the same list.
            var arrays = GetItemsFromSystemState<managed_ArrayInfo>(systemState.Values).ToList();
            foreach (var arrayInfo in arrays)
            {
                var array = new ArrayData();
                array.UpdateInfo(arrayInfo);
                array.UpdateNumber = updateId;
                KeepRows(rowsToDelete, new[] { array.CreateOrUpdate(dataset) });
            }

            foreach (var volumeInfo in GetItemsFromSystemState<managed_VolumeInfo>(systemState.Values))
            {
                var volume = new VolumeData();
                volume.UpdateInfo(volumeInfo, arrays);
                volume.UpdateNumber = updateId;
                KeepRows(rowsToDelete, new[] { volume.CreateOrUpdate(dataset) });
            }

            foreach (var endDeviceInfo in GetItemsFromSystemState<managed_EndDeviceInfo>(systemState.Values))
            {
                var endDevice = new EndDeviceData();
                endDevice.UpdateEndDeviceData(endDeviceInfo, GetAs<managed_ControllerInfo>(endDeviceInfo.controllerHandle, systemState));
                endDevice.UpdateNumber = updateId;
                KeepRows(rowsToDelete, new[] { endDevice.CreateOrUpdate(dataset) });

                var disk = new DiskData();
                // An end device outside any array gets a null array.
                var arrayInfo = endDeviceInfo.arrayHandle == InvalidHandle.Value ? null : GetAs<managed_ArrayInfo>(endDeviceInfo.arrayHandle, systemState);
                // A disk row is written and kept only when UpdateDiskData returns true; otherwise
                // any disk row it had is swept.
                if (endDevice.UpdateDiskData(disk, endDeviceInfo, arrayInfo))
                {
                    disk.UpdateNumber = updateId;
                    KeepRows(rowsToDelete, new[] { disk.CreateOrUpdate(dataset) });
                }
            }

            foreach (var phyInfo in GetItemsFromSystemState<managed_PhyInfo>(systemState.Values))
            {
                var phy = new PhyData();
                phy.UpdateInfo(phyInfo);
                phy.UpdateNumber = updateId;
                KeepRows(rowsToDelete, new[] { phy.CreateOrUpdate(dataset) });
            }

            // Deletes only mark the rows, so a later CancelUpdate can still restore them.
            foreach (var row in rowsToDelete)
                row.Delete();
            // The Post hook runs after the sweep, so the simulator sees the final state of this
            // reload.
            if (_simulationProvider != null && load)
                _simulationProvider.PostLoad(dataset, updateId);
            else if (_simulationProvider != null)
                _simulationProvider.PostUpdate(dataset, updateId);
            return true;
        }

        private static void KeepRows(List<DataRow> rowsToDelete, IEnumerable<DataRow> rows)
        {
            // List.Remove removes one occurrence and ignores rows that were not marked, such as
            // rows in the skipped tables.
            foreach (var row in rows)
                rowsToDelete.Remove(row);
        }

        /// <summary>
        /// Hands the simulator a copy of the system data set.
        /// </summary>
        private class DataCamera : ITakeSnapshots
        {
            public System.Data.DataSet CaptureState()
            {
                // DataSet.Copy copies schema and data, so the snapshot does not change with later
                // updates.
                return _staticSystemDataSet.Copy();
            }
        }
    }
}
