using System;
using System.Data;

namespace PSI
{
	/// <summary>
	/// One record of the ControllerFeature table. The constructor loads it from a row, and CreateOrUpdate
	/// writes it back keyed by Controller and Feature.
	/// </summary>
	public class ControllerFeatureData : PsiTableData
	{
		public const string TableName = "ControllerFeature";

		// Default constructor
		public ControllerFeatureData()
			:base()
		{
		}

		// Constructor to instantiate an instance of "ControllerFeatureData" based on a data row.
		public ControllerFeatureData(DataRow row)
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
			if (row.Table.TableName != "ControllerFeature")
			{
				throw new ArgumentException(string.Format("DataRow of wrong table, expected \"ControllerFeature.\", but received \"{0}\"", row.Table.TableName));
			}

			// Set data fields from row passed in
			this.Row = row;
			this.Controller = row["Controller"] as string;
			this.Feature = (ControllerFeaturesDomain)Enum.Parse(typeof(ControllerFeaturesDomain), (row["Feature"] as string));
			this.IsSupported = (bool)row["IsSupported"];
			return;
		}

		#region Properties
		public string Controller
		{ get; set; }

		public ControllerFeaturesDomain Feature
		{ get; set; }

		public Boolean IsSupported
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

			if (!datasetToUpdate.Tables.Contains("ControllerFeature"))
			{
				throw new ArgumentException("datasetToUpdate missing table \"ControllerFeature.\"");
			}

			// Clone copies only the schema, so newRow gets the column types of the real table
			// and nothing is added to the data set until a find or add decision is made.
			DataTable dataToUpdate = datasetToUpdate.Tables["ControllerFeature"].Clone();

			DataRow newRow = dataToUpdate.NewRow();

			newRow["Controller"] = this.Controller; /* PRIMARY KEY */
			newRow["Feature"] = Enum.GetName(typeof(ControllerFeaturesDomain), this.Feature); /* PRIMARY KEY */
			newRow["IsSupported"] = this.IsSupported;
			newRow["UpdateNumber"] = (Int32)this.UpdateNumber;
			returnRow = this.Find(datasetToUpdate);
			if (returnRow != null)
			{
				// found...check to see if anything changed...
				if ((returnRow["Controller"] as string) == (newRow["Controller"] as string) &&
					(returnRow["Feature"] as string) == (newRow["Feature"] as string) &&
					(bool)returnRow["IsSupported"] == (bool)newRow["IsSupported"])
				{
					// nothing changed, don't update...
				}
				else
				{
					foreach (DataColumn c in datasetToUpdate.Tables["ControllerFeature"].Columns)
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
				DataRow addRow = datasetToUpdate.Tables["ControllerFeature"].NewRow();
				foreach (DataColumn c in datasetToUpdate.Tables["ControllerFeature"].Columns)
				{
					if ((!c.ReadOnly) &&
						(!c.AutoIncrement))
					{
						addRow[c] = newRow[c.ColumnName];
					}
				}
				datasetToUpdate.Tables["ControllerFeature"].Rows.Add(addRow);
			}
			dataToUpdate.Clear();
			dataToUpdate.Dispose();
			dataToUpdate = null;
			newRow = null;
			return returnRow;
		}

		/// <summary>
		/// Looks up this record's row in the data set by its Controller and Feature key. It returns null
		/// when no row has that key.
		/// </summary>
		public DataRow Find(DataSet datasetToSearch)
		{
			if (datasetToSearch == null)
			{
				throw new ArgumentNullException("datasetToSearch");
			}

			if (!datasetToSearch.Tables.Contains("ControllerFeature"))
			{
				throw new ArgumentException("datasetToSearch missing table \"ControllerFeature.\"");
			}

			object[] key = { this.Controller, this.Feature };
			// The enum key is matched by name, since the key column holds the enum name.
			return datasetToSearch.Tables["ControllerFeature"].Rows.Find(key);

		}

		public override bool KeysMatch(PsiTableData item)
		{
			ControllerFeatureData data = (ControllerFeatureData)item;
			return (this.Controller == data.Controller &&
				this.Feature == data.Feature);
		}
	}
}
