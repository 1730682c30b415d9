/*
 * Maps controller information taken from a system state dictionary onto rows of the IsmInformation
 * table in a DataSet, keyed by controller name. UpdateDataTable loads each controller entry into
 * this same instance's properties and calls CreateOrUpdate. CreateOrUpdate builds a staging row,
 * looks up the live row through Find, and then inserts a row, overwrites one or leaves it alone.
 * The DataRow constructor goes the other way, reading the four values back from a live row. The
 * target table must exist in the DataSet and have a single-column primary key for Find to work.
 */
using System.Collections.Generic;
using System.Data;

namespace PSI
{
    using PsiData;

    ///<summary>
    /// Class to hold the actual IsmInformation data that comes from the Managed API.
    ///</summary>
    public class IsmInformationData : PsiTableData, IDataTableUpdater
    {
        public const string TableName = "IsmInformation";

            /// <summary>
            /// The instance's properties are overwritten on every pass, so after the call they hold
            /// the last controller's values. If two entries share a controller name, the second
            /// finds the row added by the first, and the same DataRow appears twice in the returned
            /// list.
            /// </summary>
            public IEnumerable<DataRow> UpdateDataTable(int updateId, DataSet staticSystemDataSet, Dictionary<int, object> systemState)
            {
                List<DataRow> returnValue = new List<DataRow>();

                IEnumerable<managed_ControllerInfo> ctrlInfos =
                    PsiSystemDataModel.GetItemsFromSystemState<managed_ControllerInfo>(systemState.Values);

                foreach (managed_ControllerInfo ctrlInfo in ctrlInfos)
                {
                    Controller = ctrlInfo.controllerName;
                    NumberOfVolumes = ctrlInfo.NumberOfVolumes;
                    NumberOfArrays = ctrlInfo.NumberOfArrays;
                    NumberOfDisks = ctrlInfo.NumberOfDisks;
                    // UpdateNumber must be set before CreateOrUpdate, which reads its Value and
                    // throws on null.
                    UpdateNumber = updateId;
                    returnValue.Add(CreateOrUpdate(staticSystemDataSet));
                }

                return returnValue;
            }

        public override string TableNameInstance => TableName;



        public override string Key => "Controller";

        #region Creation
        public IsmInformationData()
        {
        }

        /// <summary>
        /// Rejects rows that are null, detached, deleted, without a table or from another table.
        /// UpdateNumber is not read here, so it stays null until assigned.
        /// </summary>
        public IsmInformationData(DataRow row)
        {
            if (row == null)
            {
                throw new System.ArgumentNullException("row");
            }

            if (row.RowState == DataRowState.Detached)
            {
                throw new System.ArgumentException("RowState cannot be 'Detached'", "row");
            }

            if (row.RowState == DataRowState.Deleted)
            {
                throw new System.ArgumentException("RowState cannot be 'Deleted'", "row");
            }

            if (row.Table == null)
            {
                throw new System.ArgumentException("Table cannot be null", "row");
            }

            if (row.Table.TableName != TableName)
            {
                throw new System.ArgumentException(string.Format("DataRow of wrong table, expected \"{0}.\", but received \"{1}\"", "IsmInformation", row.Table.TableName));
            }

            Row = row;
            var typeSafeRow = new TypeSafeRow(row);
            Controller = typeSafeRow.Field<string>("Controller");
            NumberOfVolumes = typeSafeRow.Field<int>("NumberOfVolumes");
            NumberOfArrays = typeSafeRow.Field<int>("NumberOfArrays");
            NumberOfDisks = typeSafeRow.Field<int>("NumberOfDisks");
        }

        public override void SetID(object input)
        {
            Controller = (string)input;
        }

        #endregion Creation

        #region Properties
        public string Controller { get; set; }

        public int NumberOfVolumes { get; set; }

        public int NumberOfArrays { get; set; }

        public int NumberOfDisks { get; set; }

        public int? UpdateNumber { get; set; }

        #endregion Properties

        #region Functions
        /// <summary>
        /// The argument must be an IsmInformationData; any other PsiTableData makes the cast throw
        /// InvalidCastException.
        /// </summary>
        public override bool KeysMatch(PsiTableData item)
        {
            return Controller == ((IsmInformationData)item).Controller;
        }

        public DataRow Find(DataSet datasetToSearch)
        {
            if (datasetToSearch == null)
            {
                throw new System.ArgumentNullException("datasetToSearch");
            }

            if (!datasetToSearch.Tables.Contains(TableName))
            {
                throw new System.ArgumentException("datasetToSearch missing table \"IsmInformation.\"");
            }

            // DataRowCollection.Find throws MissingPrimaryKeyException if the table has no primary
            // key; with one, it returns null when no row has this controller name.
            var keyArray = new object[] { Controller };
            return datasetToSearch.Tables[TableName].Rows.Find(keyArray);
        }

        public DataRow CreateOrUpdate(DataSet datasetToUpdate)
        {
            DataRow dataRow = null;

            if (datasetToUpdate == null)
            {
                throw new System.ArgumentNullException("datasetToUpdate");
            }

            if (!datasetToUpdate.Tables.Contains(TableName))
            {
                throw new System.ArgumentException("datasetToUpdate missing table \"IsmInformation.\"");
            }

            // Clone copies the schema without rows, so the staging row gets the live table's
            // columns and defaults without touching the live table.
            var tempTable = datasetToUpdate.Tables[TableName].Clone();
            var newRow = tempTable.NewRow();
            var newTypeSafeRow = new TypeSafeRow(newRow);
            newTypeSafeRow.SetField("Controller", Controller);
            newTypeSafeRow.SetField("NumberOfVolumes", NumberOfVolumes);
            newTypeSafeRow.SetField("NumberOfArrays", NumberOfArrays);
            newTypeSafeRow.SetField("NumberOfDisks", NumberOfDisks);
            newTypeSafeRow.SetField("UpdateNumber", UpdateNumber.Value);

            // Returns the existing row, updated or not, or the row added.
            dataRow = Find(datasetToUpdate);
            if (dataRow != null)
            {
                var dataRowTypeSafeRow = new TypeSafeRow(dataRow);
                // UpdateNumber is left out of this comparison. With Controller "C0", 2 volumes, 1
                // array and 4 disks stored and the same four values incoming, nothing is written
                // and the row keeps its older UpdateNumber. With 5 disks incoming, the else branch
                // rewrites every writable column, UpdateNumber included.
                if (dataRowTypeSafeRow.Field<string>("Controller") == newTypeSafeRow.Field<string>("Controller") &&
                    dataRowTypeSafeRow.Field<int>("NumberOfVolumes") == newTypeSafeRow.Field<int>("NumberOfVolumes") &&
                    dataRowTypeSafeRow.Field<int>("NumberOfArrays") == newTypeSafeRow.Field<int>("NumberOfArrays") &&
                    dataRowTypeSafeRow.Field<int>("NumberOfDisks") == newTypeSafeRow.Field<int>("NumberOfDisks")
                    )
                {
                    // if all the fields are the same then do nothing. The timestamp is fixed to not update unless
                    // a field has changed.
                }
                else
                {
                    foreach (DataColumn column in datasetToUpdate.Tables[TableName].Columns)
                    {
                        // Read-only and auto-increment columns are skipped, since assigning to a
                        // read-only column of an existing row throws and auto-increment values
                        // come from the table. Columns the staging row never set carry the clone's
                        // default value.
                        if (!column.ReadOnly && !column.AutoIncrement)
                        {
                            dataRow[column] = newRow[column.ColumnName];
                        }
                    }
                }
            }
            else
            {
                // NewRow from the live table assigns any auto-increment value; the row joins the
                // table only at Rows.Add.
                var newDbRow = datasetToUpdate.Tables[TableName].NewRow();
                foreach (DataColumn column in datasetToUpdate.Tables[TableName].Columns)
                {
                    if (!column.ReadOnly && !column.AutoIncrement)
                    {
                        newDbRow[column] = newRow[column.ColumnName];
                    }
                }
                datasetToUpdate.Tables[TableName].Rows.Add(newDbRow);
                dataRow = newDbRow;
            }

            // cleanup staging objects
            tempTable.Clear();
            // The returned row belongs to the live table, so disposing the staging table does not
            // affect it.
            tempTable.Dispose();
            tempTable = null;
            newRow = null;

            return dataRow;
        }
        #endregion Functions
    }
}
