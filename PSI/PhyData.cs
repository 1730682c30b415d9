using System;
using System.Data;

namespace PSI
{
	/// <summary>
	/// One record of the Phy table. The constructor loads it from a row, UpdateInfo fills it from the
	/// driver's phy information, and CreateOrUpdate writes it back keyed by Phy.
	/// </summary>
	public class PhyData : PsiTableData
	{
		public const string TableName = "Phy";

		// Default constructor
		public PhyData()
			:base()
		{
		}

		// Constructor to instantiate an instance of "PhyData" based on a data row.
		public PhyData(DataRow row)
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
			if (row.Table.TableName != "Phy")
			{
				throw new ArgumentException(string.Format("DataRow of wrong table, expected \"Phy.\", but received \"{0}\"", row.Table.TableName));
			}

			// Set data fields from row passed in
			this.Row = row;
			this.Phy = (uint)row["Phy"];
			this.Protocol = (PhyProtocolDomain)Enum.Parse(typeof(PhyProtocolDomain), (row["Protocol"] as string));
			this.Speed = (PhySpeedDomain)Enum.Parse(typeof(PhySpeedDomain), (row["Speed"] as string));
			return;
		}

		#region Properties
		public UInt32 Phy
		{ get; set; }

		public PhyProtocolDomain Protocol
		{ get; set; }

		public PhySpeedDomain Speed
		{ get; set; }

		public Int32? UpdateNumber
		{ get; set; }
		#endregion

		/// <summary>
		/// Copies the driver's phy information into this record: the handle becomes Phy. UpdateNumber is
		/// left for the caller to set.
		/// </summary>
		public void UpdateInfo(PsiData.managed_PhyInfo phyInfo)
		{
			this.Phy = phyInfo.phyHandle;
			this.Protocol = PsiSystemDataModel.ConvertTo<PhyProtocolDomain>(phyInfo.protocol);
			this.Speed = PsiSystemDataModel.ConvertTo<PhySpeedDomain>(phyInfo.speed);
		}

		// Create or Update a Row in a dataSet
		public DataRow CreateOrUpdate(DataSet datasetToUpdate)
		{
			DataRow returnRow = null;
			if (datasetToUpdate == null)
			{
				throw new ArgumentNullException("datasetToUpdate");
			}

			if (!datasetToUpdate.Tables.Contains("Phy"))
			{
				throw new ArgumentException("datasetToUpdate missing table \"Phy.\"");
			}

			// Clone copies only the schema, so newRow gets the column types of the real table
			// and nothing is added to the data set until a find or add decision is made.
			DataTable dataToUpdate = datasetToUpdate.Tables["Phy"].Clone();

			DataRow newRow = dataToUpdate.NewRow();

			newRow["Phy"] = this.Phy; /* PRIMARY KEY */
			newRow["Protocol"] = Enum.GetName(typeof(PhyProtocolDomain), this.Protocol);
			newRow["Speed"] = Enum.GetName(typeof(PhySpeedDomain), this.Speed);
			newRow["UpdateNumber"] = (Int32)this.UpdateNumber;
			returnRow = this.Find(datasetToUpdate);
			if (returnRow != null)
			{
				// found...check to see if anything changed...
				if ((uint)returnRow["Phy"] == (uint)newRow["Phy"] &&
					(returnRow["Protocol"] as string) == (newRow["Protocol"] as string) &&
					(returnRow["Speed"] as string) == (newRow["Speed"] as string))
				{
					// nothing changed, don't update...
				}
				else
				{
					foreach (DataColumn c in datasetToUpdate.Tables["Phy"].Columns)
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
				DataRow addRow = datasetToUpdate.Tables["Phy"].NewRow();
				foreach (DataColumn c in datasetToUpdate.Tables["Phy"].Columns)
				{
					if ((!c.ReadOnly) &&
						(!c.AutoIncrement))
					{
						addRow[c] = newRow[c.ColumnName];
					}
				}
				datasetToUpdate.Tables["Phy"].Rows.Add(addRow);
			}
			dataToUpdate.Clear();
			dataToUpdate.Dispose();
			dataToUpdate = null;
			newRow = null;
			return returnRow;
		}

		/// <summary>
		/// Looks up this record's row in the data set by its Phy key. It returns null
		/// when no row has that key.
		/// </summary>
		public DataRow Find(DataSet datasetToSearch)
		{
			if (datasetToSearch == null)
			{
				throw new ArgumentNullException("datasetToSearch");
			}

			if (!datasetToSearch.Tables.Contains("Phy"))
			{
				throw new ArgumentException("datasetToSearch missing table \"Phy.\"");
			}

			object[] key = { this.Phy };
			return datasetToSearch.Tables["Phy"].Rows.Find(key);

		}

		public override bool KeysMatch(PsiTableData item)
		{
			PhyData data = (PhyData)item;
			return (this.Phy == data.Phy);
		}
	}
}
