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
    }
}
