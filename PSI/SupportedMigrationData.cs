using System;
using System.Data;

namespace PSI
{
	/// <summary>
	/// One record of the SupportedMigration table. The constructor loads it from a row, and CreateOrUpdate
	/// writes it back keyed by ControllerType, FromRaidType and ToRaidType.
	/// </summary>
	public class SupportedMigrationData : PsiTableData
	{
		public const string TableName = "SupportedMigration";

		// Default constructor
		public SupportedMigrationData()
			:base()
		{
		}

		// Constructor to instantiate an instance of "SupportedMigrationData" based on a data row.
		public SupportedMigrationData(DataRow row)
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
			if (row.Table.TableName != "SupportedMigration")
			{
				throw new ArgumentException(string.Format("DataRow of wrong table, expected \"SupportedMigration.\", but received \"{0}\"", row.Table.TableName));
			}

			// Set data fields from row passed in
			this.Row = row;
			this.ControllerType = (ControllerDomain)Enum.Parse(typeof(ControllerDomain), (row["ControllerType"] as string));
			this.FromRaidType = row["FromRaidType"] as string;
			this.ToRaidType = row["ToRaidType"] as string;
			this.IsDiskAddRequired = (bool)row["IsDiskAddRequired"];
			return;
		}

		#region Properties
		public ControllerDomain ControllerType
		{ get; set; }

		public string FromRaidType
		{ get; set; }

		public string ToRaidType
		{ get; set; }

		public Boolean IsDiskAddRequired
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

			if (!datasetToUpdate.Tables.Contains("SupportedMigration"))
			{
				throw new ArgumentException("datasetToUpdate missing table \"SupportedMigration.\"");
			}

			// Clone copies only the schema, so newRow gets the column types of the real table
			// and nothing is added to the data set until a find or add decision is made.
			DataTable dataToUpdate = datasetToUpdate.Tables["SupportedMigration"].Clone();

			DataRow newRow = dataToUpdate.NewRow();

			newRow["ControllerType"] = Enum.GetName(typeof(ControllerDomain), this.ControllerType); /* PRIMARY KEY */
			newRow["FromRaidType"] = this.FromRaidType; /* PRIMARY KEY */
			newRow["ToRaidType"] = this.ToRaidType; /* PRIMARY KEY */
			newRow["IsDiskAddRequired"] = this.IsDiskAddRequired;
			newRow["UpdateNumber"] = (Int32)this.UpdateNumber;
			returnRow = this.Find(datasetToUpdate);
			if (returnRow != null)
			{
				// found...check to see if anything changed...
				if ((returnRow["ControllerType"] as string) == (newRow["ControllerType"] as string) &&
					(returnRow["FromRaidType"] as string) == (newRow["FromRaidType"] as string) &&
					(returnRow["ToRaidType"] as string) == (newRow["ToRaidType"] as string) &&
					(bool)returnRow["IsDiskAddRequired"] == (bool)newRow["IsDiskAddRequired"])
				{
					// nothing changed, don't update...
				}
				else
				{
					foreach (DataColumn c in datasetToUpdate.Tables["SupportedMigration"].Columns)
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
				DataRow addRow = datasetToUpdate.Tables["SupportedMigration"].NewRow();
				foreach (DataColumn c in datasetToUpdate.Tables["SupportedMigration"].Columns)
				{
					if ((!c.ReadOnly) &&
						(!c.AutoIncrement))
					{
						addRow[c] = newRow[c.ColumnName];
					}
				}
				datasetToUpdate.Tables["SupportedMigration"].Rows.Add(addRow);
			}
			dataToUpdate.Clear();
			dataToUpdate.Dispose();
			dataToUpdate = null;
			newRow = null;
			return returnRow;
		}

		/// <summary>
		/// Looks up this record's row in the data set by its ControllerType and FromRaidType and ToRaidType key. It returns null
		/// when no row has that key.
		/// </summary>
		public DataRow Find(DataSet datasetToSearch)
		{
			if (datasetToSearch == null)
			{
				throw new ArgumentNullException("datasetToSearch");
			}

			if (!datasetToSearch.Tables.Contains("SupportedMigration"))
			{
				throw new ArgumentException("datasetToSearch missing table \"SupportedMigration.\"");
			}

			object[] key = { this.ControllerType, this.FromRaidType, this.ToRaidType };
			// The enum key is matched by name, since the key column holds the enum name.
			return datasetToSearch.Tables["SupportedMigration"].Rows.Find(key);

		}

		public override bool KeysMatch(PsiTableData item)
		{
			SupportedMigrationData data = (SupportedMigrationData)item;
			return (this.ControllerType == data.ControllerType &&
				this.FromRaidType == data.FromRaidType &&
				this.ToRaidType == data.ToRaidType);
		}
	}
}
