using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace PSI
{
	/// <summary>
	/// One record of the Volume table. The constructor loads it from a row, UpdateInfo fills it from
	/// the driver's volume information, and CreateOrUpdate writes it back keyed by VolumeID.
	/// </summary>
	public class VolumeData : PsiTableData
	{
		public const string TableName = "Volume";

		// Default constructor
		public VolumeData()
			:base()
		{
		}

		// Constructor to instantiate an instance of "VolumeData" based on a data row.
		public VolumeData(DataRow row)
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
			if (row.Table.TableName != "Volume")
			{
				throw new ArgumentException(string.Format("DataRow of wrong table, expected \"Volume.\", but received \"{0}\"", row.Table.TableName));
			}

			// Set data fields from row passed in
			this.Row = row;
			this.VolumeID = (uint)row["VolumeID"];
			this.Volume = row["Volume"] as string;
			this.Array = row["Array"] as string;
			this.StripSize = (StripSizeDomain)Enum.Parse(typeof(StripSizeDomain), (row["StripSize"] as string));
			this.TotalSize = (ulong)row["TotalSize"];
			this.State = (VolumeStateDomain)Enum.Parse(typeof(VolumeStateDomain), (row["State"] as string));
			this.RaidWriteHole = (RaidWriteHoleDomain)Enum.Parse(typeof(RaidWriteHoleDomain), (row["RaidWriteHole"] as string));
			this.IrrtSyncPolicy = (IrrtSyncDomain)Enum.Parse(typeof(IrrtSyncDomain), (row["IrrtSyncPolicy"] as string));
			this.IsInitialized = (bool)row["IsInitialized"];
			this.IsNvCache = (bool)row["IsNvCache"];
			return;
		}

		#region Properties
		public UInt32 VolumeID
		{ get; set; }

		public string Volume
		{ get; set; }

		public string Array
		{ get; set; }

		public StripSizeDomain StripSize
		{ get; set; }

		public UInt64 TotalSize
		{ get; set; }

		public VolumeStateDomain State
		{ get; set; }

		public RaidWriteHoleDomain RaidWriteHole
		{ get; set; }

		public IrrtSyncDomain IrrtSyncPolicy
		{ get; set; }

		public Boolean IsInitialized
		{ get; set; }

		public Boolean IsNvCache
		{ get; set; }

		public Int32? UpdateNumber
		{ get; set; }
		#endregion

		/// <summary>
		/// Copies the driver's volume information into this record. The arrays are searched for the
		/// volume's array, whose name goes into Array (null when it is not among them). IsNvCache is true
		/// when the volume's cache policy is neither Unknown nor Disabled. UpdateNumber is left for the
		/// caller to set.
		/// </summary>
		public void UpdateInfo(PsiData.managed_VolumeInfo volumeInfo, IEnumerable<PsiData.managed_ArrayInfo> arrays)
		{
			this.VolumeID = volumeInfo.volumeHandle;
			this.Volume = volumeInfo.volumeName;
			PsiData.managed_ArrayInfo arrayInfo = arrays.SingleOrDefault(x => x.arrayHandle == volumeInfo.arrayHandle);
			this.Array = (arrayInfo != null) ? arrayInfo.arrayName : null;
			this.StripSize = PsiSystemDataModel.ConvertTo<StripSizeDomain>(volumeInfo.stripSize);
			this.TotalSize = volumeInfo.totalSize;
			this.State = PsiSystemDataModel.ConvertTo<VolumeStateDomain>(volumeInfo.volumeState);
			this.RaidWriteHole = PsiSystemDataModel.ConvertTo<RaidWriteHoleDomain>(volumeInfo.raidWriteHole);
			this.IrrtSyncPolicy = PsiSystemDataModel.ConvertTo<IrrtSyncDomain>(volumeInfo.irrtSyncSetting);
			this.IsInitialized = volumeInfo.isInitialized;
			VolumeCachePolicyDomain cachePolicy = PsiSystemDataModel.ConvertTo<VolumeCachePolicyDomain>(volumeInfo.cachePolicy);
			this.IsNvCache = (cachePolicy != VolumeCachePolicyDomain.Unknown && cachePolicy != VolumeCachePolicyDomain.Disabled);
		}

		// Create or Update a Row in a dataSet
		public DataRow CreateOrUpdate(DataSet datasetToUpdate)
		{
			DataRow returnRow = null;
			if (datasetToUpdate == null)
			{
				throw new ArgumentNullException("datasetToUpdate");
			}

			if (!datasetToUpdate.Tables.Contains("Volume"))
			{
				throw new ArgumentException("datasetToUpdate missing table \"Volume.\"");
			}

			// Clone copies only the schema, so newRow gets the column types of the real table
			// and nothing is added to the data set until a find or add decision is made.
			DataTable dataToUpdate = datasetToUpdate.Tables["Volume"].Clone();

			DataRow newRow = dataToUpdate.NewRow();

			newRow["VolumeID"] = this.VolumeID; /* PRIMARY KEY */
			newRow["Volume"] = this.Volume;
			newRow["Array"] = this.Array;
			newRow["StripSize"] = Enum.GetName(typeof(StripSizeDomain), this.StripSize);
			newRow["TotalSize"] = this.TotalSize;
			newRow["State"] = Enum.GetName(typeof(VolumeStateDomain), this.State);
			newRow["RaidWriteHole"] = Enum.GetName(typeof(RaidWriteHoleDomain), this.RaidWriteHole);
			newRow["IrrtSyncPolicy"] = Enum.GetName(typeof(IrrtSyncDomain), this.IrrtSyncPolicy);
			newRow["IsInitialized"] = this.IsInitialized;
			newRow["IsNvCache"] = this.IsNvCache;
			newRow["UpdateNumber"] = (Int32)this.UpdateNumber;
			returnRow = this.Find(datasetToUpdate);
			if (returnRow != null)
			{
				// found...check to see if anything changed...
				if ((uint)returnRow["VolumeID"] == (uint)newRow["VolumeID"] &&
					(returnRow["Volume"] as string) == (newRow["Volume"] as string) &&
					(returnRow["Array"] as string) == (newRow["Array"] as string) &&
					(returnRow["StripSize"] as string) == (newRow["StripSize"] as string) &&
					(ulong)returnRow["TotalSize"] == (ulong)newRow["TotalSize"] &&
					(returnRow["State"] as string) == (newRow["State"] as string) &&
					(returnRow["RaidWriteHole"] as string) == (newRow["RaidWriteHole"] as string) &&
					(returnRow["IrrtSyncPolicy"] as string) == (newRow["IrrtSyncPolicy"] as string) &&
					(bool)returnRow["IsInitialized"] == (bool)newRow["IsInitialized"] &&
					(bool)returnRow["IsNvCache"] == (bool)newRow["IsNvCache"])
				{
					// nothing changed, don't update...
				}
				else
				{
					foreach (DataColumn c in datasetToUpdate.Tables["Volume"].Columns)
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
				DataRow addRow = datasetToUpdate.Tables["Volume"].NewRow();
				foreach (DataColumn c in datasetToUpdate.Tables["Volume"].Columns)
				{
					if ((!c.ReadOnly) &&
						(!c.AutoIncrement))
					{
						addRow[c] = newRow[c.ColumnName];
					}
				}
				datasetToUpdate.Tables["Volume"].Rows.Add(addRow);
			}
			dataToUpdate.Clear();
			dataToUpdate.Dispose();
			dataToUpdate = null;
			newRow = null;
			return returnRow;
		}

		/// <summary>
		/// Looks up this record's row in the data set by its VolumeID key. It returns null
		/// when no row has that key.
		/// </summary>
		public DataRow Find(DataSet datasetToSearch)
		{
			if (datasetToSearch == null)
			{
				throw new ArgumentNullException("datasetToSearch");
			}

			if (!datasetToSearch.Tables.Contains("Volume"))
			{
				throw new ArgumentException("datasetToSearch missing table \"Volume.\"");
			}

			object[] key = { this.VolumeID };
			return datasetToSearch.Tables["Volume"].Rows.Find(key);

		}

		public override bool KeysMatch(PsiTableData item)
		{
			VolumeData data = (VolumeData)item;
			return (this.VolumeID == data.VolumeID);
		}
	}
}
