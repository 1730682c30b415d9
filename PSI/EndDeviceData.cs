using System;
using System.Data;

namespace PSI
{
	/// <summary>
	/// One record of the EndDevice table. The constructor loads it from a row, UpdateEndDeviceData fills
	/// it from the driver's end device information, and CreateOrUpdate writes it back keyed by DeviceID.
	/// </summary>
	public class EndDeviceData : PsiTableData
	{
		public const string TableName = "EndDevice";

		// Default constructor
		public EndDeviceData()
			:base()
		{
		}

		// Constructor to instantiate an instance of "EndDeviceData" based on a data row.
		public EndDeviceData(DataRow row)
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
			if (row.Table.TableName != "EndDevice")
			{
				throw new ArgumentException(string.Format("DataRow of wrong table, expected \"EndDevice.\", but received \"{0}\"", row.Table.TableName));
			}

			// Set data fields from row passed in
			this.Row = row;
			this.DeviceID = (uint)row["DeviceID"];
			this.Controller = row["Controller"] as string;
			this.EndDeviceType = (EndDeviceTypeDomain)Enum.Parse(typeof(EndDeviceTypeDomain), (row["EndDeviceType"] as string));
			return;
		}

		#region Properties
		public UInt32 DeviceID
		{ get; set; }

		public string Controller
		{ get; set; }

		public EndDeviceTypeDomain EndDeviceType
		{ get; set; }

		public Int32? UpdateNumber
		{ get; set; }
		#endregion

		/// <summary>
		/// Copies the driver's end device information into this record; the controller gives the
		/// Controller name. UpdateNumber is left for the caller to set.
		/// </summary>
		public void UpdateEndDeviceData(PsiData.managed_EndDeviceInfo endDeviceInfo, PsiData.managed_ControllerInfo controllerInfo)
		{
			this.DeviceID = endDeviceInfo.endDeviceHandle;
			this.Controller = controllerInfo.controllerName;
			this.EndDeviceType = PsiSystemDataModel.ConvertTo<EndDeviceTypeDomain>(endDeviceInfo.endDeviceType);
		}

		/// <summary>
		/// Fills disk from the end device information when the device is a disk, and returns true. For
		/// any other device type disk is left unchanged and false is returned. arrayInfo is the array the
		/// disk belongs to, or null; its name goes into disk.Array. UpdateNumber is left for the caller to
		/// set.
		/// </summary>
		public bool UpdateDiskData(DiskData disk, PsiData.managed_EndDeviceInfo endDeviceInfo, PsiData.managed_ArrayInfo arrayInfo)
		{
			if (PsiSystemDataModel.ConvertTo<EndDeviceTypeDomain>(endDeviceInfo.endDeviceType) != EndDeviceTypeDomain.Disk)
			{
				return false;
			}

			disk.DeviceID = endDeviceInfo.endDeviceHandle;
			disk.State = PsiSystemDataModel.ConvertTo<DiskStateDomain>(endDeviceInfo.diskState);
			disk.Usage = PsiSystemDataModel.ConvertTo<DiskUsageDomain>(endDeviceInfo.diskUsage);
			disk.Array = (arrayInfo != null) ? arrayInfo.arrayName : null;
			return true;
		}

		// Create or Update a Row in a dataSet
		public DataRow CreateOrUpdate(DataSet datasetToUpdate)
		{
			DataRow returnRow = null;
			if (datasetToUpdate == null)
			{
				throw new ArgumentNullException("datasetToUpdate");
			}

			if (!datasetToUpdate.Tables.Contains("EndDevice"))
			{
				throw new ArgumentException("datasetToUpdate missing table \"EndDevice.\"");
			}

			// Clone copies only the schema, so newRow gets the column types of the real table
			// and nothing is added to the data set until a find or add decision is made.
			DataTable dataToUpdate = datasetToUpdate.Tables["EndDevice"].Clone();

			DataRow newRow = dataToUpdate.NewRow();

			newRow["DeviceID"] = this.DeviceID; /* PRIMARY KEY */
			newRow["Controller"] = this.Controller;
			newRow["EndDeviceType"] = Enum.GetName(typeof(EndDeviceTypeDomain), this.EndDeviceType);
			newRow["UpdateNumber"] = (Int32)this.UpdateNumber;
			returnRow = this.Find(datasetToUpdate);
			if (returnRow != null)
			{
				// found...check to see if anything changed...
				if ((uint)returnRow["DeviceID"] == (uint)newRow["DeviceID"] &&
					(returnRow["Controller"] as string) == (newRow["Controller"] as string) &&
					(returnRow["EndDeviceType"] as string) == (newRow["EndDeviceType"] as string))
				{
					// nothing changed, don't update...
				}
				else
				{
					foreach (DataColumn c in datasetToUpdate.Tables["EndDevice"].Columns)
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
				DataRow addRow = datasetToUpdate.Tables["EndDevice"].NewRow();
				foreach (DataColumn c in datasetToUpdate.Tables["EndDevice"].Columns)
				{
					if ((!c.ReadOnly) &&
						(!c.AutoIncrement))
					{
						addRow[c] = newRow[c.ColumnName];
					}
				}
				datasetToUpdate.Tables["EndDevice"].Rows.Add(addRow);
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

			if (!datasetToSearch.Tables.Contains("EndDevice"))
			{
				throw new ArgumentException("datasetToSearch missing table \"EndDevice.\"");
			}

			object[] key = { this.DeviceID };
			return datasetToSearch.Tables["EndDevice"].Rows.Find(key);

		}

		public override bool KeysMatch(PsiTableData item)
		{
			EndDeviceData data = (EndDeviceData)item;
			return (this.DeviceID == data.DeviceID);
		}
	}
}
