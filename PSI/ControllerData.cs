/*
 * Maps one row of the Controller table in an ADO.NET DataSet to a typed object and back. The
 * DataRow constructor checks the row, then reads every column: nullable properties become null
 * where the column holds DBNull, and enum properties are parsed from the member names stored as
 * strings. CreateOrUpdate goes the other way. It fills a scratch row that uses the table's schema,
 * looks up the existing row by the Controller key through Find, and then either copies changed
 * values into that row or adds a new one. KeysMatch compares two instances on the same single key
 * that Find uses.
 */
using System;
using System.Data;

namespace PSI
{
	public class ControllerData : PsiTableData
	{
		/// <summary>
		/// Name of the DataTable this class reads and writes; the methods below match on the same
		/// literal "Controller".
		/// </summary>
		public const string TableName = "Controller";

		// Default constructor
		public ControllerData()
			:base()
		{
		}

		// Constructor to instantiate an instance of "ControllerData" based on a data row.
		public ControllerData(DataRow row)
			:base()
		{
			// Check arguments
			if (row == null)
			{
				throw new ArgumentNullException("row");
			}
			// Detached rows are not in the table's Rows collection, and reading fields of a
			// Deleted row throws. Both states are refused before any field is read.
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
			// The name comparison is exact and case-sensitive, so a table named "controller" is
			// refused.
			if (row.Table.TableName != "Controller")
			{
				throw new ArgumentException(string.Format("DataRow of wrong table, expected \"Controller.\", but received \"{0}\"", row.Table.TableName));
			}

			// Set data fields from row passed in
			this.Row = row;
			// The key column is read with "as string", so a DBNull value becomes null here rather
			// than throwing.
			this.Controller = row["Controller"] as string;
			// Non-nullable numeric columns are unboxed directly. The stored value must be boxed as
			// exactly UInt32, and DBNull in this column throws InvalidCastException.
			this.ControllerID = (uint)row["ControllerID"];
			// Enum columns hold member names. "as string" turns DBNull into null, which makes
			// Enum.Parse throw ArgumentNullException, and an unknown name throws
			// ArgumentException.
			this.ControllerType = (ControllerDomain)Enum.Parse(typeof(ControllerDomain), (row["ControllerType"] as string));
			// Each nullable column is tested with IsNull before it is unboxed. For example, a
			// DBNull ScsiHost gives null, while a stored byte 3 gives 3.
			this.ScsiHost = row.IsNull("ScsiHost") ? (Byte?)null : (Byte?)row["ScsiHost"];
			this.ScsiBus = row.IsNull("ScsiBus") ? (Byte?)null : (Byte?)row["ScsiBus"];
			this.ScsiTarget = row.IsNull("ScsiTarget") ? (Byte?)null : (Byte?)row["ScsiTarget"];
			this.ScsiLun = row.IsNull("ScsiLun") ? (Byte?)null : (Byte?)row["ScsiLun"];
			this.TotalNumberPorts = (uint)row["TotalNumberPorts"];
			this.TotalSupportedDisks = (uint)row["TotalSupportedDisks"];
			this.VendorId = row.IsNull("VendorId") ? (UInt16?)null : (UInt16?)row["VendorId"];
			this.DeviceId = row.IsNull("DeviceId") ? (UInt16?)null : (UInt16?)row["DeviceId"];
			this.SubsystemId = row.IsNull("SubsystemId") ? (UInt16?)null : (UInt16?)row["SubsystemId"];
			this.HardwareRevision = row.IsNull("HardwareRevision") ? (Byte?)null : (Byte?)row["HardwareRevision"];
			this.SubClassCode = row.IsNull("SubClassCode") ? (Byte?)null : (Byte?)row["SubClassCode"];
			this.SubVendorId = row.IsNull("SubVendorId") ? (UInt16?)null : (UInt16?)row["SubVendorId"];
			this.MaxTotalRaidDisks = row.IsNull("MaxTotalRaidDisks") ? (uint?)null : (uint?)row["MaxTotalRaidDisks"];
			this.MaxDisksPerArray = row.IsNull("MaxDisksPerArray") ? (uint?)null : (uint?)row["MaxDisksPerArray"];
			this.MaxVolumesPerArray = row.IsNull("MaxVolumesPerArray") ? (uint?)null : (uint?)row["MaxVolumesPerArray"];
			this.MaxVolumesPerHBA = row.IsNull("MaxVolumesPerHBA") ? (uint?)null : (uint?)row["MaxVolumesPerHBA"];
			this.IsReadPatrolEnabled = row.IsNull("IsReadPatrolEnabled") ? (bool?)null : (bool?)row["IsReadPatrolEnabled"];
			this.IsXorSupportEnabled = row.IsNull("IsXorSupportEnabled") ? (bool?)null : (bool?)row["IsXorSupportEnabled"];
			this.IsRohiEnabled = row.IsNull("IsRohiEnabled") ? (bool?)null : (bool?)row["IsRohiEnabled"];
			this.SupportsUnlock = row.IsNull("SupportsUnlock") ? (bool?)null : (bool?)row["SupportsUnlock"];
			this.SupportsLocateLed = row.IsNull("SupportsLocateLed") ? (bool?)null : (bool?)row["SupportsLocateLed"];
			this.SupportsRemoveDisk = row.IsNull("SupportsRemoveDisk") ? (bool?)null : (bool?)row["SupportsRemoveDisk"];
			this.EnableCoercion = row.IsNull("EnableCoercion") ? (bool?)null : (bool?)row["EnableCoercion"];
			this.supportsZpodd = row.IsNull("supportsZpodd") ? (bool?)null : (bool?)row["supportsZpodd"];
			this.SupportsTwoTbDisks = row.IsNull("SupportsTwoTbDisks") ? (bool?)null : (bool?)row["SupportsTwoTbDisks"];
			this.SupportsNvc = row.IsNull("SupportsNvc") ? (bool?)null : (bool?)row["SupportsNvc"];
			// The remaining enum columns follow the same parse rules as ControllerType.
			this.HardwareSkuMode = (HardwareSkuVrocModeDomain)Enum.Parse(typeof(HardwareSkuVrocModeDomain), (row["HardwareSkuMode"] as string));
			this.PrebootType = (PrebootTypeDomain)Enum.Parse(typeof(PrebootTypeDomain), (row["PrebootType"] as string));
			this.TrialState = (TrialStateDomain)Enum.Parse(typeof(TrialStateDomain), (row["TrialState"] as string));
			// The stored value must be a boxed Int32; DBNull here throws InvalidCastException.
			this.remainingDays = (int)row["remainingDays"];
			return;
		}

		#region Properties
		/// <summary>
		/// Single-column primary key of the table. Find and KeysMatch identify a row only by this
		/// value.
		/// </summary>
		public string Controller
		{ get; set; }

		public UInt32 ControllerID
		{ get; set; }

		public ControllerDomain ControllerType
		{ get; set; }

		public Byte? ScsiHost
		{ get; set; }

		public Byte? ScsiBus
		{ get; set; }

		public Byte? ScsiTarget
		{ get; set; }

		public Byte? ScsiLun
		{ get; set; }

		public UInt32 TotalNumberPorts
		{ get; set; }

		public UInt32 TotalSupportedDisks
		{ get; set; }

		public UInt16? VendorId
		{ get; set; }

		public UInt16? DeviceId
		{ get; set; }

		public UInt16? SubsystemId
		{ get; set; }

		public Byte? HardwareRevision
		{ get; set; }

		public Byte? SubClassCode
		{ get; set; }

		public UInt16? SubVendorId
		{ get; set; }

		public UInt32? MaxTotalRaidDisks
		{ get; set; }

		public UInt32? MaxDisksPerArray
		{ get; set; }

		public UInt32? MaxVolumesPerArray
		{ get; set; }

		public UInt32? MaxVolumesPerHBA
		{ get; set; }

		public Boolean? IsReadPatrolEnabled
		{ get; set; }

		public Boolean? IsXorSupportEnabled
		{ get; set; }

		public Boolean? IsRohiEnabled
		{ get; set; }

		public Boolean? SupportsUnlock
		{ get; set; }

		public Boolean? SupportsLocateLed
		{ get; set; }

		public Boolean? SupportsRemoveDisk
		{ get; set; }

		public Boolean? EnableCoercion
		{ get; set; }

		public Boolean? supportsZpodd
		{ get; set; }

		public Boolean? SupportsTwoTbDisks
		{ get; set; }

		public Boolean? SupportsNvc
		{ get; set; }

		public HardwareSkuVrocModeDomain HardwareSkuMode
		{ get; set; }

		public PrebootTypeDomain PrebootType
		{ get; set; }

		public TrialStateDomain TrialState
		{ get; set; }

		public int remainingDays
		{ get; set; }

		/// <summary>
		/// The DataRow constructor does not set this property, and CreateOrUpdate requires it to
		/// hold a value.
		/// </summary>
		public Int32? UpdateNumber
		{ get; set; }
		#endregion

		// Create or Update a Row in a dataSet
		public DataRow CreateOrUpdate(DataSet datasetToUpdate)
		{
			// Stays null unless Find locates an existing row, so the method returns null after it
			// adds a new row.
			DataRow returnRow = null;
			if (datasetToUpdate == null)
			{
				throw new ArgumentNullException("datasetToUpdate");
			}

			if (!datasetToUpdate.Tables.Contains("Controller"))
			{
				throw new ArgumentException("datasetToUpdate missing table \"Controller.\"");
			}

			// Clone copies the table's columns and constraints but no rows. Values assigned below
			// are therefore converted to the real column types, and the real table is not touched.
			DataTable dataToUpdate = datasetToUpdate.Tables["Controller"].Clone();

			// newRow is never added to the scratch table; it only carries values for the
			// comparison and the copy.
			DataRow newRow = dataToUpdate.NewRow();

			newRow["Controller"] = this.Controller; /* PRIMARY KEY */
			newRow["ControllerID"] = this.ControllerID;
			newRow["ControllerType"] = Enum.GetName(typeof(ControllerDomain), this.ControllerType);
			// A null property is written as DBNull.Value, which the constructor reads back as
			// null.
			if (this.ScsiHost != null)
				newRow["ScsiHost"] = this.ScsiHost.Value;
			else
				newRow["ScsiHost"] = DBNull.Value;
			if (this.ScsiBus != null)
				newRow["ScsiBus"] = this.ScsiBus.Value;
			else
				newRow["ScsiBus"] = DBNull.Value;
			if (this.ScsiTarget != null)
				newRow["ScsiTarget"] = this.ScsiTarget.Value;
			else
				newRow["ScsiTarget"] = DBNull.Value;
			if (this.ScsiLun != null)
				newRow["ScsiLun"] = this.ScsiLun.Value;
			else
				newRow["ScsiLun"] = DBNull.Value;
			newRow["TotalNumberPorts"] = this.TotalNumberPorts;
			newRow["TotalSupportedDisks"] = this.TotalSupportedDisks;
			if (this.VendorId != null)
				newRow["VendorId"] = this.VendorId.Value;
			else
				newRow["VendorId"] = DBNull.Value;
			if (this.DeviceId != null)
				newRow["DeviceId"] = this.DeviceId.Value;
			else
				newRow["DeviceId"] = DBNull.Value;
			if (this.SubsystemId != null)
				newRow["SubsystemId"] = this.SubsystemId.Value;
			else
				newRow["SubsystemId"] = DBNull.Value;
			if (this.HardwareRevision != null)
				newRow["HardwareRevision"] = this.HardwareRevision.Value;
			else
				newRow["HardwareRevision"] = DBNull.Value;
			if (this.SubClassCode != null)
				newRow["SubClassCode"] = this.SubClassCode.Value;
			else
				newRow["SubClassCode"] = DBNull.Value;
			if (this.SubVendorId != null)
				newRow["SubVendorId"] = this.SubVendorId.Value;
			else
				newRow["SubVendorId"] = DBNull.Value;
			if (this.MaxTotalRaidDisks != null)
				newRow["MaxTotalRaidDisks"] = this.MaxTotalRaidDisks.Value;
			else
				newRow["MaxTotalRaidDisks"] = DBNull.Value;
			if (this.MaxDisksPerArray != null)
				newRow["MaxDisksPerArray"] = this.MaxDisksPerArray.Value;
			else
				newRow["MaxDisksPerArray"] = DBNull.Value;
			if (this.MaxVolumesPerArray != null)
				newRow["MaxVolumesPerArray"] = this.MaxVolumesPerArray.Value;
			else
				newRow["MaxVolumesPerArray"] = DBNull.Value;
			if (this.MaxVolumesPerHBA != null)
				newRow["MaxVolumesPerHBA"] = this.MaxVolumesPerHBA.Value;
			else
				newRow["MaxVolumesPerHBA"] = DBNull.Value;
			if (this.IsReadPatrolEnabled != null)
				newRow["IsReadPatrolEnabled"] = this.IsReadPatrolEnabled.Value;
			else
				newRow["IsReadPatrolEnabled"] = DBNull.Value;
			if (this.IsXorSupportEnabled != null)
				newRow["IsXorSupportEnabled"] = this.IsXorSupportEnabled.Value;
			else
				newRow["IsXorSupportEnabled"] = DBNull.Value;
			if (this.IsRohiEnabled != null)
				newRow["IsRohiEnabled"] = this.IsRohiEnabled.Value;
			else
				newRow["IsRohiEnabled"] = DBNull.Value;
			if (this.SupportsUnlock != null)
				newRow["SupportsUnlock"] = this.SupportsUnlock.Value;
			else
				newRow["SupportsUnlock"] = DBNull.Value;
			if (this.SupportsLocateLed != null)
				newRow["SupportsLocateLed"] = this.SupportsLocateLed.Value;
			else
				newRow["SupportsLocateLed"] = DBNull.Value;
			if (this.SupportsRemoveDisk != null)
				newRow["SupportsRemoveDisk"] = this.SupportsRemoveDisk.Value;
			else
				newRow["SupportsRemoveDisk"] = DBNull.Value;
			if (this.EnableCoercion != null)
				newRow["EnableCoercion"] = this.EnableCoercion.Value;
			else
				newRow["EnableCoercion"] = DBNull.Value;
			if (this.supportsZpodd != null)
				newRow["supportsZpodd"] = this.supportsZpodd.Value;
			else
				newRow["supportsZpodd"] = DBNull.Value;
			if (this.SupportsTwoTbDisks != null)
				newRow["SupportsTwoTbDisks"] = this.SupportsTwoTbDisks.Value;
			else
				newRow["SupportsTwoTbDisks"] = DBNull.Value;
			if (this.SupportsNvc != null)
				newRow["SupportsNvc"] = this.SupportsNvc.Value;
			else
				newRow["SupportsNvc"] = DBNull.Value;
			// Enums are written as member names, the form that the constructor parses with
			// Enum.Parse.
			newRow["HardwareSkuMode"] = Enum.GetName(typeof(HardwareSkuVrocModeDomain), this.HardwareSkuMode);
			newRow["PrebootType"] = Enum.GetName(typeof(PrebootTypeDomain), this.PrebootType);
			newRow["TrialState"] = Enum.GetName(typeof(TrialStateDomain), this.TrialState);
			newRow["remainingDays"] = this.remainingDays;
			// The explicit cast from Int32? throws InvalidOperationException when UpdateNumber is
			// null.
			newRow["UpdateNumber"] = (Int32)this.UpdateNumber;
			// Finds any existing row with the same Controller key, by primary key.
			returnRow = this.Find(datasetToUpdate);
			// Every column except UpdateNumber is compared, so a change in UpdateNumber alone
			// leaves the row untouched. The "as" casts turn DBNull on either side into null; for
			// example, a stored DBNull ScsiLun and a null ScsiLun property compare equal.
			if (returnRow != null)
			{
				// found...check to see if anything changed...
				if ((returnRow["Controller"] as string) == (newRow["Controller"] as string) &&
					(uint)returnRow["ControllerID"] == (uint)newRow["ControllerID"] &&
					(returnRow["ControllerType"] as string) == (newRow["ControllerType"] as string) &&
					(returnRow["ScsiHost"] as Byte?) == (newRow["ScsiHost"] as Byte?) &&
					(returnRow["ScsiBus"] as Byte?) == (newRow["ScsiBus"] as Byte?) &&
					(returnRow["ScsiTarget"] as Byte?) == (newRow["ScsiTarget"] as Byte?) &&
					(returnRow["ScsiLun"] as Byte?) == (newRow["ScsiLun"] as Byte?) &&
					(uint)returnRow["TotalNumberPorts"] == (uint)newRow["TotalNumberPorts"] &&
					(uint)returnRow["TotalSupportedDisks"] == (uint)newRow["TotalSupportedDisks"] &&
					(returnRow["VendorId"] as UInt16?) == (newRow["VendorId"] as UInt16?) &&
					(returnRow["DeviceId"] as UInt16?) == (newRow["DeviceId"] as UInt16?) &&
					(returnRow["SubsystemId"] as UInt16?) == (newRow["SubsystemId"] as UInt16?) &&
					(returnRow["HardwareRevision"] as Byte?) == (newRow["HardwareRevision"] as Byte?) &&
					(returnRow["SubClassCode"] as Byte?) == (newRow["SubClassCode"] as Byte?) &&
					(returnRow["SubVendorId"] as UInt16?) == (newRow["SubVendorId"] as UInt16?) &&
					(returnRow["MaxTotalRaidDisks"] as uint?) == (newRow["MaxTotalRaidDisks"] as uint?) &&
					(returnRow["MaxDisksPerArray"] as uint?) == (newRow["MaxDisksPerArray"] as uint?) &&
					(returnRow["MaxVolumesPerArray"] as uint?) == (newRow["MaxVolumesPerArray"] as uint?) &&
					(returnRow["MaxVolumesPerHBA"] as uint?) == (newRow["MaxVolumesPerHBA"] as uint?) &&
					(returnRow["IsReadPatrolEnabled"] as Boolean?) == (newRow["IsReadPatrolEnabled"] as Boolean?) &&
					(returnRow["IsXorSupportEnabled"] as Boolean?) == (newRow["IsXorSupportEnabled"] as Boolean?) &&
					(returnRow["IsRohiEnabled"] as Boolean?) == (newRow["IsRohiEnabled"] as Boolean?) &&
					(returnRow["SupportsUnlock"] as Boolean?) == (newRow["SupportsUnlock"] as Boolean?) &&
					(returnRow["SupportsLocateLed"] as Boolean?) == (newRow["SupportsLocateLed"] as Boolean?) &&
					(returnRow["SupportsRemoveDisk"] as Boolean?) == (newRow["SupportsRemoveDisk"] as Boolean?) &&
					(returnRow["EnableCoercion"] as Boolean?) == (newRow["EnableCoercion"] as Boolean?) &&
					(returnRow["supportsZpodd"] as Boolean?) == (newRow["supportsZpodd"] as Boolean?) &&
					(returnRow["SupportsTwoTbDisks"] as Boolean?) == (newRow["SupportsTwoTbDisks"] as Boolean?) &&
					(returnRow["SupportsNvc"] as Boolean?) == (newRow["SupportsNvc"] as Boolean?) &&
					(returnRow["HardwareSkuMode"] as string) == (newRow["HardwareSkuMode"] as string) &&
					(returnRow["PrebootType"] as string) == (newRow["PrebootType"] as string) &&
					(returnRow["TrialState"] as string) == (newRow["TrialState"] as string) &&
					(int)returnRow["remainingDays"] == (int)newRow["remainingDays"])
				{
					// nothing changed, don't update...
				}
				else
				{
					// Only columns that are not read-only and not auto-increment are copied,
					// matched by name against the scratch row; all other columns keep their
					// current values.
					foreach (DataColumn c in datasetToUpdate.Tables["Controller"].Columns)
					{
						if ((!c.ReadOnly) &&
							(!c.AutoIncrement))
						{
							// Assigning into a row that is already in the table changes its
							// RowState to Modified.
							returnRow[c] = newRow[c.ColumnName];
						}
					}
				}
			}
			else
			{
				// Builds the new row from the real table and fills it from the scratch row by the
				// same column rule used for updates.
				DataRow addRow = datasetToUpdate.Tables["Controller"].NewRow();
				foreach (DataColumn c in datasetToUpdate.Tables["Controller"].Columns)
				{
					if ((!c.ReadOnly) &&
						(!c.AutoIncrement))
					{
						addRow[c] = newRow[c.ColumnName];
					}
				}
				// Rows.Add enforces the table's constraints and marks the new row Added.
				datasetToUpdate.Tables["Controller"].Rows.Add(addRow);
			}
			// Releases the scratch table. newRow belongs to it and is not used after this point.
			dataToUpdate.Clear();
			dataToUpdate.Dispose();
			dataToUpdate = null;
			newRow = null;
			// The caller gets the existing row whether or not it changed, or null when a new row
			// was added.
			return returnRow;
		}

		public DataRow Find(DataSet datasetToSearch)
		{
			// Both checks match those in CreateOrUpdate, so Find can also be called on its own.
			if (datasetToSearch == null)
			{
				throw new ArgumentNullException("datasetToSearch");
			}

			if (!datasetToSearch.Tables.Contains("Controller"))
			{
				throw new ArgumentException("datasetToSearch missing table \"Controller.\"");
			}

			// Rows.Find needs the table to define a primary key, and it throws
			// MissingPrimaryKeyException otherwise. The key array must match that key, here one
			// value. Find returns null when no row matches.
			object[] key = { this.Controller };
			return datasetToSearch.Tables["Controller"].Rows.Find(key);

		}

		public override bool KeysMatch(PsiTableData item)
		{
			// The cast throws InvalidCastException for any other PsiTableData type, and a null
			// item throws when its Controller is read.
			ControllerData data = (ControllerData)item;
			// Ordinal string equality on the same single key that Find uses; two null keys also
			// count as a match.
			return (this.Controller == data.Controller);
		}
	}
}
