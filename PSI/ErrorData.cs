using System;
using System.Data;

namespace PSI
{
	/// <summary>
	/// One record of the Error table. The constructor loads it from a row, and CreateOrUpdate writes it
	/// back keyed by UpdateNumber (each error is recorded in an update of its own).
	/// </summary>
	public class ErrorData : PsiTableData
	{
		public const string TableName = "Error";

		// Default constructor
		public ErrorData()
			:base()
		{
		}

		// Constructor to instantiate an instance of "ErrorData" based on a data row.
		public ErrorData(DataRow row)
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
			if (row.Table.TableName != "Error")
			{
				throw new ArgumentException(string.Format("DataRow of wrong table, expected \"Error.\", but received \"{0}\"", row.Table.TableName));
			}

			// Set data fields from row passed in
			this.Row = row;
			this.Error = row["Error"] as string;
			this.ErrorCode = row.IsNull("ErrorCode") ? (int?)null : (int?)row["ErrorCode"];
			this.ErrorMessage = row["ErrorMessage"] as string;
			this.DebugInfo = row["DebugInfo"] as string;
			this.IsBusyError = row.IsNull("IsBusyError") ? (bool?)null : (bool?)row["IsBusyError"];
			this.ActionError = row.IsNull("ActionError") ? (UpdateReasonDomain?)null : (UpdateReasonDomain?)Enum.Parse(typeof(UpdateReasonDomain), (row["ActionError"] as string));
			// UpdateNumber is the key of this table, so it is read back as well.
			this.UpdateNumber = row.IsNull("UpdateNumber") ? (int?)null : (int?)row["UpdateNumber"];
			return;
		}

		#region Properties
		public string Error
		{ get; set; }

		public Int32? ErrorCode
		{ get; set; }

		public string ErrorMessage
		{ get; set; }

		public string DebugInfo
		{ get; set; }

		public Boolean? IsBusyError
		{ get; set; }

		public UpdateReasonDomain? ActionError
		{ get; set; }

		public Int32? UpdateNumber
		{ get; set; }
		#endregion

		// Create or Update a Row in a dataSet
		public DataRow CreateOrUpdate(DataSet datasetToUpdate)
		{
			DataRow returnRow = null;
			if (datasetToUpdate == null)
			{
				throw new ArgumentNullException("datasetToUpdate");
			}

			if (!datasetToUpdate.Tables.Contains("Error"))
			{
				throw new ArgumentException("datasetToUpdate missing table \"Error.\"");
			}

			// Clone copies only the schema, so newRow gets the column types of the real table
			// and nothing is added to the data set until a find or add decision is made.
			DataTable dataToUpdate = datasetToUpdate.Tables["Error"].Clone();

			DataRow newRow = dataToUpdate.NewRow();

			newRow["Error"] = this.Error;
			if (this.ErrorCode != null)
				newRow["ErrorCode"] = this.ErrorCode.Value;
			else
				newRow["ErrorCode"] = DBNull.Value;
			newRow["ErrorMessage"] = this.ErrorMessage;
			newRow["DebugInfo"] = this.DebugInfo;
			if (this.IsBusyError != null)
				newRow["IsBusyError"] = this.IsBusyError.Value;
			else
				newRow["IsBusyError"] = DBNull.Value;
			if (this.ActionError != null)
				newRow["ActionError"] = Enum.GetName(typeof(UpdateReasonDomain), this.ActionError.Value);
			else
				newRow["ActionError"] = DBNull.Value;
			newRow["UpdateNumber"] = (Int32)this.UpdateNumber; /* PRIMARY KEY */
			returnRow = this.Find(datasetToUpdate);
			if (returnRow != null)
			{
				// found...check to see if anything changed...
				if ((returnRow["Error"] as string) == (newRow["Error"] as string) &&
					(returnRow["ErrorCode"] as int?) == (newRow["ErrorCode"] as int?) &&
					(returnRow["ErrorMessage"] as string) == (newRow["ErrorMessage"] as string) &&
					(returnRow["DebugInfo"] as string) == (newRow["DebugInfo"] as string) &&
					(returnRow["IsBusyError"] as bool?) == (newRow["IsBusyError"] as bool?) &&
					(returnRow["ActionError"] as string) == (newRow["ActionError"] as string))
				{
					// nothing changed, don't update...
				}
				else
				{
					foreach (DataColumn c in datasetToUpdate.Tables["Error"].Columns)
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
				DataRow addRow = datasetToUpdate.Tables["Error"].NewRow();
				foreach (DataColumn c in datasetToUpdate.Tables["Error"].Columns)
				{
					if ((!c.ReadOnly) &&
						(!c.AutoIncrement))
					{
						addRow[c] = newRow[c.ColumnName];
					}
				}
				datasetToUpdate.Tables["Error"].Rows.Add(addRow);
			}
			dataToUpdate.Clear();
			dataToUpdate.Dispose();
			dataToUpdate = null;
			newRow = null;
			return returnRow;
		}

		/// <summary>
		/// Looks up this record's row in the data set by its UpdateNumber key. It returns null
		/// when no row has that key.
		/// </summary>
		public DataRow Find(DataSet datasetToSearch)
		{
			if (datasetToSearch == null)
			{
				throw new ArgumentNullException("datasetToSearch");
			}

			if (!datasetToSearch.Tables.Contains("Error"))
			{
				throw new ArgumentException("datasetToSearch missing table \"Error.\"");
			}

			object[] key = { this.UpdateNumber };
			return datasetToSearch.Tables["Error"].Rows.Find(key);

		}

		public override bool KeysMatch(PsiTableData item)
		{
			ErrorData data = (ErrorData)item;
			return (this.UpdateNumber == data.UpdateNumber);
		}
	}
}
