/*
 * Keeps the NgsaDiskPair table of a DataSet in step with the disk pairs found in a system-state
 * dictionary. UpdateDataTable reuses this one instance for every pair: it loads each pair's
 * handles, status and update id into the properties and then calls CreateOrUpdate. CreateOrUpdate
 * adds the pair's row, or rewrites it when it has changed. Rows are located by the slow and fast
 * disk handles together, and the DataRow constructor reads a stored row back into the same
 * properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using StorageCommon;
using PSI;

namespace PSI
{
    public class NgsaDiskPairData : PsiTableData, IDataTableUpdater
    {
        public const string TableName = "NgsaDiskPair";

        /// <summary>
        /// Returns one row per managed_NgsaDiskPair found in systemState, in the order
        /// GetItemsFromSystemState yields them. Rows are only added or updated here; a pair that is
        /// absent from systemState keeps its existing row.
        /// </summary>
        public IEnumerable<DataRow> UpdateDataTable(int updateId, DataSet staticSystemDataSet, Dictionary<Int32, object> systemState)
        {
            var result = new List<DataRow>();

                var newNgsaDiskPairs = PsiSystemDataModel.GetItemsFromSystemState<PsiData.managed_NgsaDiskPair>(systemState.Values);

                foreach (var ngsaDiskPair in newNgsaDiskPairs)
                {
                    // All four properties must be set before CreateOrUpdate, because the instance
                    // still holds the previous pair's values.
                    SlowDiskHandle = ngsaDiskPair.slowDisk;
                    FastDiskHandle = ngsaDiskPair.fastDisk;
                    NgsaDiskPairStatus = PsiSystemDataModel.ConvertTo<NgsaDiskPairStatusDomain>(ngsaDiskPair.status);
                    UpdateNumber = updateId;
                    result.Add(CreateOrUpdate(staticSystemDataSet));
                }

            return result;
        }


        public override string TableNameInstance
        {
            get
            {
                return NgsaDiskPairData.TableName;
            }
        }

        /// <summary>
        /// Names PairID as the key, while KeysMatch and Find identify a pair by its two disk
        /// handles.
        /// </summary>
        public override string Key
        {
            get
            {
                return "PairID";
            }
        }

        public NgsaDiskPairData()
            : base()
        { }

        /// <summary>
        /// Loads PairID, both handles and the status from a stored row, after the same null, state
        /// and table-name checks as NGSAData. The status column holds an enum member name, and
        /// Enum.Parse throws on a name that is not a member.
        /// </summary>
        public NgsaDiskPairData(DataRow row)
            : base()
        {
            if (row == null) { throw new ArgumentNullException("row"); }
            if (row.RowState == DataRowState.Detached) { throw new ArgumentException("RowState cannot be 'Detached'", "row"); }
            if (row.RowState == DataRowState.Deleted) { throw new ArgumentException("RowState cannot be 'Deleted'", "row"); }
            if (row.Table == null) { throw new ArgumentException("Table cannot be null", "row"); }
            if (row.Table.TableName != TableName) { throw new ArgumentException(String.Format("DataRow of wrong table, expected \"{0}.\", but received \"{1}\"", TableName, row.Table.TableName)); }

            this.Row = row;

            var typedRow = new TypeSafeRow(row);

            this.PairID = typedRow.Field<int>("PairID");

            this.SlowDiskHandle = typedRow.Field<uint>("SlowDiskHandle");

            this.FastDiskHandle = typedRow.Field<uint>("FastDiskHandle");

            this.NgsaDiskPairStatus = ((NgsaDiskPairStatusDomain)Enum.Parse(typeof(NgsaDiskPairStatusDomain), typedRow.Field<string>("NgsaDiskPairStatus")));
        }

        /// <summary>
        /// input must be a boxed int, or the cast throws InvalidCastException.
        /// </summary>
        public override void SetID(object input)
        {
            this.PairID = (int)input;
        }

        /// <summary>
        /// Only the row constructor and SetID assign this; CreateOrUpdate never writes it to a row.
        /// </summary>
        public int PairID { get; private set; }

        public uint SlowDiskHandle { get; set; }

        public uint FastDiskHandle { get; set; }

        public NgsaDiskPairStatusDomain NgsaDiskPairStatus { get; set; }

        public Nullable<int> UpdateNumber { get; set; }

        /// <summary>
        /// Two pairs match only if both handles are equal; item must be an NgsaDiskPairData, or the
        /// cast throws.
        /// </summary>
        public override bool KeysMatch(PsiTableData item)
        {
            return this.SlowDiskHandle == ((NgsaDiskPairData)item).SlowDiskHandle &&  
				    this.FastDiskHandle == ((NgsaDiskPairData)item).FastDiskHandle;
        }

        /// <summary>
        /// Rows.Find needs the table's primary key to be SlowDiskHandle then FastDiskHandle, in the
        /// same order as searchKey. Returns null when no row has this pair.
        /// </summary>
        public DataRow Find(DataSet datasetToSearch)
        {
            if (datasetToSearch == null) { throw new ArgumentNullException("datasetToSearch"); }
            if (!datasetToSearch.Tables.Contains(TableName)) { throw new ArgumentException("datasetToSearch missing table \"NgsaDiskPair.\""); }

            var searchKey = new object[] { this.SlowDiskHandle, this.FastDiskHandle };
            return datasetToSearch.Tables[TableName].Rows.Find(searchKey);
        }

        /// <summary>
        /// Follows the same flow as NGSAData.CreateOrUpdate: it fills a scratch row in a schema
        /// clone, then leaves an unchanged row alone, overwrites a changed one, or adds a new one.
        /// </summary>
        public DataRow CreateOrUpdate(DataSet datasetToUpdate)
        {
            DataRow result = null;
            if (datasetToUpdate == null) { throw new ArgumentNullException("datasetToUpdate"); }
            if (!datasetToUpdate.Tables.Contains(TableName)) { throw new ArgumentException("datasetToUpdate missing table \"NgsaDiskPair.\""); }

            var tempTable = datasetToUpdate.Tables[TableName].Clone();

            var newRow = tempTable.NewRow();
            var typedRow = new TypeSafeRow(newRow);

            typedRow.SetField<uint>("SlowDiskHandle", this.SlowDiskHandle);

            typedRow.SetField<uint>("FastDiskHandle", this.FastDiskHandle);

            typedRow.SetField<string>("NgsaDiskPairStatus", Enum.GetName(typeof(NgsaDiskPairStatusDomain), this.NgsaDiskPairStatus));

            // The comparison below ignores UpdateNumber, so a pair whose handles and status are
            // unchanged keeps its old UpdateNumber.
            typedRow.SetField<int>("UpdateNumber", this.UpdateNumber.Value);

            result = this.Find(datasetToUpdate);

            if (result != null)
            {
                var typedResult = new TypeSafeRow(result);
                // PairID is numbered by the table and never set on the candidate row, so it is not
                // compared.
                if (typedResult.Field<uint>("SlowDiskHandle").Equals(typedRow.Field<uint>("SlowDiskHandle")) &&
				    typedResult.Field<uint>("FastDiskHandle").Equals(typedRow.Field<uint>("FastDiskHandle")) &&
				    typedResult.Field<string>("NgsaDiskPairStatus") == typedRow.Field<string>("NgsaDiskPairStatus"))
                {
                    // no change in row; don't make an update to the data row
                }
                else
                {
                    // ReadOnly and AutoIncrement columns are skipped, so the stored row keeps its
                    // own values for them.
                    foreach (DataColumn col in datasetToUpdate.Tables[TableName].Columns)
                    {
                        if ((!col.ReadOnly) && (!col.AutoIncrement))
                        {
                            result[col] = newRow[col.ColumnName];
                        }
                    }
                }
            }
            else
            {
                // The new row gets defaults or generated values for the skipped columns; Rows.Add
                // then throws if the handle pair already exists as a key.
                var tempRow = datasetToUpdate.Tables[TableName].NewRow();
                foreach (DataColumn col in datasetToUpdate.Tables[TableName].Columns)
                {
                    if ((!col.ReadOnly) && (!col.AutoIncrement))
                    {
                        tempRow[col] = newRow[col.ColumnName];
                    }
                }
                datasetToUpdate.Tables[TableName].Rows.Add(tempRow);
                result = tempRow;
            }

            tempTable.Clear();
            tempTable.Dispose();
            tempTable = null;
            newRow = null;

            return result;
        }
    }
}
