using System;
using System.Data;

namespace PSI
{
	/// <summary>
	/// One record of the NVM table, loaded from a row.
	/// </summary>
	public class NVMData : PsiTableData
	{
		public const string TableName = "NVM";

		// Constructor to instantiate an instance of "NVMData" based on a data row.
		public NVMData(DataRow row)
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
			if (row.Table.TableName != "NVM")
			{
				throw new ArgumentException(string.Format("DataRow of wrong table, expected \"NVM.\", but received \"{0}\"", row.Table.TableName));
			}

			// Set data fields from row passed in
			this.Row = row;
			this.NVM = (uint)row["NVM"];
			this.UpdateNumber = row.IsNull("UpdateNumber") ? (int?)null : (int?)row["UpdateNumber"];
			return;
		}

		#region Properties
		public UInt32 NVM
		{ get; set; }

		public Int32? UpdateNumber
		{ get; set; }
		#endregion

		public override bool KeysMatch(PsiTableData item)
		{
			NVMData data = (NVMData)item;
			return (this.NVM == data.NVM);
		}
	}
}
