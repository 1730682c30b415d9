using System;
using System.Data;

namespace PSI
{
	/// <summary>
	/// One record of the ControllerRaidAttribute table. The constructor loads it from a row, and
	/// CreateOrUpdate writes it back keyed by ControllerID and RaidType.
	/// </summary>
	public class ControllerRaidAttributeData : PsiTableData
	{
		public const string TableName = "ControllerRaidAttribute";

		// Default constructor
		public ControllerRaidAttributeData()
			:base()
		{
		}

		// Constructor to instantiate an instance of "ControllerRaidAttributeData" based on a data row.
		public ControllerRaidAttributeData(DataRow row)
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
			if (row.Table.TableName != "ControllerRaidAttribute")
			{
				throw new ArgumentException(string.Format("DataRow of wrong table, expected \"ControllerRaidAttribute.\", but received \"{0}\"", row.Table.TableName));
			}

			// Set data fields from row passed in
			this.Row = row;
			this.ControllerType = (ControllerDomain)Enum.Parse(typeof(ControllerDomain), (row["ControllerType"] as string));
			this.ControllerID = (uint)row["ControllerID"];
			this.RaidType = row["RaidType"] as string;
			this.DefaultStripSize = (StripSizeDomain)Enum.Parse(typeof(StripSizeDomain), (row["DefaultStripSize"] as string));
			this.DefaultIntelSsdStripSize = (StripSizeDomain)Enum.Parse(typeof(StripSizeDomain), (row["DefaultIntelSsdStripSize"] as string));
			return;
		}

		#region Properties
		public ControllerDomain ControllerType
		{ get; set; }

		public UInt32 ControllerID
		{ get; set; }

		public string RaidType
		{ get; set; }

		public StripSizeDomain DefaultStripSize
		{ get; set; }

		public StripSizeDomain DefaultIntelSsdStripSize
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

			if (!datasetToUpdate.Tables.Contains("ControllerRaidAttribute"))
			{
				throw new ArgumentException("datasetToUpdate missing table \"ControllerRaidAttribute.\"");
			}

			// Clone copies only the schema, so newRow gets the column types of the real table
			// and nothing is added to the data set until a find or add decision is made.
			DataTable dataToUpdate = datasetToUpdate.Tables["ControllerRaidAttribute"].Clone();

			DataRow newRow = dataToUpdate.NewRow();

			newRow["ControllerType"] = Enum.GetName(typeof(ControllerDomain), this.ControllerType);
			newRow["ControllerID"] = this.ControllerID; /* PRIMARY KEY */
			newRow["RaidType"] = this.RaidType; /* PRIMARY KEY */
			newRow["DefaultStripSize"] = Enum.GetName(typeof(StripSizeDomain), this.DefaultStripSize);
			newRow["DefaultIntelSsdStripSize"] = Enum.GetName(typeof(StripSizeDomain), this.DefaultIntelSsdStripSize);
			newRow["UpdateNumber"] = (Int32)this.UpdateNumber;
			returnRow = this.Find(datasetToUpdate);
			if (returnRow != null)
			{
				// found...check to see if anything changed...
				if ((returnRow["ControllerType"] as string) == (newRow["ControllerType"] as string) &&
					(uint)returnRow["ControllerID"] == (uint)newRow["ControllerID"] &&
					(returnRow["RaidType"] as string) == (newRow["RaidType"] as string) &&
					(returnRow["DefaultStripSize"] as string) == (newRow["DefaultStripSize"] as string) &&
					(returnRow["DefaultIntelSsdStripSize"] as string) == (newRow["DefaultIntelSsdStripSize"] as string))
				{
					// nothing changed, don't update...
				}
				else
				{
					foreach (DataColumn c in datasetToUpdate.Tables["ControllerRaidAttribute"].Columns)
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
				DataRow addRow = datasetToUpdate.Tables["ControllerRaidAttribute"].NewRow();
				foreach (DataColumn c in datasetToUpdate.Tables["ControllerRaidAttribute"].Columns)
				{
					if ((!c.ReadOnly) &&
						(!c.AutoIncrement))
					{
						addRow[c] = newRow[c.ColumnName];
					}
				}
				datasetToUpdate.Tables["ControllerRaidAttribute"].Rows.Add(addRow);
			}
			dataToUpdate.Clear();
			dataToUpdate.Dispose();
			dataToUpdate = null;
			newRow = null;
			return returnRow;
		}

		/// <summary>
		/// Looks up this record's row in the data set by its ControllerID and RaidType key. It returns null
		/// when no row has that key.
		/// </summary>
		public DataRow Find(DataSet datasetToSearch)
		{
			if (datasetToSearch == null)
			{
				throw new ArgumentNullException("datasetToSearch");
			}

			if (!datasetToSearch.Tables.Contains("ControllerRaidAttribute"))
			{
				throw new ArgumentException("datasetToSearch missing table \"ControllerRaidAttribute.\"");
			}

			object[] key = { this.ControllerID, this.RaidType };
			return datasetToSearch.Tables["ControllerRaidAttribute"].Rows.Find(key);

		}

		public override bool KeysMatch(PsiTableData item)
		{
			ControllerRaidAttributeData data = (ControllerRaidAttributeData)item;
			return (this.ControllerID == data.ControllerID &&
				this.RaidType == data.RaidType);
		}
	}
}
