using System;
using System.Data;

namespace PSI
{
	/// <summary>
	/// One record of the Updates table, loaded from a row. UpdateEndTime is null while the update is
	/// still open.
	/// </summary>
	public class UpdatesData : PsiTableData
	{
		public const string TableName = "Updates";

		// Constructor to instantiate an instance of "UpdatesData" based on a data row.
		public UpdatesData(DataRow row)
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
			if (row.Table.TableName != "Updates")
			{
				throw new ArgumentException(string.Format("DataRow of wrong table, expected \"Updates.\", but received \"{0}\"", row.Table.TableName));
			}

			// Set data fields from row passed in
			this.Row = row;
			this.UpdateNumber = (int)row["UpdateNumber"];
			this.UpdateTime = (DateTime)row["UpdateTime"];
			this.UpdateReason = (UpdateReasonDomain)Enum.Parse(typeof(UpdateReasonDomain), (row["UpdateReason"] as string));
			this.UpdateEndTime = row.IsNull("UpdateEndTime") ? (DateTime?)null : (DateTime?)row["UpdateEndTime"];
			return;
		}

		#region Properties
		public Int32 UpdateNumber
		{ get; set; }

		public DateTime UpdateTime
		{ get; set; }

		public UpdateReasonDomain UpdateReason
		{ get; set; }

		public DateTime? UpdateEndTime
		{ get; set; }
		#endregion

		public override bool KeysMatch(PsiTableData item)
		{
			UpdatesData data = (UpdatesData)item;
			return (this.UpdateNumber == data.UpdateNumber);
		}
	}
}
