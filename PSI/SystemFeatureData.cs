using System;
using System.Data;

namespace PSI
{
	/// <summary>
	/// One record of the SystemFeature table, loaded from a row.
	/// </summary>
	public class SystemFeatureData : PsiTableData
	{
		public const string TableName = "SystemFeature";

		// Constructor to instantiate an instance of "SystemFeatureData" based on a data row.
		public SystemFeatureData(DataRow row)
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
			if (row.Table.TableName != "SystemFeature")
			{
				throw new ArgumentException(string.Format("DataRow of wrong table, expected \"SystemFeature.\", but received \"{0}\"", row.Table.TableName));
			}

			// Set data fields from row passed in
			this.Row = row;
			this.SystemFeature = row["SystemFeature"] as string;
			this.UpdateNumber = row.IsNull("UpdateNumber") ? (int?)null : (int?)row["UpdateNumber"];
			return;
		}

		#region Properties
		public string SystemFeature
		{ get; set; }

		public Int32? UpdateNumber
		{ get; set; }
		#endregion

		public override bool KeysMatch(PsiTableData item)
		{
			SystemFeatureData data = (SystemFeatureData)item;
			return (this.SystemFeature == data.SystemFeature);
		}
	}
}
