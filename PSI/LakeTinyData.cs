#region Using Directives

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.Diagnostics.CodeAnalysis;

#endregion

namespace PSI
{
    public class LakeTinyData : PsiTableData, IDataTableUpdater
    {
        #region Data Schema constants

        public const string TableName = "LakeTiny";

        #endregion

        #region IDataTableUpdater interface

        /// <summary>
        /// Every LakeTiny item in the system state overwrites this one instance's fields and is
        /// then saved, so with several items each later one reuses the same LakeTinyID and updates
        /// the same row; the returned list then holds that row once per item.
        /// </summary>
        public IEnumerable<DataRow> UpdateDataTable(int updateId, DataSet staticSystemDataSet, Dictionary<int, object> systemState)
        {
            List<DataRow> result = new List<DataRow>();
            foreach (PsiData.managed_LakeTinyInfo info in PsiSystemDataModel.GetItemsFromSystemState<PsiData.managed_LakeTinyInfo>(systemState.Values))
            {
                IsSupported = info.lakeTinyIsSupported;
                IsEnabled = info.lakeTinyEnabled;
                IsAutoMode = info.lakeTinyAutoMode;
                Gear = (char)info.lakeTinyGear;
                PowerScheme = info.lakeTinyPowerScheme;

                // Must be set before CreateOrUpdate, which reads UpdateNumber.Value and throws
                // when it is null.
                UpdateNumber = updateId;
                result.Add(CreateOrUpdate(staticSystemDataSet));
            }
            return result;
        }

        #endregion

        /// <summary>
        /// Provides the current instance of the table name as a reference
        /// </summary>
        public override string TableNameInstance
        {
            get { return TableName; }
        }

        /// <summary>
        /// Provides the name of the key column.
        /// </summary>
        public override string Key
        {
            get { return "LakeTinyID"; }
        }

        public LakeTinyData() : base()
        {
            // Nothing extra to do.
        }

        /// <summary>
        /// Loads an attached, live row of the LakeTiny table; detached or deleted rows and rows of
        /// other tables are rejected before any field is read.
        /// </summary>
        public LakeTinyData(DataRow row)
        {
            if (row == null) throw new ArgumentNullException("row");
            if (row.RowState == DataRowState.Detached) throw new ArgumentException("RowState cannot be 'Detached'", "row");
            if (row.RowState == DataRowState.Deleted) throw new ArgumentException("RowState cannot be 'Deleted'", "row");
            if (row.Table == null) throw new ArgumentException("Table cannot be null", "row");
            if (row.Table.TableName != LakeTinyData.TableName) throw new ArgumentException(String.Format("DataRow of wrong table, expected \"{0}.\", but received \"{1}\"", LakeTinyData.TableName, row.Table.TableName));
            // The source row is kept before the fields are copied out of it.
            Row = row;

            TypeSafeRow typedRow = new TypeSafeRow(row);
            this.LakeTinyID = typedRow.Field<uint>("LakeTinyID");
            this.IsSupported = typedRow.Field<bool>("IsSupported");
            this.IsEnabled = typedRow.Field<bool>("IsEnabled");
            this.IsAutoMode = typedRow.Field<bool>("IsAutoMode");
            this.Gear = typedRow.Field<char>("Gear");
            this.PowerScheme = typedRow.Field<string>("PowerScheme");
        }

        /// <summary>
        /// The input must be a boxed uint; any other boxed type throws InvalidCastException on
        /// unboxing.
        /// </summary>
        public override void SetID(object input)
        {
            this.LakeTinyID = (uint)input;
        }

        #region Data Schema

        /// <summary>
        /// Provides access to the column for field LakeTinyID.
        /// </summary>
        public uint LakeTinyID { get; set; }
        /// <summary>
        /// Provides access to the column for field IsSupported.
        /// </summary>
        public bool IsSupported { get; set; }
        /// <summary>
        /// Provides access to the column for field IsEnabled.
        /// </summary>
        public bool IsEnabled { get; set; }
        /// <summary>
        /// Provides access to the column for field IsAutoMode.
        /// </summary>
        public bool IsAutoMode { get; set; }
        /// <summary>
        /// Provides access to the column for field Gear.
        /// </summary>
        public char Gear { get; set; }
        /// <summary>
        /// Provides access to the column for field PowerScheme.
        /// </summary>
        public string PowerScheme { get; set; }
        /// <summary>
        /// Provides access to the column for field UpdateNumber.
        /// </summary>
        public int? UpdateNumber { get; set; }

        /// <summary>
        /// Only the keys are compared; item must be a LakeTinyData or the cast throws.
        /// </summary>
        public override bool KeysMatch(PsiTableData item)
        {
            return this.LakeTinyID == ((LakeTinyData)item).LakeTinyID;
        }

        /// <summary>
        /// Queries the provided <paramref name="datasetToSearch">data set</paramref> for an existing
        /// <see cref="DataRow"/> with a matching primary key.
        /// </summary>
        /// <param name="datasetToSearch">Non-null <see cref="DataSet"/> that is well-formed with a table named as TableName.</param>
        /// <returns>A matching <see cref="DataRow"/> or <see langword="null" />.</returns>
        public DataRow Find(DataSet datasetToSearch)
        {
            if (datasetToSearch == null)
            {
                throw new ArgumentNullException("datasetToSearch");
            }

            if (!datasetToSearch.Tables.Contains(LakeTinyData.TableName))
            {
                throw new ArgumentException("datasetToSearch missing table \"LakeTiny.\"");
            }

            // The lookup uses LakeTinyID alone, so the table's primary key must be that single
            // column or Rows.Find throws.
            object[] searchKey = new object[] { this.LakeTinyID };

            return datasetToSearch.Tables[TableName].Rows.Find(searchKey);
        }

        /// <summary>
        /// Updates the <paramref name="datasetToUpdate">provided data set</paramref> by setting or creating the related rows that match the primary key of the data
        /// contained in this class instance.
        /// </summary>
        /// <param name="datasetToUpdate">Non-null <see cref="DataSet"/> that is well-formed with a table named as TableName.</param>
        /// <returns>The <see cref="DataRow" /> that was updated by the provided data or was added to the provided table.</returns>
        /// <remarks>
        /// Since it is often necessary to create a new row and then copy the
        /// <see cref="DataRow.ItemArray" /> from the new row to an existing row,
        /// this method also helps in those scenarios. An empty table with the same
        /// schema as the provided <paramref name="datasetToUpdate" /> is used to
        /// construct the new row and then the <paramref name="datasetToUpdate"/>
        /// is queried for a matching row. If a matching row is <i>not</i> found,
        /// then the new row is added to the dataset and the new row is returned.
        /// Otherwise, the provided data is used to copy the new row data to the
        /// existing row and the existing row is returned.
        /// </remarks>
        public DataRow CreateOrUpdate(DataSet datasetToUpdate)
        {
            // Both checks run before anything is built, so a bad data set leaves no partial
            // changes.
            DataRow result = null;
            if (datasetToUpdate == null)
            {
                throw new ArgumentNullException("datasetToUpdate");
            }

            if (!datasetToUpdate.Tables.Contains(LakeTinyData.TableName))
            {
                throw new ArgumentException("datasetToUpdate missing table \"LakeTiny.\"");
            }

            // Clone copies the schema without the rows, so the values can be staged in a row with
            // the same column types and defaults without touching the real table.
            DataTable tmp = datasetToUpdate.Tables[TableName].Clone();
            DataRow input = tmp.NewRow();

            TypeSafeRow typedRow = new TypeSafeRow(input);

            typedRow.SetField<uint>("LakeTinyID", this.LakeTinyID);
            typedRow.SetField<bool>("IsSupported", this.IsSupported);
            typedRow.SetField<bool>("IsEnabled", this.IsEnabled);
            typedRow.SetField<bool>("IsAutoMode", this.IsAutoMode);
            typedRow.SetField<char>("Gear", this.Gear);
            typedRow.SetField<string>("PowerScheme", this.PowerScheme);

            // Throws when UpdateNumber is null, so a caller must assign it first.
            typedRow.SetField<Int32>("UpdateNumber", this.UpdateNumber.Value);

            result = Find(datasetToUpdate);
            if (result != null)
            {
                // Only update if there is a difference
                TypeSafeRow typedResult = new TypeSafeRow(result);
                // UpdateNumber is not part of this comparison, so a row whose data fields are all
                // unchanged keeps its old update number.
                if (typedResult.Field<uint>("LakeTinyID") == typedRow.Field<uint>("LakeTinyID") &&
                typedResult.Field<bool>("IsSupported") == typedRow.Field<bool>("IsSupported") &&
                typedResult.Field<bool>("IsEnabled") == typedRow.Field<bool>("IsEnabled") &&
                typedResult.Field<bool>("IsAutoMode") == typedRow.Field<bool>("IsAutoMode") &&
                typedResult.Field<char>("Gear") == typedRow.Field<char>("Gear") &&
                typedResult.Field<string>("PowerScheme") == typedRow.Field<string>("PowerScheme"))
                { }
                else
                {
                    // A change in any field overwrites every writable column, UpdateNumber
                    // included, which marks the existing row as modified.
                    foreach (DataColumn aCol in datasetToUpdate.Tables[TableName].Columns)
                    {
                        // Copy back only the writable columns
                        if (!aCol.ReadOnly && !aCol.AutoIncrement)
                        {
                            result[aCol] = input[aCol.ColumnName];
                        }
                    } // end copying data
                } // end updating the existing row
            }
            else
            {
                // The new row comes from the target table, so columns that are skipped keep that
                // table's own defaults and auto-increment values.
                DataRow newRow = datasetToUpdate.Tables[TableName].NewRow();
                foreach (DataColumn aCol in datasetToUpdate.Tables[TableName].Columns)
                {
                    if (!aCol.ReadOnly && !aCol.AutoIncrement)
                    {
                        newRow[aCol] = input[aCol.ColumnName];
                    }
                } // end copying data

                // Adding fails with a constraint error if the table already holds this key, which
                // cannot happen here because Find returned nothing for it.
                datasetToUpdate.Tables[TableName].Rows.Add(newRow);
                result = newRow;
            } // end didn't find one, so we are adding a new one

            // Only the staging table is released; result always belongs to datasetToUpdate.
            tmp.Clear();
            tmp.Dispose();
            tmp = null;
            input = null;

            return result;
        }
        #endregion
    }
}
