/*
 * PsiDataSet is a DataSet with two separate guards: a DataLock object that marks the data as
 * locked and, through LockWith, is passed to each PsiDataTable, and a Monitor-based update
 * permission held by one thread at a time. Lock and LockWith throw when a lock already exists, and
 * Unlock clears it only when given the same DataLock instance. RequestUpdatePermission must be
 * paired with ReleasePermission on the acquiring thread, because Monitor.Exit needs the owning
 * thread.
 */
using System.Data;
using System.Threading;

namespace PSI
{
    public class PsiDataSet : DataSet, ILockForChanges
    {
        private readonly object _updateLock;
        private DataLock _dataLock;
        /// <summary>
        /// Holds the managed ID of the thread holding update permission; 0 means no holder.
        /// </summary>
        private int _updateThreadId;

        private PsiDataSet()
        {
            _updateLock = new object();
            _updateThreadId = 0;
        }

        public bool HasUpdatePermission => _updateThreadId == Thread.CurrentThread.ManagedThreadId;

        public bool IsLocked => _dataLock != null;

        public PsiSystemDataModel SystemDataModel { get; private set; }

        public static PsiDataSet Create(string name) { return new PsiDataSet() { DataSetName = name }; }

        public void BreakLock() { _dataLock = null; }

        /// <summary>
        /// Returns null when the base clone is not a PsiDataSet, since "as" yields null on a
        /// type mismatch.
        /// </summary>
        public override DataSet Clone() { return base.Clone() as PsiDataSet; }
        
        public new PsiDataSet Copy() { return base.Copy() as PsiDataSet; }

        public new PsiDataSet GetChanges() { return base.GetChanges() as PsiDataSet; }

        /// <summary>
        /// Compares by reference, since DataLock does not override equality, so a different
        /// DataLock with the same LockedBy and TimeStamp does not match.
        /// </summary>
        public bool IsLockedWith(DataLock dataLock) { return _dataLock == dataLock; }

        public DataLock Lock()
        {
            if (IsLocked) throw new DataLockException(_dataLock, "Attempted to lock over lock.");
            _dataLock = new DataLock();
            return _dataLock;
        }

        public DataLock LockedBy() { return _dataLock; }

        public DataLock LockWith(ref DataLock dataLock)
        {
            if (IsLocked) throw new DataLockException(_dataLock, "Attempted to lock over lock.");
            _dataLock = dataLock;
            LockTables();
            return _dataLock;
        }

        public void ReleasePermission()
        {
            if (!HasUpdatePermission) throw new System.Exception($"Thread {Thread.CurrentThread.ManagedThreadId}, attempted to release update permission it did not own.");
            // Cleared before Monitor.Exit so that a thread entering right after the exit cannot
            // have its ID overwritten with 0.
            _updateThreadId = 0;
            Monitor.Exit(_updateLock);
        }

        public bool RequestUpdatePermission(int millisecondsTimeout)
        {
            // Monitor is reentrant, so without this check a second acquire would succeed and then
            // need two releases.
            if (HasUpdatePermission) throw new System.Exception($"Thread {Thread.CurrentThread.ManagedThreadId}, attempted to double acquire update permission.");
            if (Monitor.TryEnter(_updateLock, millisecondsTimeout))
            {
                _updateThreadId = Thread.CurrentThread.ManagedThreadId;
                return true;
            }
            return false;
        }

        public bool Unlock(DataLock dataLock)
        {
            if (IsLockedWith(dataLock))
            {
                // Runs before _dataLock is cleared because UnlockTables hands _dataLock to each
                // table.
                UnlockTables();
                _dataLock = null;
                return true;
            }
            return false;
        }

        private void LockTables()
        {
            foreach (var t in Tables)
                if (t is PsiDataTable dataTable)
                    dataTable.LockWith(ref _dataLock);
        }

        private void UnlockTables()
        {
            foreach (var t in Tables)
                if (t is PsiDataTable dataTable)
                    dataTable.Unlock(_dataLock);
        }
    }
}
