/*
 * Makes a DataTable whose row edits can be blocked by holding a DataLock object, and which also
 * checks the update permission of the PsiDataSet it belongs to. A caller gets a table from Create,
 * then takes a lock with Lock or LockWith and keeps the returned DataLock as its key for Unlock.
 * While the lock is held, OnRowChanging refuses adds, changes, deletes, commits and rollbacks with
 * a DataLockException. With no lock, the same actions throw a plain Exception when the owning
 * PsiDataSet enforces constraints but lacks update permission. OnRowDeleting repeats the lock
 * check for deletes.
 */
using System;
using System.Data;

namespace PSI
{
    /// <summary>
    /// Data table that can be locked against edits and that checks the owning PsiDataSet's update
    /// permission.
    /// </summary>
    public class PsiDataTable : DataTable, ILockForChanges, IKnowDomains, IKnowSystemDataModel
    {
        /// <summary>
        /// The only lock state: null means unlocked, and IsLocked, LockedBy, IsLockedWith and
        /// Unlock all read this one field.
        /// </summary>
        private DataLock _dataLock;

        /// <summary>
        /// Private so that tables are made only through Create.
        /// </summary>
        private PsiDataTable()
        {

        }

        public bool         IsDomainTable       { get { return false;          } }
        public bool         IsLocked            { get { return _dataLock != null; } }
        public bool         IsSnapShot          { get; private set; }
        public PsiSystemDataModel     SystemDataModel    { get; private set; }
        
        public static PsiDataTable Create(string name)
        {
            PsiDataTable result = new PsiDataTable
            {
                TableName = name
            };
            
            return result;
        }

        /// <summary>
        /// Clears any lock without checking who holds it, unlike Unlock, which needs the matching
        /// lock object.
        /// </summary>
        public void       BreakLock               ()                 { _dataLock = null; }
        public bool       IsLockedWith            (DataLock dataLock){ return _dataLock == dataLock; }
        /// <summary>
        /// Throws if a lock is already held; otherwise makes a new DataLock and returns it, and
        /// only that object will later pass IsLockedWith and Unlock.
        /// </summary>
        public DataLock   Lock                    ()                                        { if (IsLocked) { throw new DataLockException(_dataLock, "Attempted to lock over lock."); } _dataLock = new DataLock();   return _dataLock;       }
        public DataLock   LockedBy                ()                                        { return _dataLock; }
        /// <summary>
        /// Installs the caller's lock and returns the same object; the ref argument is not
        /// reassigned. Passing null stores null, so the table stays unlocked.
        /// </summary>
        public DataLock   LockWith                (ref DataLock dataLock)                   { if (IsLocked) { throw new DataLockException(_dataLock, "Attempted to lock over lock."); } return _dataLock = dataLock; }
        /// <summary>
        /// Only the lock that was set can clear it; any other lock object returns false and leaves
        /// the table locked.
        /// </summary>
        public bool       Unlock                  (DataLock dataLock)
        {
            if (IsLockedWith(dataLock))
            {
                _dataLock = null;
                return true;
            }

            return false;
        }

        protected override void OnRowChanged(DataRowChangeEventArgs e)
        {
            base.OnRowChanged(e);
        }

        /// <summary>
        /// For every action here, the lock check comes first, then the permission check.
        /// </summary>
        protected override void OnRowChanging(DataRowChangeEventArgs e)
        {
            // Actions not listed in the switch reach base.OnRowChanging with no lock or permission
            // check.
            switch (e.Action)
            {
                // The permission check runs only when the table belongs to a PsiDataSet whose
                // EnforceConstraints is true. A table outside a data set, or in one with
                // EnforceConstraints off, skips it.
                case DataRowAction.Add:
                    if (IsLocked)
                    {
                        throw new DataLockException(LockedBy(), "Rows cannot be added when table is locked.");
                    }
                    else if (e.Row.Table.DataSet is PsiDataSet tDataSet &&
                             tDataSet.EnforceConstraints            &&
                             !tDataSet.HasUpdatePermission           )
                    {
                        throw new Exception("Thread does not have update permission");
                    }
                    break;
                case DataRowAction.Change:
                    if (IsLocked)
                    {
                        throw new DataLockException(LockedBy(), "No changes allowed when table is locked.");
                    }
                    else if (e.Row.Table.DataSet is PsiDataSet tDataSet &&
                             tDataSet.EnforceConstraints            &&
                             !tDataSet.HasUpdatePermission           )
                    {
                        throw new Exception("Thread does not have update permission");
                    }
                    break;
                case DataRowAction.Delete:
                    if (IsLocked)
                    {
                        throw new DataLockException(LockedBy(), $"No changes allowed when table is locked.");
                    }
                    else if (e.Row.Table.DataSet is PsiDataSet tDataSet &&
                             tDataSet.EnforceConstraints            &&
                             !tDataSet.HasUpdatePermission           )
                    {
                        throw new Exception("Thread does not have update permission");
                    }
                    break;
                // Commit and rollback are also blocked while locked, so AcceptChanges and
                // RejectChanges fail on a locked table.
                case DataRowAction.Commit:
                    if (IsLocked)
                    {
                        throw new DataLockException(LockedBy(), $"Commit not allowed when table is locked.");
                    }
                    else if (e.Row.Table.DataSet is PsiDataSet tDataSet &&
                             tDataSet.EnforceConstraints            &&
                             !tDataSet.HasUpdatePermission           )
                    {
                        throw new Exception("Thread does not have update permission");
                    }
                    break;
                case DataRowAction.Rollback:
                    if (IsLocked)
                    {
                        throw new DataLockException(LockedBy(), $"Rollback not allowed when table is locked.");
                    }
                    else if (e.Row.Table.DataSet is PsiDataSet tDataSet &&
                             tDataSet.EnforceConstraints            &&
                             !tDataSet.HasUpdatePermission           )
                    {
                        throw new Exception("Thread does not have update permission");
                    }
                    break;
            }
            // Reached only after the checks pass, so a refused action throws before the base
            // RowChanging event is raised and the row is left unchanged.
            base.OnRowChanging(e);
        }

        protected override void OnRowDeleted(DataRowChangeEventArgs e)
        {
            base.OnRowDeleted(e);
        }

        protected override void OnRowDeleting(DataRowChangeEventArgs e)
        {
            // Deletes are refused here too while locked; this method checks only the lock, and the
            // permission check for deletes is in OnRowChanging.
            if (IsLocked)
            {
                throw new DataLockException(LockedBy(), "Rows cannot be deleted when table is locked.");
            }
            base.OnRowDeleting(e);
        }
    }
}
