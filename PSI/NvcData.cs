using System;
using System.Data;

namespace PSI
{
	/// <summary>
	/// One record of the Nvc table, loaded from a row.
	/// </summary>
	public class NvcData : PsiTableData
	{
		public const string TableName = "Nvc";

		// Constructor to instantiate an instance of "NvcData" based on a data row.
		public NvcData(DataRow row)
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
			if (row.Table.TableName != "Nvc")
			{
				throw new ArgumentException(string.Format("DataRow of wrong table, expected \"Nvc.\", but received \"{0}\"", row.Table.TableName));
			}

			// Set data fields from row passed in
			this.Row = row;
			this.Nvc = (uint)row["Nvc"];
			this.UpdateNumber = row.IsNull("UpdateNumber") ? (int?)null : (int?)row["UpdateNumber"];
			return;
		}

		#region Properties
		public UInt32 Nvc
		{ get; set; }

		public Int32? UpdateNumber
		{ get; set; }
		#endregion

		public override bool KeysMatch(PsiTableData item)
		{
			NvcData data = (NvcData)item;
			return (this.Nvc == data.Nvc);
		}
	}
}
