using System;
using System.Data;

namespace PSI
{
	/// <summary>
	/// One record of the Array table. The constructor loads it from a row, UpdateInfo fills it from
	/// the driver's array information, and CreateOrUpdate writes it back keyed by ArrayID.
	/// </summary>
	public class ArrayData : PsiTableData
	{
		public const string TableName = "Array";

		// Default constructor
		public ArrayData()
			:base()
		{
		}

		// Constructor to instantiate an instance of "ArrayData" based on a data row.
		public ArrayData(DataRow row)
			:base()
		{
			// Check arguments
			if (row == null)
			{
				throw new ArgumentNullException("row");
			}
			if (row.RowState == DataRowState.Detached)
			{
				throw new ArgumentException("RowState cannot be 'Detached'", "row");
			}
			if (row.RowState == DataRowState.Deleted)
			{
				throw new ArgumentException("RowState cannot be 'Deleted'", "row");
			}
			if (row.Table == null)
			{
				throw new ArgumentException("Table cannot be null", "row");
			}
			if (row.Table.TableName != "Array")
			{
				throw new ArgumentException(string.Format("DataRow of wrong table, expected \"Array.\", but received \"{0}\"", row.Table.TableName));
			}

			// Set data fields from row passed in
			this.Row = row;
			this.ArrayID = (uint)row["ArrayID"];
			this.Array = row["Array"] as string;
			this.ArrayState = (ArrayStateDomain)Enum.Parse(typeof(ArrayStateDomain), (row["ArrayState"] as string));
			return;
		}

		#region Properties
		public UInt32 ArrayID
		{ get; set; }

		public string Array
		{ get; set; }

		public ArrayStateDomain ArrayState
		{ get; set; }

		public Int32? UpdateNumber
		{ get; set; }
		#endregion

		/// <summary>
		/// Copies the driver's array information into this record: the handle becomes ArrayID and the
		/// name becomes Array. UpdateNumber is left for the caller to set.
		/// </summary>
		public void UpdateInfo(PsiData.managed_ArrayInfo arrayInfo)
		{
			this.ArrayID = arrayInfo.arrayHandle;
			this.Array = arrayInfo.arrayName;
			this.ArrayState = PsiSystemDataModel.ConvertTo<ArrayStateDomain>(arrayInfo.arrayState);
		}

		// Create or Update a Row in a dataSet
		public DataRow CreateOrUpdate(DataSet datasetToUpdate)
		{
			DataRow returnRow = null;
			if (datasetToUpdate == null)
			{
				throw new ArgumentNullException("datasetToUpdate");
			}

			if (!datasetToUpdate.Tables.Contains("Array"))
			{
				throw new ArgumentException("datasetToUpdate missing table \"Array.\"");
			}

			// Clone copies only the schema, so newRow gets the column types of the real table
			// and nothing is added to the data set until a find or add decision is made.
			DataTable dataToUpdate = datasetToUpdate.Tables["Array"].Clone();

			DataRow newRow = dataToUpdate.NewRow();

			newRow["ArrayID"] = this.ArrayID; /* PRIMARY KEY */
			newRow["Array"] = this.Array;
			newRow["ArrayState"] = Enum.GetName(typeof(ArrayStateDomain), this.ArrayState);
			newRow["UpdateNumber"] = (Int32)this.UpdateNumber;
			returnRow = this.Find(datasetToUpdate);
			if (returnRow != null)
			{
				// found...check to see if anything changed...
				if ((uint)returnRow["ArrayID"] == (uint)newRow["ArrayID"] &&
					(returnRow["Array"] as string) == (newRow["Array"] as string) &&
					(returnRow["ArrayState"] as string) == (newRow["ArrayState"] as string))
				{
					// nothing changed, don't update...
				}
				else
				{
					foreach (DataColumn c in datasetToUpdate.Tables["Array"].Columns)
					{
						if ((!c.ReadOnly) &&
							(!c.AutoIncrement))
						{
							returnRow[c] = newRow[c.ColumnName];
						}
					}
				}
			}
			else
			{
				// Added rows are built from the live table; returnRow stays null.
				DataRow addRow = datasetToUpdate.Tables["Array"].NewRow();
				foreach (DataColumn c in datasetToUpdate.Tables["Array"].Columns)
				{
					if ((!c.ReadOnly) &&
						(!c.AutoIncrement))
					{
						addRow[c] = newRow[c.ColumnName];
					}
				}
				datasetToUpdate.Tables["Array"].Rows.Add(addRow);
			}
			dataToUpdate.Clear();
			dataToUpdate.Dispose();
			dataToUpdate = null;
			newRow = null;
			return returnRow;
		}

		/// <summary>
		/// Looks up this record's row in the data set by its ArrayID key. It returns null
		/// when no row has that key.
		/// </summary>
		public DataRow Find(DataSet datasetToSearch)
		{
			if (datasetToSearch == null)
			{
				throw new ArgumentNullException("datasetToSearch");
			}

			if (!datasetToSearch.Tables.Contains("Array"))
			{
				throw new ArgumentException("datasetToSearch missing table \"Array.\"");
			}

			object[] key = { this.ArrayID };
			return datasetToSearch.Tables["Array"].Rows.Find(key);

		}

		public override bool KeysMatch(PsiTableData item)
		{
			ArrayData data = (ArrayData)item;
			return (this.ArrayID == data.ArrayID);
		}
	}
}
