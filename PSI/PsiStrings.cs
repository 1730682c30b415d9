namespace PSI
{
    using System.ComponentModel;
    
    /// <summary>
    /// Defines strings used by the PSI kernel.
    /// </summary>
    [DesignerCategory("Code")]
    internal static class PsiStrings
    {
        /// <summary>
        /// The PSI string used on the Changes table name.
        /// </summary>
        public const string ChangesTableName = "Changes";

        /// <summary>
        /// The PSI string used on the Changes table.
        /// </summary>
        public const string ChangesColumnNameField = "ColumnName";

        /// <summary>
        /// The PSI string used on the Changes table.
        /// </summary>
        public const string ChangesDataRowField = "DataRow";

        /// <summary>
        /// The PSI string used on the Changes table.
        /// </summary>
        public const string ChangesNewValueField = "NewValue";

        /// <summary>
        /// The PSI string used on the Changes table.
        /// </summary>
        public const string ChangesOldValueField = "OldValue";

        /// <summary>
        /// The PSI string used on the Changes table.
        /// </summary>
        public const string ChangesReasonField = "Reason";

        /// <summary>
        /// The PSI string used on the Changes table.
        /// </summary>
        public const string ChangesRowStateField = "RowState";

        /// <summary>
        /// The PSI string used on the Changes table.
        /// </summary>
        public const string ChangesTableNameField = "TableName";

        /// <summary>
        /// The PSI string used on the Changes table.
        /// </summary>
        public const string ChangesTimestampField = "Timestamp";

        /// <summary>
        /// The PSI string used on the Changes table.
        /// </summary>
        public const string ChangesUpdateNumberField = "UpdateNumber";

        /// <summary>
        /// The PSI string used on the Updates table name.
        /// </summary>
        public const string UpdatesTableName = "Updates";

        /// <summary>
        /// The PSI string used on the Updates table.
        /// </summary>
        public const string UpdateEndTimeField = "UpdateEndTime";

        /// <summary>
        /// The PSI string used on the Updates table.
        /// </summary>
        public const string UpdateNumberField = "UpdateNumber";

        /// <summary>
        /// The PSI string used on the Updates table.
        /// </summary>
        public const string UpdateReasonField = "UpdateReason";

        /// <summary>
        /// The PSI string used on the Updates table.
        /// </summary>
        public const string UpdateTimeField = "UpdateTime";

        /// <summary>
        /// The PSI string used to define the EventLogSource field.
        /// </summary>
        public const string EventLogSource = "PSI";
    }
}
