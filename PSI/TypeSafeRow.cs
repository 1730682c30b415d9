using System;
using System.Data;

/// <summary>
/// Make stongly typed DataRow.
/// </summary>

namespace PSI
{
    public class TypeSafeRow
    {
        /// <summary>
        /// To Create Instance for TypeSafeRow - Constructor
        /// </summary>
        /// <param name="row">Data Row</param>
        public TypeSafeRow(DataRow row)
        {
            // Only this constructor checks for null; Row can still be reassigned through its
            // public setter.
            if (row == null)
            {
                throw new ArgumentNullException("row");
            }

            this.Row = row;
        }

        private TypeSafeRow()
        {
        }

        public DataRow Row { get; set; }

        /// <summary>
        /// Methos to Get Strongly Typed Column
        /// </summary>
        /// <typeparam name="T">Type - Could Be Int, Bool, String etc.</typeparam>
        /// <param name="columnName">Column Name</param>
        /// <returns>field result</returns>
        public T Field<T>(string columnName)
        {
            try
            {
                // The cast unboxes, so T must match the column's stored type exactly; reading an
                // int column as long throws InvalidCastException. A DBNull cell returns
                // default(T), such as 0 for int or null for string.
                return this.Row.IsNull(columnName) ? default(T) : (T)this.Row[columnName];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Methos to Set Value In Strongly Typed Column
        /// </summary>
        /// <typeparam name="T">Type - Could Be Int, Bool, String etc.</typeparam>
        /// <param name="columnName">Column Name</param> 
        /// <param name="value">value to be set</param>
        public void SetField<T>(string columnName, T value)
        {
            this.Row[columnName] = value;
        }
    }
}
