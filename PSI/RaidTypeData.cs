using System;
using System.Data;

namespace PSI
{
	/// <summary>
	/// One record of the RaidType table. The constructor loads it from a row, and CreateOrUpdate writes it
	/// back keyed by RaidType.
	/// </summary>
	public class RaidTypeData : PsiTableData
	{
		public const string TableName = "RaidType";

		// Default constructor
		public RaidTypeData()
			:base()
		{
		}

		// Constructor to instantiate an instance of "RaidTypeData" based on a data row.
		public RaidTypeData(DataRow row)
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
			if (row.Table.TableName != "RaidType")
			{
				throw new ArgumentException(string.Format("DataRow of wrong table, expected \"RaidType.\", but received \"{0}\"", row.Table.TableName));
			}

			// Set data fields from row passed in
			this.Row = row;
			this.RaidType = row["RaidType"] as string;
			this.RaidLevel = (RaidLevelDomain)Enum.Parse(typeof(RaidLevelDomain), (row["RaidLevel"] as string));
			this.DefaultDomain = (bool)row["DefaultDomain"];
			this.IsRedundant = (bool)row["IsRedundant"];
			this.IsSupported = (bool)row["IsSupported"];
			this.MinDisks = (uint)row["MinDisks"];
			this.MaxDisks = row.IsNull("MaxDisks") ? (uint?)null : (uint?)row["MaxDisks"];
			this.DiskConstraint = row.IsNull("DiskConstraint") ? (NumericParityDomain?)null : (NumericParityDomain?)Enum.Parse(typeof(NumericParityDomain), (row["DiskConstraint"] as string));
			this.IsCreated = (bool)row["IsCreated"];
			this.SizeAlgorithm = (RaidSizeAlgorithmDomain)Enum.Parse(typeof(RaidSizeAlgorithmDomain), (row["SizeAlgorithm"] as string));
			return;
		}

		#region Properties
		public string RaidType
		{ get; set; }

		public RaidLevelDomain RaidLevel
		{ get; set; }

		public Boolean DefaultDomain
		{ get; set; }

		public Boolean IsRedundant
		{ get; set; }

		public Boolean IsSupported
		{ get; set; }

		public UInt32 MinDisks
		{ get; set; }

		public UInt32? MaxDisks
		{ get; set; }

		public NumericParityDomain? DiskConstraint
		{ get; set; }

		public Boolean IsCreated
		{ get; set; }

		public RaidSizeAlgorithmDomain SizeAlgorithm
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

			if (!datasetToUpdate.Tables.Contains("RaidType"))
			{
				throw new ArgumentException("datasetToUpdate missing table \"RaidType.\"");
			}

			// Clone copies only the schema, so newRow gets the column types of the real table
			// and nothing is added to the data set until a find or add decision is made.
			DataTable dataToUpdate = datasetToUpdate.Tables["RaidType"].Clone();

			DataRow newRow = dataToUpdate.NewRow();

			newRow["RaidType"] = this.RaidType; /* PRIMARY KEY */
			newRow["RaidLevel"] = Enum.GetName(typeof(RaidLevelDomain), this.RaidLevel);
			newRow["DefaultDomain"] = this.DefaultDomain;
			newRow["IsRedundant"] = this.IsRedundant;
			newRow["IsSupported"] = this.IsSupported;
			newRow["MinDisks"] = this.MinDisks;
			if (this.MaxDisks != null)
				newRow["MaxDisks"] = this.MaxDisks.Value;
			else
				newRow["MaxDisks"] = DBNull.Value;
			if (this.DiskConstraint != null)
				newRow["DiskConstraint"] = Enum.GetName(typeof(NumericParityDomain), this.DiskConstraint.Value);
			else
				newRow["DiskConstraint"] = DBNull.Value;
			newRow["IsCreated"] = this.IsCreated;
			newRow["SizeAlgorithm"] = Enum.GetName(typeof(RaidSizeAlgorithmDomain), this.SizeAlgorithm);
			newRow["UpdateNumber"] = (Int32)this.UpdateNumber;
			returnRow = this.Find(datasetToUpdate);
			if (returnRow != null)
			{
				// found...check to see if anything changed...
				if ((returnRow["RaidType"] as string) == (newRow["RaidType"] as string) &&
					(returnRow["RaidLevel"] as string) == (newRow["RaidLevel"] as string) &&
					(bool)returnRow["DefaultDomain"] == (bool)newRow["DefaultDomain"] &&
					(bool)returnRow["IsRedundant"] == (bool)newRow["IsRedundant"] &&
					(bool)returnRow["IsSupported"] == (bool)newRow["IsSupported"] &&
					(uint)returnRow["MinDisks"] == (uint)newRow["MinDisks"] &&
					(returnRow["MaxDisks"] as uint?) == (newRow["MaxDisks"] as uint?) &&
					(returnRow["DiskConstraint"] as string) == (newRow["DiskConstraint"] as string) &&
					(bool)returnRow["IsCreated"] == (bool)newRow["IsCreated"] &&
					(returnRow["SizeAlgorithm"] as string) == (newRow["SizeAlgorithm"] as string))
				{
					// nothing changed, don't update...
				}
				else
				{
					foreach (DataColumn c in datasetToUpdate.Tables["RaidType"].Columns)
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
				DataRow addRow = datasetToUpdate.Tables["RaidType"].NewRow();
				foreach (DataColumn c in datasetToUpdate.Tables["RaidType"].Columns)
				{
					if ((!c.ReadOnly) &&
						(!c.AutoIncrement))
					{
						addRow[c] = newRow[c.ColumnName];
					}
				}
				datasetToUpdate.Tables["RaidType"].Rows.Add(addRow);
			}
			dataToUpdate.Clear();
			dataToUpdate.Dispose();
			dataToUpdate = null;
			newRow = null;
			return returnRow;
		}

		/// <summary>
		/// Looks up this record's row in the data set by its RaidType key. It returns null
		/// when no row has that key.
		/// </summary>
		public DataRow Find(DataSet datasetToSearch)
		{
			if (datasetToSearch == null)
			{
				throw new ArgumentNullException("datasetToSearch");
			}

			if (!datasetToSearch.Tables.Contains("RaidType"))
			{
				throw new ArgumentException("datasetToSearch missing table \"RaidType.\"");
			}

			object[] key = { this.RaidType };
			return datasetToSearch.Tables["RaidType"].Rows.Find(key);

		}

		public override bool KeysMatch(PsiTableData item)
		{
			RaidTypeData data = (RaidTypeData)item;
			return (this.RaidType == data.RaidType);
		}
	}
}
