using System;
using System.Data;

namespace PSI
{
	/// <summary>
	/// One record of the SupportedStripSize table. The constructor loads it from a row, and CreateOrUpdate
	/// writes it back keyed by ControllerType, RaidType and StripSize.
	/// </summary>
	public class SupportedStripSizeData : PsiTableData
	{
		public const string TableName = "SupportedStripSize";

		// Default constructor
		public SupportedStripSizeData()
			:base()
		{
		}

		// Constructor to instantiate an instance of "SupportedStripSizeData" based on a data row.
		public SupportedStripSizeData(DataRow row)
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
			if (row.Table.TableName != "SupportedStripSize")
			{
				throw new ArgumentException(string.Format("DataRow of wrong table, expected \"SupportedStripSize.\", but received \"{0}\"", row.Table.TableName));
			}

			// Set data fields from row passed in
			this.Row = row;
			this.ControllerType = (ControllerDomain)Enum.Parse(typeof(ControllerDomain), (row["ControllerType"] as string));
			this.RaidType = row["RaidType"] as string;
			this.StripSize = (StripSizeDomain)Enum.Parse(typeof(StripSizeDomain), (row["StripSize"] as string));
			return;
		}

		#region Properties
		public ControllerDomain ControllerType
		{ get; set; }

		public string RaidType
		{ get; set; }

		public StripSizeDomain StripSize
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

			if (!datasetToUpdate.Tables.Contains("SupportedStripSize"))
			{
				throw new ArgumentException("datasetToUpdate missing table \"SupportedStripSize.\"");
			}

			// Clone copies only the schema, so newRow gets the column types of the real table
			// and nothing is added to the data set until a find or add decision is made.
			DataTable dataToUpdate = datasetToUpdate.Tables["SupportedStripSize"].Clone();

			DataRow newRow = dataToUpdate.NewRow();

			newRow["ControllerType"] = Enum.GetName(typeof(ControllerDomain), this.ControllerType); /* PRIMARY KEY */
			newRow["RaidType"] = this.RaidType; /* PRIMARY KEY */
			newRow["StripSize"] = Enum.GetName(typeof(StripSizeDomain), this.StripSize); /* PRIMARY KEY */
			newRow["UpdateNumber"] = (Int32)this.UpdateNumber;
			returnRow = this.Find(datasetToUpdate);
			if (returnRow != null)
			{
				// found...check to see if anything changed...
				if ((returnRow["ControllerType"] as string) == (newRow["ControllerType"] as string) &&
					(returnRow["RaidType"] as string) == (newRow["RaidType"] as string) &&
					(returnRow["StripSize"] as string) == (newRow["StripSize"] as string))
				{
					// nothing changed, don't update...
				}
				else
				{
					foreach (DataColumn c in datasetToUpdate.Tables["SupportedStripSize"].Columns)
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
				DataRow addRow = datasetToUpdate.Tables["SupportedStripSize"].NewRow();
				foreach (DataColumn c in datasetToUpdate.Tables["SupportedStripSize"].Columns)
				{
					if ((!c.ReadOnly) &&
						(!c.AutoIncrement))
					{
						addRow[c] = newRow[c.ColumnName];
					}
				}
				datasetToUpdate.Tables["SupportedStripSize"].Rows.Add(addRow);
			}
			dataToUpdate.Clear();
			dataToUpdate.Dispose();
			dataToUpdate = null;
			newRow = null;
			return returnRow;
		}

		/// <summary>
		/// Looks up this record's row in the data set by its ControllerType and RaidType and StripSize key. It returns null
		/// when no row has that key.
		/// </summary>
		public DataRow Find(DataSet datasetToSearch)
		{
			if (datasetToSearch == null)
			{
				throw new ArgumentNullException("datasetToSearch");
			}

			if (!datasetToSearch.Tables.Contains("SupportedStripSize"))
			{
				throw new ArgumentException("datasetToSearch missing table \"SupportedStripSize.\"");
			}

			object[] key = { this.ControllerType, this.RaidType, this.StripSize };
			// The enum keys are matched by name, since the key columns hold the enum names.
			return datasetToSearch.Tables["SupportedStripSize"].Rows.Find(key);

		}

		public override bool KeysMatch(PsiTableData item)
		{
			SupportedStripSizeData data = (SupportedStripSizeData)item;
			return (this.ControllerType == data.ControllerType &&
				this.RaidType == data.RaidType &&
				this.StripSize == data.StripSize);
		}
	}
}
