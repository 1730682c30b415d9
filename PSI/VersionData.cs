using System;
using System.Data;

namespace PSI
{
	/// <summary>
	/// One record of the Version table. The constructor loads it from a row, and CreateOrUpdate writes it
	/// back keyed by ID and Component.
	/// </summary>
	public class VersionData : PsiTableData
	{
		public const string TableName = "Version";

		// Default constructor
		public VersionData()
			:base()
		{
		}

		// Constructor to instantiate an instance of "VersionData" based on a data row.
		public VersionData(DataRow row)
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
			if (row.Table.TableName != "Version")
			{
				throw new ArgumentException(string.Format("DataRow of wrong table, expected \"Version.\", but received \"{0}\"", row.Table.TableName));
			}

			// Set data fields from row passed in
			this.Row = row;
			this.ID = row["ID"] as string;
			this.Component = (ComponentDomain)Enum.Parse(typeof(ComponentDomain), (row["Component"] as string));
			this.MajorVersion = row.IsNull("MajorVersion") ? (uint?)null : (uint?)row["MajorVersion"];
			this.MinorVersion = row.IsNull("MinorVersion") ? (uint?)null : (uint?)row["MinorVersion"];
			this.PatchVersion = row.IsNull("PatchVersion") ? (uint?)null : (uint?)row["PatchVersion"];
			this.BuildVersion = row.IsNull("BuildVersion") ? (uint?)null : (uint?)row["BuildVersion"];
			this.VersionString = row["VersionString"] as string;
			return;
		}

		#region Properties
		public string ID
		{ get; set; }

		public ComponentDomain Component
		{ get; set; }

		public UInt32? MajorVersion
		{ get; set; }

		public UInt32? MinorVersion
		{ get; set; }

		public UInt32? PatchVersion
		{ get; set; }

		public UInt32? BuildVersion
		{ get; set; }

		public string VersionString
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

			if (!datasetToUpdate.Tables.Contains("Version"))
			{
				throw new ArgumentException("datasetToUpdate missing table \"Version.\"");
			}

			// Clone copies only the schema, so newRow gets the column types of the real table
			// and nothing is added to the data set until a find or add decision is made.
			DataTable dataToUpdate = datasetToUpdate.Tables["Version"].Clone();

			DataRow newRow = dataToUpdate.NewRow();

			newRow["ID"] = this.ID; /* PRIMARY KEY */
			newRow["Component"] = Enum.GetName(typeof(ComponentDomain), this.Component); /* PRIMARY KEY */
			if (this.MajorVersion != null)
				newRow["MajorVersion"] = this.MajorVersion.Value;
			else
				newRow["MajorVersion"] = DBNull.Value;
			if (this.MinorVersion != null)
				newRow["MinorVersion"] = this.MinorVersion.Value;
			else
				newRow["MinorVersion"] = DBNull.Value;
			if (this.PatchVersion != null)
				newRow["PatchVersion"] = this.PatchVersion.Value;
			else
				newRow["PatchVersion"] = DBNull.Value;
			if (this.BuildVersion != null)
				newRow["BuildVersion"] = this.BuildVersion.Value;
			else
				newRow["BuildVersion"] = DBNull.Value;
			newRow["VersionString"] = this.VersionString;
			newRow["UpdateNumber"] = (Int32)this.UpdateNumber;
			returnRow = this.Find(datasetToUpdate);
			if (returnRow != null)
			{
				// found...check to see if anything changed...
				if ((returnRow["ID"] as string) == (newRow["ID"] as string) &&
					(returnRow["Component"] as string) == (newRow["Component"] as string) &&
					(returnRow["MajorVersion"] as uint?) == (newRow["MajorVersion"] as uint?) &&
					(returnRow["MinorVersion"] as uint?) == (newRow["MinorVersion"] as uint?) &&
					(returnRow["PatchVersion"] as uint?) == (newRow["PatchVersion"] as uint?) &&
					(returnRow["BuildVersion"] as uint?) == (newRow["BuildVersion"] as uint?) &&
					(returnRow["VersionString"] as string) == (newRow["VersionString"] as string))
				{
					// nothing changed, don't update...
				}
				else
				{
					foreach (DataColumn c in datasetToUpdate.Tables["Version"].Columns)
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
				DataRow addRow = datasetToUpdate.Tables["Version"].NewRow();
				foreach (DataColumn c in datasetToUpdate.Tables["Version"].Columns)
				{
					if ((!c.ReadOnly) &&
						(!c.AutoIncrement))
					{
						addRow[c] = newRow[c.ColumnName];
					}
				}
				datasetToUpdate.Tables["Version"].Rows.Add(addRow);
			}
			dataToUpdate.Clear();
			dataToUpdate.Dispose();
			dataToUpdate = null;
			newRow = null;
			return returnRow;
		}

		/// <summary>
		/// Looks up this record's row in the data set by its ID and Component key. It returns null
		/// when no row has that key.
		/// </summary>
		public DataRow Find(DataSet datasetToSearch)
		{
			if (datasetToSearch == null)
			{
				throw new ArgumentNullException("datasetToSearch");
			}

			if (!datasetToSearch.Tables.Contains("Version"))
			{
				throw new ArgumentException("datasetToSearch missing table \"Version.\"");
			}

			object[] key = { this.ID, this.Component };
			return datasetToSearch.Tables["Version"].Rows.Find(key);

		}

		public override bool KeysMatch(PsiTableData item)
		{
			VersionData data = (VersionData)item;
			return (this.ID == data.ID &&
				this.Component == data.Component);
		}
	}
}
