/*
 * Keeps the model's shared update bookkeeping, driver polling and error reporting, and exposes its
 * tables as typed lists. A poll pass takes _pollworkerLock, opens a numbered update through
 * StartUpdate, refreshes driver data, cancels the update on failure and ends it in a finally
 * block. StartUpdate gets update permission from the system data set and appends an Updates row,
 * and that permission is held until EndUpdate or CancelUpdate. Errors go through
 * RecordExceptionInDataSet, which writes an ErrorData row under its own Error update and falls
 * back to the Windows event log when that is not possible. The public properties hand back named
 * tables of DataSet and fresh lists of their non-deleted rows.
 */
using System;
using System.Collections.Concurrent;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using PsiData;

namespace PSI
{
    public partial class PsiSystemDataModel : ILockForChanges, IDisposable
    {
        /// <summary>
        /// The counter is only bumped when it was created. The handler is copied to a local first,
        /// so a subscriber that leaves between the null check and the call cannot cause a null
        /// reference. The method is static, so a new object stands in as the sender.
        /// </summary>
        private static void InvokePsiDriverBusyEvent()
        {
            //increment performance counter
            if (DriverBusyCount != null)
                DriverBusyCount.Increment();

            //invoke event
            var handler = PsiDriverBusy;
            if (handler != null)
                handler(new object(), new PsiDriverBusyEventArgs());
        }

        /// <summary>
        /// Packs the failing update number, the exception and the time into the event args. The
        /// handler is copied to a local for the same reason as in InvokePsiDriverBusyEvent.
        /// </summary>
        private static void InvokePsiOutOfBandErrorEvent(object source, int updateNumber, Exception exception, DateTime updateTime)
        {
            //invoke event
            var handler = PsiOutOfBandError;
            if (handler != null)
                handler(source, new PsiOutOfBandErrorEventArgs(updateNumber, exception, updateTime));
        }

        /// <summary>
        /// Passes both arguments straight to LoadStartUpData without changing them.
        /// </summary>
        private static void LoadBaseData(PsiDataSet dataset, int updateId)
        {
            LoadStartUpData(dataset, updateId);
        }

        /// <summary>
        /// Returns true only when every step succeeds: the setting allows it, the file exists and
        /// loads, a suitable type is found and built, and Start accepts the snapshot provider. Any
        /// failed step returns false without throwing.
        /// </summary>
        private static bool LoadSimulatorModel()
        {
            //Look for simulator interface
            if (!Properties.Settings.Default.AllowSimulatorLoad)
                return false;

            // The library is looked up in the application base directory, not the current working
            // directory, so changing the working directory does not change which file loads.
            var libraryPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
                Properties.Settings.Default.SimulatorName);

            if (!File.Exists(libraryPath))
                return false;

            Assembly simulatorAssembly;
            // A load failure, such as a bad image or a file access error, counts as having no
            // simulator and is not passed on to the caller.
            try
            {
                simulatorAssembly = Assembly.LoadFile(libraryPath);
            }
            catch (Exception)
            {
                return false;
            }

            // Takes the first concrete class, in GetTypes order, that implements an interface
            // named "IProvideSimulation". GetInterface matches by name, so which interface type is
            // found depends on that name only.
            var simulatorType = simulatorAssembly.GetTypes().FirstOrDefault(type => type.IsClass && type.IsAbstract == false &&
                                                                      type.GetInterface("IProvideSimulation") != null);
            if (simulatorType == null)
                return false;

            // Type.EmptyTypes limits the search to a public parameterless constructor; a type with
            // only constructors that take arguments is rejected.
            var simulatorConstructor = simulatorType.GetConstructor(Type.EmptyTypes);
            if (simulatorConstructor == null)
                return false;

            // The "as" cast gives null when the matched interface is a different type from the
            // IProvideSimulation this code references, for example one with the same name from
            // another assembly.
            var simulatorInstance = simulatorConstructor.Invoke(null) as IProvideSimulation;
            if (simulatorInstance == null)
                return false;

            // The DataCamera is created and passed to Start before the simulator is stored.
            // _simulationProvider is assigned only after Start returns true.
            _snapshotProvider = new DataCamera();
            if (!simulatorInstance.Start(_snapshotProvider))
                return false;
            _simulationProvider = simulatorInstance;
            return true;
        }

        /// <summary>
        /// The whole pass runs under _pollworkerLock, so two poll passes never overlap. The
        /// suspension check comes first, and the counter update comes before the Off and Ready
        /// checks, so the pending snapshot counter is still kept current while polling is off or
        /// the model is not ready.
        /// </summary>
        public static void pollWorker_DoWork()
        {
            lock (_pollworkerLock)
            {
                if (PollingSuspended)
                {
                    return;
                }

                //count pending snapshots that are being instanced to pass to the simulator
                if (PendingSnapshotCount != null)
                {
                    // Sets the counter to the queue length by adding the difference. For example,
                    // with a raw value of 5 and 3 queued packets, IncrementBy(-2) leaves it at 3.
                    var difference = _staticChangePackets.Count - PendingSnapshotCount.RawValue;
                    PendingSnapshotCount.IncrementBy(difference);
                }

                if (_pollingSpeed == PsiPollingRate.Off)
                    return;

                if (!Ready)
                    return;

                // -1 means no update was opened. The catch and finally blocks receive this value
                // when StartUpdate failed or threw.
                var updateNumber = -1;
                try
                {
                    PollWorkerActive = true;

                    // StartUpdate returns -1 when there is no system data set or permission is not
                    // granted within the wait time. In that case nothing is refreshed this pass.
                    updateNumber = StartUpdate(UpdateReasonDomain.DriverPoll);

                    if (updateNumber != -1)
                    {
                        // With no driver source the update is cancelled and an error row is
                        // recorded. The thread then sleeps one full polling interval before
                        // returning, and the finally block still runs after this return.
                        if (_staticDataSource == null)
                        {
                            CancelUpdate(updateNumber);
                            RecordExceptionInDataSet(0, updateNumber, "Driver connection does not exist in pollWorker_DoWork()",
                                                                    "Stack Trace:\n" + Environment.StackTrace, false,
                                                                    UpdateReasonDomain.Unknown, new Exception());
                            Thread.Sleep(_pollingRateMs);
                            PollWorkerActive = false;
                            return;
                        }

                        // A false result from UpdateDriverData drops this pass's changes by
                        // cancelling the update. The finally block then runs as usual.
                        if (!UpdateDriverData(updateNumber))
                            CancelUpdate(updateNumber);
                    }
                }
                catch (Exception exception)
                {
                    // updateNumber can still be -1 here if StartUpdate itself threw. The error is
                    // both recorded in the data set and raised to out-of-band subscribers.
                    CancelUpdate(updateNumber);
                    RecordExceptionInDataSet(0, updateNumber, "Exception in pollWorking_DoWork()", exception.Message, false,
                                                            UpdateReasonDomain.Unknown, exception);
                    InvokePsiOutOfBandErrorEvent(new object(), updateNumber, exception, DateTime.Now);
                }
                finally
                {
                    // EndUpdate is called only while the data set exists and still holds update
                    // permission. After a cancel or a failed start that may no longer be the case.
                    // PollWorkerActive is cleared on every path out of the try block.
                    if (_staticSystemDataSet != null && _staticSystemDataSet.HasUpdatePermission)
                        EndUpdate(updateNumber);
                   
                    PollWorkerActive = false;
                }
            }
        }

        /// <summary>
        /// Has no body, so progress reports from the worker do nothing.
        /// </summary>
        private static void pollWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        /// <summary>
        /// Has no body, so worker completion does nothing here.
        /// </summary>
        private static void pollWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }

        /// <summary>
        /// Inner exceptions are written first, through recursion, and each level gets its own
        /// entry. For A wrapping B wrapping C, the entries come out as C, B, A. Each entry uses the
        /// exception's own stack trace, or the current stack when it has none. A null exception
        /// still produces an entry, with a generic message.
        /// </summary>
        private static void RecordExceptionInEventLog(Exception exception)
        {
            var errorText = string.Empty;
            if (exception != null)
            {
                if (exception.InnerException != null)
                    RecordExceptionInEventLog(exception.InnerException);
                errorText = string.Format("{0}\nStack Trace\n {1}", exception,
                    (string.IsNullOrEmpty(exception.StackTrace) ? Environment.StackTrace : exception.StackTrace));
            }
            else
            {
                errorText =
                    string.Format(
                        "Unknown error with null exception passed to RecordExceptionInEventLog()\nStack Trace\n {0}",
                        Environment.StackTrace);
            }

            EventLog.WriteEntry("PSI", errorText);
        }

        /// <summary>
        /// A null exception and an empty message are replaced first, so the steps below always have
        /// text to store. With no system data set, the only record made is in the event log.
        /// </summary>
        private static void RecordExceptionInDataSet(int errorCode, int errorUpdateId, string errorText, string errorMessage,
                                                   bool isBusyError, UpdateReasonDomain actionIfAny, Exception exception)
        {
            if (exception == null)
                exception = new Exception("Unknown error, exception parameter is null.");
            if (string.IsNullOrEmpty(errorMessage))
                errorMessage = exception.Message;

            //If we have no system data set created there is nothing we can do, so just record the exception in the event log
            if (_staticSystemDataSet == null)
            {
                RecordExceptionInEventLog(exception);
                return;
            }

            // If the failing update still holds permission, its pending changes are cancelled
            // first. The error is then written in a separate update with reason Error instead of
            // being mixed into the failed one.
            if (_staticSystemDataSet.HasUpdatePermission)
                CancelUpdate(errorUpdateId);

            // Any exception raised while recording the error, including the one thrown when
            // permission is refused, is caught and written to the event log rather than passed to
            // the caller.
            try
            {
                // Stays -1 if StartUpdate throws. EndUpdate in the finally block is called with
                // whatever value it holds.
                var errorUpdateNumber = -1;
                try
                {
                    var message = exception.ToString();
                    errorUpdateNumber = StartUpdate(UpdateReasonDomain.Error);
                    if (errorUpdateNumber != -1)
                    {
                        var error = new ErrorData();
                        error.Error = errorText;
                        // ErrorCode is set only when nonzero, IsBusyError only when true and
                        // ActionError only when not Unknown. In the other cases those fields keep
                        // whatever ErrorData starts with.
                        if (errorCode != 0)
                            error.ErrorCode = errorCode;
                        error.ErrorMessage = errorMessage;
                        error.DebugInfo = exception.ToString();
                        if (isBusyError)
                            error.IsBusyError = true;
                        if (actionIfAny != UpdateReasonDomain.Unknown)
                            error.ActionError = actionIfAny;
                        // The error row carries the number of the Error update that records it,
                        // not errorUpdateId, which is the number of the update that failed.
                        error.UpdateNumber = errorUpdateNumber;

                        error.CreateOrUpdate(_staticSystemDataSet);
                    }
                    else
                        throw new Exception("Unable to get permission to update error table.");
                }
                finally
                {
                    EndUpdate(errorUpdateNumber);
                }
            }
            catch (Exception e)
            {
                RecordExceptionInEventLog(e);
            }
        }

        /// <summary>
        /// Calls are serialized by startUpdateLock, so two callers never compute the same next
        /// number. It returns -1 without adding a row when there is no data set or permission is
        /// refused within DefaultWaitTime.
        /// </summary>
        private static int StartUpdate(UpdateReasonDomain updateReason)
        {
            lock (startUpdateLock)
            {
                var nextUpdateid = -1;

                if (_staticSystemDataSet == null)
                    return nextUpdateid;

                if (!_staticSystemDataSet.RequestUpdatePermission(Properties.Settings.Default.DefaultWaitTime))
                    return nextUpdateid;

                var updateTime = DateTime.Now.ToLocalTime();

                //see if there are any updates already in table
                var updateTbl = _staticSystemDataSet.Tables["Updates"];
                // The else belongs to the Rows.Count check. An empty table starts numbering at
                // _updateNumberBase; otherwise numbering continues from the current highest.
                if (updateTbl != null)
                    if (updateTbl.Rows.Count == 0)
                        nextUpdateid = _updateNumberBase;
                    else
                    {
                        //we have some, figure out highest number and base value we added
                        var highestRow = _staticSystemDataSet.Tables["Updates"].Rows.Cast<DataRow>().OrderBy(
                            dataRow => (Int32)dataRow["UpdateNumber"]).Last();

                        // With rows numbered 100, 101 and 103, the highest is 103, so the new
                        // update gets 104. Gaps left by earlier numbers are not filled.
                        nextUpdateid = (Int32)highestRow["UpdateNumber"] + 1;
                    }

                var newUpdateRow = updateTbl.NewRow();
                // ReSharper disable once LoopCanBeConvertedToQuery
                foreach (DataColumn dc in updateTbl.Columns)
                {
                    switch (dc.ColumnName)
                    {
                        case "UpdateNumber":
                            newUpdateRow["UpdateNumber"] = nextUpdateid;
                            break;
                        case "UpdateTime":
                            newUpdateRow["UpdateTime"] = updateTime;
                            break;
                        case "UpdateReason":
                            // The reason is stored as its enum name, so
                            // UpdateReasonDomain.DriverPoll becomes the text "DriverPoll".
                            newUpdateRow["UpdateReason"] = Enum.GetName(updateReason.GetType(), updateReason);
                            break;
                        case "UpdateEndTime":
                            // A new row has no end time yet.
                            newUpdateRow["UpdateEndTime"] = DBNull.Value;
                            break;
                    }
                }
                // The permission gained above is still held when this returns. Callers pair it
                // with EndUpdate or CancelUpdate, as pollWorker_DoWork and
                // RecordExceptionInDataSet do.
                updateTbl.Rows.Add(newUpdateRow);
                return nextUpdateid;
            }
        }

        #region "Public Methods and Properties"

        /// <summary>
        /// Each read builds a new list, so rows added or deleted later do not appear in a list
        /// already returned. Rows in the Deleted state are skipped, because DataRow throws when
        /// their current values are read.
        /// </summary>
        public ConcurrentList<ArrayData> ArrayCollection
        {
            get
            {
                //create new representation to copy only non-deleted rows into for output
                var collection = new ConcurrentList<ArrayData>();
                foreach (var dataRow in ArrayTable.Rows.Cast<DataRow>().Where(
                    dataRow => dataRow.RowState != DataRowState.Deleted))
                {
                    collection.Add(new ArrayData(dataRow));
                }

                return collection;
            }
        }

        /// <summary>
        /// Looked up by table name on each access. The result is null when the table is missing or
        /// is not a PsiDataTable.
        /// </summary>
        public PsiDataTable ArrayTable
        {
            get
            {
                return DataSet.Tables["Array"] as PsiDataTable;
            }
        }

        /// <summary>
        /// Same row filter as ArrayCollection, applied to the Controller table, with each row
        /// wrapped in ControllerData.
        /// </summary>
        public ConcurrentList<ControllerData> ControllerCollection
        {
            get
            {
                //create new representation to copy only non-deleted rows into for output
                var collection = new ConcurrentList<ControllerData>();
                foreach (var dataRow in ControllerTable.Rows.Cast<DataRow>().Where(
                    dataRow => dataRow.RowState != DataRowState.Deleted))
                {
                    collection.Add(new ControllerData(dataRow));
                }

                return collection;
            }
        }

        /// <summary>
        /// Filters the ControllerFeature table's live rows into a new list on every access.
        /// </summary>
        public ConcurrentList<ControllerFeatureData> ControllerFeatureCollection
        {
            get
            {
                //create new representation to copy only non-deleted rows into for output
                var collection = new ConcurrentList<ControllerFeatureData>();
                foreach (var dataRow in ControllerFeatureTable.Rows.Cast<DataRow>().Where(
                    dataRow => dataRow.RowState != DataRowState.Deleted))
                {
                    collection.Add(new ControllerFeatureData(dataRow));
                }

                return collection;
            }
        }

        public PsiDataTable ControllerFeatureTable
        {
            get
            {
                return DataSet.Tables["ControllerFeature"] as PsiDataTable;
            }
        }

        /// <summary>
        /// Filters the ControllerRaidAttribute table the same way; the list is rebuilt on each
        /// read.
        /// </summary>
        public ConcurrentList<ControllerRaidAttributeData> ControllerRaidAttributeCollection
        {
            get
            {
                //create new representation to copy only non-deleted rows into for output
                var collection = new ConcurrentList<ControllerRaidAttributeData>();
                foreach (var dataRow in ControllerRaidAttributeTable.Rows.Cast<DataRow>().Where(
                    dataRow => dataRow.RowState != DataRowState.Deleted))
                {
                    collection.Add(new ControllerRaidAttributeData(dataRow));
                }

                return collection;
            }
        }

        public PsiDataTable ControllerRaidAttributeTable
        {
            get
            {
                return DataSet.Tables["ControllerRaidAttribute"] as PsiDataTable;
            }
        }

        public PsiDataTable ControllerTable
        {
            get
            {
                return DataSet.Tables["Controller"] as PsiDataTable;
            }
        }

        /// <summary>
        /// Wraps each non-deleted Disk row in DiskData; a fresh list is built per access.
        /// </summary>
        public ConcurrentList<DiskData> DiskCollection
        {
            get
            {
                //create new representation to copy only non-deleted rows into for output
                var collection = new ConcurrentList<DiskData> ();
                foreach (var dataRow in DiskTable.Rows.Cast<DataRow>().Where(
                    dataRow => dataRow.RowState != DataRowState.Deleted))
                {
                    collection.Add(new DiskData(dataRow));
                }

                return collection;
            }
        }

        public PsiDataTable DiskTable
        {
            get
            {
                return DataSet.Tables["Disk"] as PsiDataTable;
            }
        }

        /// <summary>
        /// Wraps each non-deleted EndDevice row in EndDeviceData; a fresh list is built per access.
        /// </summary>
        public ConcurrentList<EndDeviceData> EndDeviceCollection
        {
            get
            {
                //create new representation to copy only non-deleted rows into for output
                var collection = new ConcurrentList<EndDeviceData>();
                foreach (var dataRow in EndDeviceTable.Rows.Cast<DataRow>().Where(
                    dataRow => dataRow.RowState != DataRowState.Deleted))
                {
                    collection.Add(new EndDeviceData(dataRow));
                }

                return collection;
            }
        }

        public PsiDataTable EndDeviceTable
        {
            get
            {
                return DataSet.Tables["EndDevice"] as PsiDataTable;
            }
        }

        /// <summary>
        /// Lists the error rows that are not deleted. Each call copies the current set into a new
        /// list.
        /// </summary>
        public ConcurrentList<ErrorData> ErrorCollection
        {
            get
            {
                //create new representation to copy only non-deleted rows into for output
                var collection = new ConcurrentList<ErrorData>();
                foreach (var dataRow in ErrorTable.Rows.Cast<DataRow>().Where(dataRow => dataRow.RowState != DataRowState.Deleted))
                {
                    collection.Add(new ErrorData(dataRow));
                }

                return collection;
            }
        }

        public PsiDataTable ErrorTable
        {
            get
            {
                return DataSet.Tables["Error"] as PsiDataTable;
            }
        }

        /// <summary>
        /// Wraps the non-deleted Nvc rows in NvcData, rebuilt on each access.
        /// </summary>
        public ConcurrentList<NvcData> NvcCollection
        {
            get
            {
                //create new representation to copy only non-deleted rows into for output
                var collection = new ConcurrentList<NvcData>();
                foreach (var dataRow in NvcTable.Rows.Cast<DataRow>().Where(
                    dataRow => dataRow.RowState != DataRowState.Deleted))
                {
                    collection.Add(new NvcData(dataRow));
                }

                return collection;
            }
        }

        public PsiDataTable NvcTable
        {
            get
            {
                return DataSet.Tables["Nvc"] as PsiDataTable;
            }
        }

        /// <summary>
        /// Wraps the non-deleted NVM rows in NVMData, rebuilt on each access.
        /// </summary>
        public ConcurrentList<NVMData> NVMCollection
        {
            get
            {
                //create new representation to copy only non-deleted rows into for output
                var collection = new ConcurrentList<NVMData>();
                foreach (var dataRow in NVMTable.Rows.Cast<DataRow>().Where(
                    dataRow => dataRow.RowState != DataRowState.Deleted))
                {
                    collection.Add(new NVMData(dataRow));
                }

                return collection;
            }
        }

        public PsiDataTable NVMTable
        {
            get
            {
                return DataSet.Tables["NVM"] as PsiDataTable;
            }
        }

        /// <summary>
        /// Wraps the non-deleted Phy rows in PhyData, rebuilt on each access.
        /// </summary>
        public ConcurrentList<PhyData> PhyCollection
        {
            get
            {
                //create new representation to copy only non-deleted rows into for output
                var collection = new ConcurrentList<PhyData>();
                foreach (var dataRow in PhyTable.Rows.Cast<DataRow>().Where(
                    dataRow => dataRow.RowState != DataRowState.Deleted))
                {
                    collection.Add(new PhyData(dataRow));
                }

                return collection;
            }
        }

        public PsiDataTable PhyTable
        {
            get
            {
                return DataSet.Tables["Phy"] as PsiDataTable;
            }
        }

        /// <summary>
        /// Wraps the non-deleted Port rows in PortData, rebuilt on each access.
        /// </summary>
        public ConcurrentList<PortData> PortCollection
        {
            get
            {
                //create new representation to copy only non-deleted rows into for output
                var collection = new ConcurrentList<PortData>();
                foreach (var dataRow in PortTable.Rows.Cast<DataRow>().Where(
                    dataRow => dataRow.RowState != DataRowState.Deleted))
                {
                    collection.Add(new PortData(dataRow));
                }

                return collection;
            }
        }

        public PsiDataTable PortTable
        {
            get
            {
                return DataSet.Tables["Port"] as PsiDataTable;
            }
        }

        /// <summary>
        /// Wraps the non-deleted RaidType rows in RaidTypeData, rebuilt on each access.
        /// </summary>
        public ConcurrentList<RaidTypeData> RaidTypeCollection
        {
            get
            {
                //create new representation to copy only non-deleted rows into for output
                var collection = new ConcurrentList<RaidTypeData>();
                foreach (var dataRow in RaidTypeTable.Rows.Cast<DataRow>().Where(
                    dataRow => dataRow.RowState != DataRowState.Deleted))
                {
                    collection.Add(new RaidTypeData(dataRow));
                }

                return collection;
            }
        }

        public PsiDataTable RaidTypeTable
        {
            get
            {
                return DataSet.Tables["RaidType"] as PsiDataTable;
            }
        }

        /// <summary>
        /// Wraps the non-deleted RaidWriteHoleMode rows, rebuilt on each access.
        /// </summary>
        public ConcurrentList<RaidWriteHoleModeData> RaidWriteHoleModeCollection
        {
            get
            {
                //create new representation to copy only non-deleted rows into for output
                var collection = new ConcurrentList<RaidWriteHoleModeData>();
                foreach (var dataRow in RaidWriteHoleModeTable.Rows.Cast<DataRow>().Where(
                    dataRow => dataRow.RowState != DataRowState.Deleted))
                {
                    collection.Add(new RaidWriteHoleModeData(dataRow));
                }

                return collection;
            }
        }

        public PsiDataTable RaidWriteHoleModeTable
        {
            get
            {
                return DataSet.Tables["RaidWriteHoleMode"] as PsiDataTable;
            }
        }

        /// <summary>
        /// Wraps the non-deleted StorageFilter rows, rebuilt on each access.
        /// </summary>
        public ConcurrentList<StorageFilterData> StorageFilterCollection
        {
            get
            {
                //create new representation to copy only non-deleted rows into for output
                var collection = new ConcurrentList<StorageFilterData>();
                foreach (var dataRow in StorageFilterTable.Rows.Cast<DataRow>().Where(
                    dataRow => dataRow.RowState != DataRowState.Deleted))
                {
                    collection.Add(new StorageFilterData(dataRow));
                }

                return collection;
            }
        }

        public PsiDataTable StorageFilterTable
        {
            get
            {
                return DataSet.Tables["StorageFilter"] as PsiDataTable;
            }
        }

        /// <summary>
        /// Wraps the non-deleted SupportedMigration rows, rebuilt on each access.
        /// </summary>
        public ConcurrentList<SupportedMigrationData> SupportedMigrationCollection
        {
            get
            {
                //create new representation to copy only non-deleted rows into for output
                var collection = new ConcurrentList<SupportedMigrationData>();
                foreach (var dataRow in SupportedMigrationTable.Rows.Cast<DataRow>().Where(
                    dataRow => dataRow.RowState != DataRowState.Deleted))
                {
                    collection.Add(new SupportedMigrationData(dataRow));
                }

                return collection;
            }
        }

        public PsiDataTable SupportedMigrationTable
        {
            get
            {
                return DataSet.Tables["SupportedMigration"] as PsiDataTable;
            }
        }

        /// <summary>
        /// Wraps the non-deleted SupportedStripSize rows, rebuilt on each access.
        /// </summary>
        public ConcurrentList<SupportedStripSizeData> SupportedStripSizeCollection
        {
            get
            {
                //create new representation to copy only non-deleted rows into for output
                var collection = new ConcurrentList<SupportedStripSizeData>();
                foreach (var dataRow in SupportedStripSizeTable.Rows.Cast<DataRow>().Where(
                    dataRow => dataRow.RowState != DataRowState.Deleted))
                {
                    collection.Add(new SupportedStripSizeData(dataRow));
                }

                return collection;
            }
        }

        public PsiDataTable SupportedStripSizeTable
        {
            get
            {
                return DataSet.Tables["SupportedStripSize"] as PsiDataTable;
            }
        }

        /// <summary>
        /// Wraps the non-deleted SystemFeature rows, rebuilt on each access.
        /// </summary>
        public ConcurrentList<SystemFeatureData> SystemFeatureCollection
        {
            get
            {
                //create new representation to copy only non-deleted rows into for output
                var collection = new ConcurrentList<SystemFeatureData>();
                foreach (var dataRow in SystemFeatureTable.Rows.Cast<DataRow>().Where(
                    dataRow => dataRow.RowState != DataRowState.Deleted))
                {
                    collection.Add(new SystemFeatureData(dataRow));
                }

                return collection;
            }
        }

        public PsiDataTable SystemFeatureTable
        {
            get
            {
                return DataSet.Tables["SystemFeature"] as PsiDataTable;
            }
        }

        /// <summary>
        /// Lists the non-deleted update rows, one UpdatesData per row, copied into a new list on
        /// each access.
        /// </summary>
        public ConcurrentList<UpdatesData> UpdatesCollection
        {
            get
            {
                //create new representation to copy only non-deleted rows into for output
                var collection = new ConcurrentList<UpdatesData>();
                foreach (var dataRow in
                    UpdatesTable.Rows.Cast<DataRow>().Where(dataRow => dataRow.RowState != DataRowState.Deleted))
                {
                    collection.Add(new UpdatesData(dataRow));
                }

                return collection;
            }
        }

        /// <summary>
        /// Uses the same "Updates" table name that StartUpdate reads from the system data set when
        /// it numbers and appends update rows.
        /// </summary>
        public PsiDataTable UpdatesTable
        {
            get
            {
                return DataSet.Tables["Updates"] as PsiDataTable;
            }
        }

        /// <summary>
        /// Wraps the non-deleted Version rows in VersionData, rebuilt on each access.
        /// </summary>
        public ConcurrentList<VersionData> VersionCollection
        {
            get
            {
                //create new representation to copy only non-deleted rows into for output
                var collection = new ConcurrentList<VersionData>();

                foreach (var dataRow in VersionTable.Rows.Cast<DataRow>().Where(
                    dataRow => dataRow.RowState != DataRowState.Deleted))
                {
                    collection.Add(new VersionData(dataRow));
                }

                return collection;
            }
        }

        public PsiDataTable VersionTable
        {
            get
            {
                return DataSet.Tables["Version"] as PsiDataTable;
            }
        }

        /// <summary>
        /// Wraps the non-deleted Volume rows in VolumeData, rebuilt on each access.
        /// </summary>
        public ConcurrentList<VolumeData> VolumeCollection
        {
            get
            {
                //create new representation to copy only non-deleted rows into for output
                var collection = new ConcurrentList<VolumeData>();
                foreach (var dataRow in VolumeTable.Rows.Cast<DataRow>().Where(
                    dataRow => dataRow.RowState != DataRowState.Deleted))
                {
                    collection.Add(new VolumeData(dataRow));
                }

                return collection;
            }
        }

        public PsiDataTable VolumeTable
        {
            get
            {
                return DataSet.Tables["Volume"] as PsiDataTable;
            }
        }

        #endregion "Public Methods and Properties"

        /// <summary>
        /// Links a child column to the first primary key column of the table named domainName. That
        /// table must have a primary key, or the PrimaryKey[0] lookup below throws.
        /// </summary>
        internal static void AddParentChildRelation(PsiDataSet dataset, DataColumn childColumn, String domainName)
        {
            // A null argument, an empty domain name or a table the data set lacks all end here
            // with the same generic exception.
            if (dataset == null || childColumn == null || String.IsNullOrEmpty(domainName) || dataset.Tables.Contains(domainName) == false)
                throw new Exception("Unable to add ParentChild Relation");

            var parentColumn = dataset.Tables[domainName].PrimaryKey[0];


            const string relationNameBase = "_to_";
            string relationName;
            var suffix = 1;

            // The name is built as parent table, "_to_", child table. For a Disk parent and a
            // Volume child this gives "Disk_to_Volume".
            relationName = domainName + relationNameBase + childColumn.Table.TableName;

            // Repeated links between the same pair get numbered names: after "Disk_to_Volume" come
            // "Disk_to_Volume_1", then "Disk_to_Volume_2", and so on until an unused name is
            // found.
            while (dataset.Relations.Contains(relationName))
                relationName = domainName + relationNameBase + childColumn.Table.TableName + "_" + suffix++;

            // This Relations.Add overload also creates the matching unique and foreign key
            // constraints, which is why ChildKeyConstraint is available on the next line.
            var foreignKeyRelation = dataset.Relations.Add(relationName, parentColumn, childColumn);
            // Rule.None replaces the default Cascade, so deleting a parent row does not delete or
            // change its child rows.
            foreignKeyRelation.ChildKeyConstraint.DeleteRule = Rule.None;
        }
    }

}
