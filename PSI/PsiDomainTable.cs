/*
 * Lookup table of allowed values, each with a description, that can be locked so its contents stop
 * changing. Create builds one with a read-only primary-key value column, and once a lock is set
 * the row event overrides throw on any add, change or delete. Rollback is refused whether locked
 * or not. IsDomainTable is always true, which makes ChangesDataTable skip these tables.
 */
using System;
using System.Data;

namespace PSI
{
    public class PsiDomainTable : DataTable, ILockForChanges, IKnowDomains, IKnowSystemDataModel
    {
        private DataLock _dataLock;
        
        /// <summary>
        /// Gives each unnamed table a numbered name such as "Domain_001" from the shared counter.
        /// </summary>
        private PsiDomainTable() : base($"Domain_{NextNumber.Next()}")
        {

        }
        
        private PsiDomainTable(string name) : base(name)
        {

        }

        public bool         IsDomainTable       { get { return true;            } }
        public bool         IsLocked            { get { return _dataLock != null; } }
        public bool         IsSnapShot          { get; private set; }
        public PsiSystemDataModel     SystemDataModel    { get; private set; }
        
        /// <summary>
        /// The value column becomes the primary key, so adding a duplicate value throws; its values
        /// cannot be edited afterwards.
        /// </summary>
        public static PsiDomainTable Create(string tableName, string columnName, Type type)
        {
            // A name like "ColorDomain" passes; "Colors" throws before any table is built.
            if (!tableName.EndsWith("Domain"))
            {
                throw new ArgumentException($"A {nameof(PsiDomainTable)} name must end with \"Domain\". the provided name \"{tableName}\" does not.", nameof(tableName));
            }
            
            PsiDomainTable result = new PsiDomainTable(tableName);

            DataColumn valueColumn = result.Columns.Add(columnName, type);
            valueColumn.ReadOnly = true;
            result.Columns.Add("description", typeof(string));
            // The final true makes this unique constraint the primary key.
            result.Constraints.Add("DomainDomain_PK", valueColumn, true);

            return result;
        }

        /// <summary>
        /// The only member that clears a lock, since Unlock never does.
        /// </summary>
        public void       BreakLock               ()                 { _dataLock = null; }
        public bool       IsLockedWith            (DataLock dataLock){ return _dataLock == dataLock; }
        public DataLock   Lock                    ()                                        { if (IsLocked) { throw new DataLockException(_dataLock, "Attempted to lock over lock."); } _dataLock = new DataLock();   return _dataLock;       }
        public DataLock   LockedBy()                                                        { return _dataLock; }
        /// <summary>
        /// Adopts the caller's lock object, so a lock can be shared across tables and later matched
        /// by IsLockedWith.
        /// </summary>
        public DataLock   LockWith                (ref DataLock dataLock)                   { if (IsLocked) { throw new DataLockException(_dataLock, "Attempted to lock over lock."); } return _dataLock = dataLock; }
        /// <summary>
        /// Domain locks cannot be released here: a locked table throws and an unlocked one returns
        /// true.
        /// </summary>
        public bool       Unlock                  (DataLock dataLock)
        {
            if (IsLocked)
            {
                throw new DataLockException(_dataLock, "Unlock of a domain table is not supported.");
            }

            return true;
        }

        protected override void OnRowChanging(DataRowChangeEventArgs e)
        {
            switch (e.Action)
            {
                case DataRowAction.Add:
                    if (IsLocked)
                    {
                        throw new DataLockException(LockedBy(), "Rows cannot be added after domain table is locked.");
                    }
                    break;
                case DataRowAction.Delete:
                case DataRowAction.Change:
                    if (IsLocked)
                    {
                        throw new DataLockException(LockedBy(), $"No changes allowed after domain table is locked.");
                    }
                    break;
                // Thrown even when unlocked, so rolling back row edits is never allowed on this
                // table.
                case DataRowAction.Rollback:
                    throw new NotSupportedException($"Rollback not supported in {nameof(PsiDomainTable)}.");
            }
            base.OnRowChanging(e);
        }

        /// <summary>
        /// Checks the lock again at the delete event, before the row is marked deleted.
        /// </summary>
        protected override void OnRowDeleting(DataRowChangeEventArgs e)
        {
            if (IsLocked)
            {
                throw new DataLockException(LockedBy(), "Rows cannot be deleted after domain table is locked.");
            }
            base.OnRowDeleting(e);
        }

        /// <summary>
        /// Counter shared by all instances; "D3" pads to three digits, so 1 gives "001" and 1000
        /// gives "1000".
        /// </summary>
        private static class NextNumber
        {
            private static int _n = 1;
            
            public static string Next()
            {
                return (_n++).ToString("D3");
            }
        }
    }
}
