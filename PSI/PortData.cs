using System;
using System.Data;

namespace PSI
{
	/// <summary>
	/// One record of the Port table, loaded from a row.
	/// </summary>
	public class PortData : PsiTableData
	{
		public const string TableName = "Port";

		// Constructor to instantiate an instance of "PortData" based on a data row.
		public PortData(DataRow row)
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
			if (row.Table.TableName != "Port")
			{
				throw new ArgumentException(string.Format("DataRow of wrong table, expected \"Port.\", but received \"{0}\"", row.Table.TableName));
			}

			// Set data fields from row passed in
			this.Row = row;
			this.Port = (uint)row["Port"];
			this.UpdateNumber = row.IsNull("UpdateNumber") ? (int?)null : (int?)row["UpdateNumber"];
			return;
		}

		#region Properties
		public UInt32 Port
		{ get; set; }

		public Int32? UpdateNumber
		{ get; set; }
		#endregion

		public override bool KeysMatch(PsiTableData item)
		{
			PortData data = (PortData)item;
			return (this.Port == data.Port);
		}
	}
}
