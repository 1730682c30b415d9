using System;
using System.Data;

namespace PSI
{
    /// <summary>
    /// Wraps one DataRow; the row is detached when it is null or removed from its table.
    /// </summary>
    public abstract class PsiTableData
    {
        public bool IsDetached { get { return Row == null || Row.RowState == DataRowState.Detached; } }
        public DataRow Row { get; set; }
        public abstract bool KeysMatch(PsiTableData item);

        /// <summary>
        /// Name of the table this record belongs to. Only the classes that override it support it.
        /// </summary>
        public virtual string TableNameInstance
        {
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Name of the key column. Only the classes that override it support it.
        /// </summary>
        public virtual string Key
        {
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Sets the key value. Only the classes that override it support it.
        /// </summary>
        public virtual void SetID(object input)
        {
            throw new NotSupportedException();
        }
    }
}
