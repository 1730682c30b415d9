using System.Collections.Generic;
using System.Data;
using PsiData;
using StorageCommon;

namespace PSI
{
    /// <summary>
    /// Signature Features data.
    /// </summary>
    public class SignatureFeatureData : PsiTableData
    {
        /// <summary>
        /// Common table name.
        /// This is the "Signature Features" table's name used in the static dataset.
        /// </summary>
        public const string TableName = "SignatureFeature";

        /// <summary>
        /// Create and update Signature Features data table in the model.
        /// </summary>
        /// <param name="controllerInfo">Controller Mapping structure. </param>
        /// <param name="staticSystemDataSet">Static dataset used to read and write data.</param>
        /// <returns>List of DataRows.</returns>
        public IEnumerable<DataRow> CreateUpdateSignatureFeatures(managed_ControllerInfo controllerInfo, DataSet staticSystemDataSet)
        {
            // One entry, the added or existing row, is added per enum member, in enum order.
            List<DataRow> rowsReturn = new List<DataRow>();

            // Every value of SignatureFeaturesDomain gets a row. A member added to the enum
            // without a case below is still written, with IsSupported set to false by the default
            // branch.
            foreach(StorageCommon.SignatureFeaturesDomain feature in System.Enum.GetValues(typeof(StorageCommon.SignatureFeaturesDomain)))
            {
                // This instance is reused across iterations. Feature and IsSupported are
                // overwritten on each pass, and every other property carries over unchanged into
                // each row.
                Feature = feature;

                switch (feature)
                {
                    case StorageCommon.SignatureFeaturesDomain.BasicInfo:
                        IsSupported = controllerInfo.signatureFeatures.signatureFeature_BasicInfo;
                        break;
                    case StorageCommon.SignatureFeaturesDomain.Ngsa:
                        IsSupported = controllerInfo.signatureFeatures.signatureFeature_Ngsa;
                        break;
                    case StorageCommon.SignatureFeaturesDomain.CacheStats:
                        IsSupported = controllerInfo.signatureFeatures.signatureFeature_CacheStats;
                        break;
                    case StorageCommon.SignatureFeaturesDomain.DiskEnumeration:
                        IsSupported = controllerInfo.signatureFeatures.signatureFeature_DiskEnumerationion;
                        break;
                    case StorageCommon.SignatureFeaturesDomain.DiskFirmware:
                        IsSupported = controllerInfo.signatureFeatures.signatureFeature_DiskFirmware ;
                        break;
                    case StorageCommon.SignatureFeaturesDomain.DiskUnlock:
                        IsSupported = controllerInfo.signatureFeatures.signatureFeature_DiskUnlock;
                        break;
                    case StorageCommon.SignatureFeaturesDomain.NVMeDisk:
                        IsSupported = controllerInfo.signatureFeatures.signatureFeature_NVMeDisk;
                        break;
                    case StorageCommon.SignatureFeaturesDomain.RAID:
                        IsSupported = controllerInfo.signatureFeatures.signatureFeature_RAID;
                        break;
                    case StorageCommon.SignatureFeaturesDomain.CsmiAll:
                        IsSupported = controllerInfo.signatureFeatures.signatureFeature_CSMIAll;
                        break;
                    case StorageCommon.SignatureFeaturesDomain.CsmiSas:
                        IsSupported = controllerInfo.signatureFeatures.signatureFeature_CSMISas;
                        break;
                    // Any enum member without a matching case is recorded as unsupported rather
                    // than skipped, so the table always holds one row per enum value.
                    default:
                        IsSupported = false;
                        break;
                }
                // CreateOrUpdate reads this instance's current property values, so it must run
                // after the switch has set IsSupported for this feature.
                rowsReturn.Add(CreateOrUpdate(staticSystemDataSet));
            }

            return rowsReturn;
        }


        #region Additional PsiTableData Abstract Members
        /// <inheritdoc/>
        public override string TableNameInstance
        {
            get { return TableName; }
        }
        #endregion

        #region Instance Partial Methods

        /// <inheritdoc/>
        public override string Key
        {
            get { return "Feature"; }
        }
        #endregion

        #region Constuctors
        /// <summary>
        /// Initializes a new instance of the <see cref="SignatureFeatureData"/> class.
        /// </summary>
        public SignatureFeatureData()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SignatureFeatureData"/> class.
        /// </summary>
        /// <param name="row">Data Row.</param>
        public SignatureFeatureData(DataRow row)
        {
            // A row is accepted only if it belongs to the SignatureFeature table and is still
            // live. Detached or deleted rows have no readable current values.
            if(row == null) throw new System.ArgumentNullException("row");
            if(row.RowState == DataRowState.Detached) throw new System.ArgumentException("RowState cannot be 'Detached'", "row");
            if(row.RowState == DataRowState.Deleted) throw new System.ArgumentException("RowState cannot be 'Deleted'", "row");
            if(row.Table == null) throw new System.ArgumentException("Table cannot be null", "row");
            if(row.Table.TableName != TableName) throw new System.ArgumentException(string.Format("DataRow of wrong table, expected \"SignatureFeature.\", but received \"{0}\"", row.Table.TableName));

            Row = row;
            var ts_row = new TypeSafeRow(row);

            // Feature is stored as the enum member name, so the stored text must match a
            // SignatureFeaturesDomain name exactly. Enum.Parse is case-sensitive here and throws
            // on an unknown name.
            this.Feature = (StorageCommon.SignatureFeaturesDomain) System.Enum.Parse(typeof(StorageCommon.SignatureFeaturesDomain), ts_row.Field<string>("Feature")); 
            this.Controller = ts_row.Field<string>("Controller"); 
            this.IsSupported = ts_row.Field<bool>("IsSupported"); 
        }
        #endregion

        #region SetID Method.
        /// <summary>
        /// Set the stored procedure output parameter.
        /// </summary>
        /// <param name="input">the value read back out of the parameter after a stored procedure call</param>
        public override void SetID(object input)
        {
            // The cast unboxes directly, so input must be a boxed SignatureFeaturesDomain or a
            // boxed value of its underlying type; any other type throws InvalidCastException.
            this.Feature = ( StorageCommon.SignatureFeaturesDomain ) input;
        }
        #endregion

        #region Columns 
        
        /// <summary>
        /// Feature property.
        /// </summary>
        public StorageCommon.SignatureFeaturesDomain Feature { get; set; } 
        /// <summary>
        /// Controller property.
        /// </summary>
        public string Controller { get; set; } 
        /// <summary>
        /// IsSupported property.
        /// </summary>
        public bool IsSupported { get; set; } 

        /// <summary>
        /// UpdateNumber property.
        /// </summary>
        public int? UpdateNumber { get; set; }
        #endregion
        
        #region KeysMatch method
        /// <summary>
        /// Check to see if an object passed in match the keys of this type.
        /// </summary>
        /// <param name="item">Object to cast from.</param>
        /// <returns>true if keys match</returns>
        public override bool KeysMatch(PsiTableData item)
        {
            // Two entries match only when both Feature and Controller are equal; Controller is
            // compared as a string with ordinal equality, and two nulls are equal. The cast throws
            // if item is not a SignatureFeatureData.
            return this.Feature == ((SignatureFeatureData)item).Feature &&
                this.Controller == ((SignatureFeatureData)item).Controller;
        }
        #endregion
    
        #region Find Data Methods
        /// <summary>
        /// Finds out if the current instance already exists in a given dataset.
        /// </summary>
        /// <param name="datasetToSearch">Dataset that one wishes to search in.</param>
        /// <returns>Row if found, Null if not.</returns>
        public DataRow Find(DataSet datasetToSearch)
        {
            if (datasetToSearch == null)
            {
                throw new System.ArgumentNullException("datasetToSearch");
            }

            if (!datasetToSearch.Tables.Contains(TableName))
            {
                throw new System.ArgumentException("datasetToSearch missing table \"SignatureFeature.\"");
            }

            // The key values follow the order of the table's primary key columns, Feature then
            // Controller. Rows.Find throws MissingPrimaryKeyException if the table has no primary
            // key.
            var keysForEntry = new object[] { this.Feature, this.Controller};
            return datasetToSearch.Tables[TableName].Rows.Find(keysForEntry);            
        }

        #endregion


        #region AccessorUpdate method
        
        /// <summary>
        /// Update in the given dataset. Creates the row if it does not exist.
        /// </summary>
        /// <param name="datasetToUpdate">Dataset to update.</param>
        /// <returns>Row found in the dataset, or the row added.</returns>
        public DataRow CreateOrUpdate(DataSet datasetToUpdate)
        {
            DataRow rowReturn = null;
            if (datasetToUpdate == null)
            {
                throw new System.ArgumentNullException("datasetToUpdate");
            }

            if (!datasetToUpdate.Tables.Contains(TableName))
            {
                throw new System.ArgumentException("datasetToUpdate missing table \"SignatureFeature.\"");
            }

            // Clone copies only the schema, not the data, so newRow gets the same column types and
            // defaults as the target table without being added to it.
            var tempTable = datasetToUpdate.Tables[TableName].Clone();
            DataRow newRow = tempTable.NewRow();
            TypeSafeRow ts_row = new TypeSafeRow(newRow);

            // The enum is written by name, not by number, matching the string read back in the
            // DataRow constructor.
            ts_row.SetField("Feature", System.Enum.GetName(typeof(StorageCommon.SignatureFeaturesDomain), this.Feature)); 
            ts_row.SetField("Controller", this.Controller); 
            ts_row.SetField("IsSupported", this.IsSupported); 
            // UpdateNumber must have a value before this call; reading Value on an empty int?
            // throws InvalidOperationException.
            ts_row.SetField("UpdateNumber", this.UpdateNumber.Value);

            rowReturn = Find(datasetToUpdate);
            if (rowReturn != null)
            {
                var ts_search_row = new TypeSafeRow(rowReturn);
                // UpdateNumber is left out of this comparison. When only it differs, the existing
                // row is left untouched and keeps its earlier update number.
                if (ts_search_row.Field<string>("Feature") == ts_row.Field<string>("Feature") &&
                        ts_search_row.Field<string>("Controller") == ts_row.Field<string>("Controller") &&
                        ts_search_row.Field<bool>("IsSupported") == ts_row.Field<bool>("IsSupported"))
                {   // nothing to do.
                }
                else
                {
                    foreach (DataColumn column in datasetToUpdate.Tables[TableName].Columns)
                    {
                        // Read-only and auto-increment columns are skipped, because assigning them
                        // would throw or would override values the table generates.
                        if (!column.ReadOnly && !column.AutoIncrement)
                        {
                            rowReturn[column] = newRow[column.ColumnName];
                        }
                    }
                }
            }
            else
            {
                DataRow addedRow = datasetToUpdate.Tables[TableName].NewRow();
                foreach (DataColumn column in datasetToUpdate.Tables[TableName].Columns)
                {
                    if (!column.ReadOnly && !column.AutoIncrement)
                    {
                        addedRow[column] = newRow[column.ColumnName];
                    }
                }

                // Adding the row can throw ConstraintException if another row already holds the
                // same key.
                datasetToUpdate.Tables[TableName].Rows.Add(addedRow);
                rowReturn = addedRow;
            }
          
            tempTable.Clear();
            tempTable.Dispose();
            tempTable = null;
            newRow = null;
            // The result is the row added, or the existing row when one was found, whether or not
            // it changed.
            return rowReturn;
        }
        #endregion
    }
}
