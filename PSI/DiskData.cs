using System;
using System.Data;

namespace PSI
{
	/// <summary>
	/// One record of the Disk table. The constructor loads it from a row, EndDeviceData.UpdateDiskData
	/// fills it from the driver's end device information, and CreateOrUpdate writes it back keyed by
	/// DeviceID.
	/// </summary>
	public class DiskData : PsiTableData
	{
		public const string TableName = "Disk";

		// Default constructor
		public DiskData()
			:base()
		{
		}

		// Constructor to instantiate an instance of "DiskData" based on a data row.
		public DiskData(DataRow row)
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
			if (row.Table.TableName != "Disk")
			{
				throw new ArgumentException(string.Format("DataRow of wrong table, expected \"Disk.\", but received \"{0}\"", row.Table.TableName));
			}

			// Set data fields from row passed in
			this.Row = row;
			this.DeviceID = (uint)row["DeviceID"];
			this.State = (DiskStateDomain)Enum.Parse(typeof(DiskStateDomain), (row["State"] as string));
			this.Usage = (DiskUsageDomain)Enum.Parse(typeof(DiskUsageDomain), (row["Usage"] as string));
			this.Array = row["Array"] as string;
			return;
		}

		#region Properties
		public UInt32 DeviceID
		{ get; set; }

		public DiskStateDomain State
		{ get; set; }

		public DiskUsageDomain Usage
		{ get; set; }

		public string Array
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

			if (!datasetToUpdate.Tables.Contains("Disk"))
			{
				throw new ArgumentException("datasetToUpdate missing table \"Disk.\"");
			}

			// Clone copies only the schema, so newRow gets the column types of the real table
			// and nothing is added to the data set until a find or add decision is made.
			DataTable dataToUpdate = datasetToUpdate.Tables["Disk"].Clone();

			DataRow newRow = dataToUpdate.NewRow();

			newRow["DeviceID"] = this.DeviceID; /* PRIMARY KEY */
			newRow["State"] = Enum.GetName(typeof(DiskStateDomain), this.State);
			newRow["Usage"] = Enum.GetName(typeof(DiskUsageDomain), this.Usage);
			newRow["Array"] = this.Array;
			newRow["UpdateNumber"] = (Int32)this.UpdateNumber;
			returnRow = this.Find(datasetToUpdate);
			if (returnRow != null)
			{
				// found...check to see if anything changed...
				if ((uint)returnRow["DeviceID"] == (uint)newRow["DeviceID"] &&
					(returnRow["State"] as string) == (newRow["State"] as string) &&
					(returnRow["Usage"] as string) == (newRow["Usage"] as string) &&
					(returnRow["Array"] as string) == (newRow["Array"] as string))
				{
					// nothing changed, don't update...
				}
				else
				{
					foreach (DataColumn c in datasetToUpdate.Tables["Disk"].Columns)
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
				DataRow addRow = datasetToUpdate.Tables["Disk"].NewRow();
				foreach (DataColumn c in datasetToUpdate.Tables["Disk"].Columns)
				{
					if ((!c.ReadOnly) &&
						(!c.AutoIncrement))
					{
						addRow[c] = newRow[c.ColumnName];
					}
				}
				datasetToUpdate.Tables["Disk"].Rows.Add(addRow);
			}
			dataToUpdate.Clear();
			dataToUpdate.Dispose();
			dataToUpdate = null;
			newRow = null;
			return returnRow;
		}

		/// <summary>
		/// Looks up this record's row in the data set by its DeviceID key. It returns null
		/// when no row has that key.
		/// </summary>
		public DataRow Find(DataSet datasetToSearch)
		{
			if (datasetToSearch == null)
			{
				throw new ArgumentNullException("datasetToSearch");
			}

			if (!datasetToSearch.Tables.Contains("Disk"))
			{
				throw new ArgumentException("datasetToSearch missing table \"Disk.\"");
			}

			object[] key = { this.DeviceID };
			return datasetToSearch.Tables["Disk"].Rows.Find(key);

		}

		public override bool KeysMatch(PsiTableData item)
		{
			DiskData data = (DiskData)item;
			return (this.DeviceID == data.DeviceID);
		}
	}
}
