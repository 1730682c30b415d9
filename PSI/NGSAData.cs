/*
 * Maps one controller's NGSA state between a managed_NgsaInfo snapshot and a row of the NGSA table
 * in a DataSet. CreateUpdateNgsaData copies the snapshot into this object's properties, runs
 * DetectMigrationHang against the rows already in the table, then calls CreateOrUpdate.
 * CreateOrUpdate builds a candidate row in a cloned table and then leaves the matching row alone,
 * overwrites it, or adds a new one. The DataRow constructor goes the other way, reading a stored
 * row back into properties, and DetectMigrationHang uses it to recover the previous timestamp and
 * split point. Controller is the key throughout, so it and UpdateNumber must be set before
 * CreateUpdateNgsaData is called.
 */
using StorageCommon;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using PSI;

namespace PSI
{
    public class NGSAData : PsiTableData
    {
        /// <summary>
        /// Seconds the stored split point may stay unchanged, while it still differs from the end
        /// point LBA, before a hang is reported.
        /// </summary>
        private const double HangTimeoutSeconds = 30;

        /// <summary>
        /// Name of the DataTable this class reads and writes; the row constructor, Find and
        /// CreateOrUpdate all check for or index by it.
        /// </summary>
        public const string TableName = "NGSA";

        /// <summary>
        /// Refreshes this object from ngsaInfo and writes it to staticSystemDataSet, returning a
        /// list that holds the single added or updated row. Controller is not assigned here, so it
        /// must already be set for the hang check and the row lookup to find this controller.
        /// UpdateNumber must also have a value, or CreateOrUpdate throws.
        /// </summary>
        public IEnumerable<DataRow> CreateUpdateNgsaData(PsiData.managed_NgsaInfo ngsaInfo, PsiData.managed_NvcInfo nvcInfo, DataSet staticSystemDataSet)
        {
            List<DataRow> result = new List<DataRow>();

            ConcatenatedVolumeID = ngsaInfo.ConcatenatedVolumeHandle;
            FastDiskHandle = ngsaInfo.FastDiskHandle;
            AcceleratedDiskHandle = ngsaInfo.AcceleratedDiskHandle;
            // Native status codes are mapped to the domain enums; CreateOrUpdate later stores
            // these enums in the row by member name, not by number.
            InitialDataLocation = PsiSystemDataModel.ConvertTo<NgsaInitialDataLocationDomain>(ngsaInfo.InitialDataLocation);
            SeparationMode = PsiSystemDataModel.ConvertTo<NgsaSeparationModeDomain>(ngsaInfo.SeparationMode);
            MigrationType = PsiSystemDataModel.ConvertTo<NgsaMigrationTypeDomain>(ngsaInfo.MigrationType);
            VolumeConcatState = PsiSystemDataModel.ConvertTo<NgsaVolumeConcatStateDomain>(ngsaInfo.VolumeConcatState);
            NgsaInitialMigrationProgress = ngsaInfo.NgsaMigrationProgress;
            NgsaInitialBlockMigrationProgress = ngsaInfo.NgsaBlockMigrationProgress;
            NgsaInitialBootOptimizationProgress = ngsaInfo.NgsaBootOptimizationProgress;
            NgsaBlockCacheSynchProgress = ngsaInfo.NgsaBlockCacheSynchProgress;
            OperationStatus = PsiSystemDataModel.ConvertTo<NgsaOperationStatusDomain>(ngsaInfo.OperationStatus);
            PinningStatus = PsiSystemDataModel.ConvertTo<NgsaPinningStatusDomain>(ngsaInfo.PinningStatus);
            IsSupported = ngsaInfo.IsSupported;
            IsSupported_CPU = ngsaInfo.IsSupported_CPU;
            IsSupported_PCH = ngsaInfo.IsSupported_PCH;
            IsSupported_OS = ngsaInfo.IsSupported_OS;
            IsSupported_Feature = ngsaInfo.IsSupported_Feature;
            IsRestartRequired = ngsaInfo.IsRestartRequired;

            // FileCacheEndPoint receives the split point LBA, not NgsaFileCacheEndPointLBA;
            // DetectMigrationHang treats a change in this value between updates as migration
            // progress.
            FileCacheEndPoint = ngsaInfo.NgsaFileCacheSplitPointLBA;
            FileCacheSize = ngsaInfo.NgsaFileCacheSize;
            BlockCacheSize = ngsaInfo.NgsaBlockCacheSize;
            BlockCacheUsage = ngsaInfo.NgsaBlockCacheUsage;

            // Must run after FileCacheEndPoint is assigned above, because it compares that value
            // with the stored one. It must also run before CreateOrUpdate, so that the hang flag
            // and timestamp it sets are written into the row.
            DetectMigrationHang(staticSystemDataSet.Tables[TableName].Rows, ngsaInfo);

            // CreateOrUpdate returns the matching row, whether changed or not, or the newly added
            // row.
            result.Add(CreateOrUpdate(staticSystemDataSet));

            return result;
        }

        /// <summary>
        /// Sets NgsaInitialMigrationHang and LastInitialMigrationUpdateTimestamp from the stored
        /// rows of the NGSA table. The timestamp restarts whenever the split point differs from the
        /// stored one; otherwise it is carried over from the stored row. A hang is reported once
        /// the split point still differs from the end point LBA and the carried timestamp is at
        /// least 30 seconds old. Example: stored timestamp T, split point unchanged at 1000, end
        /// point 5000, and the current time is T plus 45 seconds; this gives a hang, and the
        /// timestamp stays T.
        /// </summary>
        private void DetectMigrationHang(DataRowCollection oldNgsaDataRows, PsiData.managed_NgsaInfo ngsaInfo)
        {
            // Cleared first, so any path that does not find a matching, stalled row reports no
            // hang.
            NgsaInitialMigrationHang = false;

            if (oldNgsaDataRows.Count == 0)
            {
                // With no stored rows there is nothing to compare against, so the clock starts
                // now.
                LastInitialMigrationUpdateTimestamp = DateTime.Now.Ticks;
            }
            else
            {
                // If the table has rows but none matches this Controller, the clock starts now too
                // and no hang is reported.
                LastInitialMigrationUpdateTimestamp = DateTime.Now.Ticks;
                foreach (DataRow oldNgsaRow in oldNgsaDataRows)
                {
                    // Each stored row is read back through the row constructor, which throws if an
                    // enum column holds a name that is not a member.
                    NGSAData oldItem = new NGSAData(oldNgsaRow);
                    if (this.KeysMatch(oldItem))
                    {
                        // The timestamp of the last observed change is carried over, so elapsed
                        // time accumulates across updates instead of restarting on each call.
                        this.LastInitialMigrationUpdateTimestamp = oldItem.LastInitialMigrationUpdateTimestamp;

                        // If file cache end point changes, then migration is occurring
                        if (this.FileCacheEndPoint != oldItem.FileCacheEndPoint)
                        {
                            // Restarting the clock here means no hang can be reported in the same
                            // update that saw movement.
                            LastInitialMigrationUpdateTimestamp = DateTime.Now.Ticks;
                        }
                        else if (ngsaInfo.NgsaFileCacheSplitPointLBA != ngsaInfo.NgsaFileCacheEndPointLBA &&
                                 (new TimeSpan(DateTime.Now.Ticks - LastInitialMigrationUpdateTimestamp).TotalSeconds >= HangTimeoutSeconds))
                        {
                            // Reached only when the split point is unchanged and still not equal
                            // to the end point LBA, and the tick difference, as a TimeSpan, is 30
                            // seconds or more. Once the split point equals the end point, the flag
                            // stays false.
                            NgsaInitialMigrationHang = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gives base-class code the table name through an instance.
        /// </summary>
        public override string TableNameInstance
        {
            get
            {
                return NGSAData.TableName;
            }
        }

        /// <summary>
        /// Names Controller as the key column; KeysMatch and Find also identify a row by Controller
        /// alone.
        /// </summary>
        public override string Key
        {
            get
            {
                return "Controller";
            }
        }

        /// <summary>
        /// Empty instance that is filled from a snapshot; every property starts at its default, and
        /// UpdateNumber starts as null.
        /// </summary>
        public NGSAData()
            : base()
        { }

        /// <summary>
        /// Loads every stored column except UpdateNumber into properties and keeps the row in Row.
        /// The checks reject a null row, a Detached or Deleted row, a row with no table, and a row
        /// from a table not named NGSA.
        /// </summary>
        public NGSAData(DataRow row)
            : base()
        {
            if (row == null) { throw new ArgumentNullException("row"); }
            if (row.RowState == DataRowState.Detached) { throw new ArgumentException("RowState cannot be 'Detached'", "row"); }
            if (row.RowState == DataRowState.Deleted) { throw new ArgumentException("RowState cannot be 'Deleted'", "row"); }
            if (row.Table == null) { throw new ArgumentException("Table cannot be null", "row"); }
            if (row.Table.TableName != TableName) { throw new ArgumentException(String.Format("DataRow of wrong table, expected \"{0}.\", but received \"{1}\"", TableName, row.Table.TableName)); }

            this.Row = row;

            var typedRow = new TypeSafeRow(row);

            this.Controller = typedRow.Field<string>("Controller");

            this.ControllerID = typedRow.Field<uint>("ControllerID");

            this.NgsaInitialMigrationHang = typedRow.Field<bool>("NgsaInitialMigrationHang");

            this.LastInitialMigrationUpdateTimestamp = typedRow.Field<long>("LastInitialMigrationUpdateTimestamp");

            this.FileCacheEndPoint = typedRow.Field<ulong>("FileCacheEndPoint");

            this.FileCacheSize = typedRow.Field<ulong>("FileCacheSize");

            this.BlockCacheSize = typedRow.Field<ulong>("BlockCacheSize");

            this.BlockCacheUsage = typedRow.Field<uint>("BlockCacheUsage");

            this.NgsaInitialMigrationProgress = typedRow.Field<uint>("NgsaInitialMigrationProgress");

            this.NgsaInitialBlockMigrationProgress = typedRow.Field<uint>("NgsaInitialBlockMigrationProgress");

            this.NgsaInitialBootOptimizationProgress = typedRow.Field<uint>("NgsaInitialBootOptimizationProgress");

            this.NgsaBlockCacheSynchProgress = typedRow.Field<uint>("NgsaBlockCacheSynchProgress");

            this.ConcatenatedVolumeID = typedRow.Field<uint>("ConcatenatedVolumeID");

            // A DBNull column becomes a null handle, the reverse of what CreateOrUpdate writes for
            // a null handle.
            this.FastDiskHandle = row.IsNull("FastDiskHandle") ?
                new Nullable<uint>() :
                typedRow.Field<uint>("FastDiskHandle");

            this.AcceleratedDiskHandle = row.IsNull("AcceleratedDiskHandle") ?
                new Nullable<uint>() :
                typedRow.Field<uint>("AcceleratedDiskHandle");

            // Enum columns hold member names written by Enum.GetName in CreateOrUpdate; Enum.Parse
            // throws if a stored name is not a member.
            this.InitialDataLocation = ((NgsaInitialDataLocationDomain)Enum.Parse(typeof(NgsaInitialDataLocationDomain), typedRow.Field<string>("InitialDataLocation")));

            this.MigrationType = ((NgsaMigrationTypeDomain)Enum.Parse(typeof(NgsaMigrationTypeDomain), typedRow.Field<string>("MigrationType")));

            this.VolumeConcatState = ((NgsaVolumeConcatStateDomain)Enum.Parse(typeof(NgsaVolumeConcatStateDomain), typedRow.Field<string>("VolumeConcatState")));

            this.SeparationMode = ((NgsaSeparationModeDomain)Enum.Parse(typeof(NgsaSeparationModeDomain), typedRow.Field<string>("SeparationMode")));

            this.OperationStatus = ((NgsaOperationStatusDomain)Enum.Parse(typeof(NgsaOperationStatusDomain), typedRow.Field<string>("OperationStatus")));

            this.PinningStatus = ((NgsaPinningStatusDomain)Enum.Parse(typeof(NgsaPinningStatusDomain), typedRow.Field<string>("PinningStatus")));

            this.IsSupported = typedRow.Field<bool>("IsSupported");

            this.IsSupported_CPU = typedRow.Field<bool>("IsSupported_CPU");

            this.IsSupported_PCH = typedRow.Field<bool>("IsSupported_PCH");

            this.IsSupported_OS = typedRow.Field<bool>("IsSupported_OS");

            this.IsSupported_Feature = typedRow.Field<bool>("IsSupported_Feature");

            this.IsFeature_DataDrive = typedRow.Field<bool>("IsFeature_DataDrive");

            this.IsRestartRequired = typedRow.Field<bool>("IsRestartRequired");
        }

        /// <summary>
        /// Sets the key, Controller; input must be a string, or the cast throws
        /// InvalidCastException.
        /// </summary>
        public override void SetID(object input)
        {
            this.Controller = (string)input;
        }

        public string Controller { get; set; }

        public uint ControllerID { get; set; }

        /// <summary>
        /// Written by DetectMigrationHang and stored in the row; read back by the row constructor.
        /// </summary>
        public bool NgsaInitialMigrationHang { get; set; }

        /// <summary>
        /// DateTime.Now ticks, in 100 ns units, of the last observed change in FileCacheEndPoint;
        /// it is persisted so the next update can measure the elapsed time.
        /// </summary>
        public long LastInitialMigrationUpdateTimestamp { get; set; }

        /// <summary>
        /// Holds the file cache split point LBA copied from the snapshot.
        /// </summary>
        public ulong FileCacheEndPoint { get; set; }

        public ulong FileCacheSize { get; set; }

        public ulong BlockCacheSize { get; set; }

        public uint BlockCacheUsage { get; set; }

        public uint NgsaInitialMigrationProgress { get; set; }

        public uint NgsaInitialBlockMigrationProgress { get; set; }

        public uint NgsaInitialBootOptimizationProgress { get; set; }

        public uint NgsaBlockCacheSynchProgress { get; set; }

        public uint ConcatenatedVolumeID { get; set; }

        /// <summary>
        /// A null value is stored as DBNull in the row and read back as null.
        /// </summary>
        public Nullable<uint> FastDiskHandle { get; set; }

        public Nullable<uint> AcceleratedDiskHandle { get; set; }

        public NgsaInitialDataLocationDomain InitialDataLocation { get; set; }

        public NgsaMigrationTypeDomain MigrationType { get; set; }

        public NgsaVolumeConcatStateDomain VolumeConcatState { get; set; }

        public NgsaSeparationModeDomain SeparationMode { get; set; }

        public NgsaOperationStatusDomain OperationStatus { get; set; }

        public NgsaPinningStatusDomain PinningStatus { get; set; }

        public bool IsSupported { get; set; }

        public bool IsSupported_CPU { get; set; }

        public bool IsSupported_PCH { get; set; }

        public bool IsSupported_OS { get; set; }

        public bool IsSupported_Feature { get; set; }

        public bool IsFeature_DataDrive { get; set; }

        public bool IsRestartRequired { get; set; }

        /// <summary>
        /// Written to the row, but not read back from it or compared; CreateOrUpdate reads Value,
        /// so this must be set before that call.
        /// </summary>
        public Nullable<int> UpdateNumber { get; set; }

        /// <summary>
        /// Matches on Controller only; item must be an NGSAData, or the cast throws.
        /// </summary>
        public override bool KeysMatch(PsiTableData item)
        {
            return this.Controller == ((NGSAData)item).Controller;
        }

        /// <summary>
        /// Rows.Find searches by the table's primary key, so the NGSA table's key must be the
        /// Controller column alone. Returns null when no row has this Controller.
        /// </summary>
        public DataRow Find(DataSet datasetToSearch)
        {
            if (datasetToSearch == null) { throw new ArgumentNullException("datasetToSearch"); }
            if (!datasetToSearch.Tables.Contains(TableName)) { throw new ArgumentException("datasetToSearch missing table \"NGSA.\""); }

            var searchKey = new object[] { this.Controller };
            return datasetToSearch.Tables[TableName].Rows.Find(searchKey);
        }

        /// <summary>
        /// Writes this object's state into the NGSA table of datasetToUpdate and returns the
        /// affected row. A candidate row is filled in a schema clone, so the live table is not
        /// touched until the outcome is known. The existing row for this Controller is left as is
        /// if every compared column matches, or overwritten if any differs; if no row exists, a new
        /// one is added.
        /// </summary>
        public DataRow CreateOrUpdate(DataSet datasetToUpdate)
        {
            DataRow result = null;
            if (datasetToUpdate == null) { throw new ArgumentNullException("datasetToUpdate"); }
            if (!datasetToUpdate.Tables.Contains(TableName)) { throw new ArgumentException("datasetToUpdate missing table \"NGSA.\""); }

            // Clone copies the schema only, which gives a scratch row with the same columns and
            // types as the live table.
            var tempTable = datasetToUpdate.Tables[TableName].Clone();

            var newRow = tempTable.NewRow();
            var typedRow = new TypeSafeRow(newRow);

            typedRow.SetField<string>("Controller", this.Controller);

            typedRow.SetField<uint>("ControllerID", this.ControllerID);

            typedRow.SetField<bool>("NgsaInitialMigrationHang", this.NgsaInitialMigrationHang);

            typedRow.SetField<long>("LastInitialMigrationUpdateTimestamp", this.LastInitialMigrationUpdateTimestamp);

            typedRow.SetField<ulong>("FileCacheEndPoint", this.FileCacheEndPoint);

            typedRow.SetField<ulong>("FileCacheSize", this.FileCacheSize);

            typedRow.SetField<ulong>("BlockCacheSize", this.BlockCacheSize);

            typedRow.SetField<uint>("BlockCacheUsage", this.BlockCacheUsage);

            typedRow.SetField<uint>("NgsaInitialMigrationProgress", this.NgsaInitialMigrationProgress);

            typedRow.SetField<uint>("NgsaInitialBlockMigrationProgress", this.NgsaInitialBlockMigrationProgress);

            typedRow.SetField<uint>("NgsaInitialBootOptimizationProgress", this.NgsaInitialBootOptimizationProgress);

            typedRow.SetField<uint>("NgsaBlockCacheSynchProgress", this.NgsaBlockCacheSynchProgress);

            typedRow.SetField<uint>("ConcatenatedVolumeID", this.ConcatenatedVolumeID);

            if (this.FastDiskHandle.HasValue)
            {
                typedRow.SetField<uint>("FastDiskHandle", this.FastDiskHandle.Value);
            }
            else
            {
                typedRow.SetField<object>("FastDiskHandle", DBNull.Value);
            }

            if (this.AcceleratedDiskHandle.HasValue)
            {
                typedRow.SetField<uint>("AcceleratedDiskHandle", this.AcceleratedDiskHandle.Value);
            }
            else
            {
                typedRow.SetField<object>("AcceleratedDiskHandle", DBNull.Value);
            }

            typedRow.SetField<string>("InitialDataLocation", Enum.GetName(typeof(NgsaInitialDataLocationDomain), this.InitialDataLocation));

            typedRow.SetField<string>("MigrationType", Enum.GetName(typeof(NgsaMigrationTypeDomain), this.MigrationType));

            typedRow.SetField<string>("VolumeConcatState", Enum.GetName(typeof(NgsaVolumeConcatStateDomain), this.VolumeConcatState));

            typedRow.SetField<string>("SeparationMode", Enum.GetName(typeof(NgsaSeparationModeDomain), this.SeparationMode));

            typedRow.SetField<string>("OperationStatus", Enum.GetName(typeof(NgsaOperationStatusDomain), this.OperationStatus));

            typedRow.SetField<string>("PinningStatus", Enum.GetName(typeof(NgsaPinningStatusDomain), this.PinningStatus));

            typedRow.SetField<bool>("IsSupported", this.IsSupported);

            typedRow.SetField<bool>("IsSupported_CPU", this.IsSupported_CPU);

            typedRow.SetField<bool>("IsSupported_PCH", this.IsSupported_PCH);

            typedRow.SetField<bool>("IsSupported_OS", this.IsSupported_OS);

            typedRow.SetField<bool>("IsSupported_Feature", this.IsSupported_Feature);

            typedRow.SetField<bool>("IsFeature_DataDrive", this.IsFeature_DataDrive);

            typedRow.SetField<bool>("IsRestartRequired", this.IsRestartRequired);

            // Throws InvalidOperationException if UpdateNumber has no value.
            typedRow.SetField<int>("UpdateNumber", this.UpdateNumber.Value);

            // Find runs only after the candidate row is filled, and its result decides among the
            // three outcomes below.
            result = this.Find(datasetToUpdate);

            if (result != null)
            {
                var typedResult = new TypeSafeRow(result);
                // Every column except UpdateNumber is compared, so a change in UpdateNumber alone
                // leaves the stored row and its RowState untouched.
                if (typedResult.Field<string>("Controller") == typedRow.Field<string>("Controller") &&
				    typedResult.Field<uint>("ControllerID").Equals(typedRow.Field<uint>("ControllerID")) &&
				    typedResult.Field<bool>("NgsaInitialMigrationHang").Equals(typedRow.Field<bool>("NgsaInitialMigrationHang")) &&
				    typedResult.Field<long>("LastInitialMigrationUpdateTimestamp").Equals(typedRow.Field<long>("LastInitialMigrationUpdateTimestamp")) &&
				    typedResult.Field<ulong>("FileCacheEndPoint").Equals(typedRow.Field<ulong>("FileCacheEndPoint")) &&
				    typedResult.Field<ulong>("FileCacheSize").Equals(typedRow.Field<ulong>("FileCacheSize")) &&
				    typedResult.Field<ulong>("BlockCacheSize").Equals(typedRow.Field<ulong>("BlockCacheSize")) &&
				    typedResult.Field<uint>("BlockCacheUsage").Equals(typedRow.Field<uint>("BlockCacheUsage")) &&
				    typedResult.Field<uint>("NgsaInitialMigrationProgress").Equals(typedRow.Field<uint>("NgsaInitialMigrationProgress")) &&
				    typedResult.Field<uint>("NgsaInitialBlockMigrationProgress").Equals(typedRow.Field<uint>("NgsaInitialBlockMigrationProgress")) &&
				    typedResult.Field<uint>("NgsaInitialBootOptimizationProgress").Equals(typedRow.Field<uint>("NgsaInitialBootOptimizationProgress")) &&
				    typedResult.Field<uint>("NgsaBlockCacheSynchProgress").Equals(typedRow.Field<uint>("NgsaBlockCacheSynchProgress")) &&
				    typedResult.Field<uint>("ConcatenatedVolumeID").Equals(typedRow.Field<uint>("ConcatenatedVolumeID")) &&
				    typedResult.Field<uint>("FastDiskHandle").Equals(typedRow.Field<uint>("FastDiskHandle")) &&
				    typedResult.Field<uint>("AcceleratedDiskHandle").Equals(typedRow.Field<uint>("AcceleratedDiskHandle")) &&
				    typedResult.Field<string>("InitialDataLocation") == typedRow.Field<string>("InitialDataLocation") &&
				    typedResult.Field<string>("MigrationType") == typedRow.Field<string>("MigrationType") &&
				    typedResult.Field<string>("VolumeConcatState") == typedRow.Field<string>("VolumeConcatState") &&
				    typedResult.Field<string>("SeparationMode") == typedRow.Field<string>("SeparationMode") &&
				    typedResult.Field<string>("OperationStatus") == typedRow.Field<string>("OperationStatus") &&
				    typedResult.Field<string>("PinningStatus") == typedRow.Field<string>("PinningStatus") &&
				    typedResult.Field<bool>("IsSupported").Equals(typedRow.Field<bool>("IsSupported")) &&
				    typedResult.Field<bool>("IsSupported_CPU").Equals(typedRow.Field<bool>("IsSupported_CPU")) &&
				    typedResult.Field<bool>("IsSupported_PCH").Equals(typedRow.Field<bool>("IsSupported_PCH")) &&
				    typedResult.Field<bool>("IsSupported_OS").Equals(typedRow.Field<bool>("IsSupported_OS")) &&
				    typedResult.Field<bool>("IsSupported_Feature").Equals(typedRow.Field<bool>("IsSupported_Feature")) &&
				    typedResult.Field<bool>("IsFeature_DataDrive").Equals(typedRow.Field<bool>("IsFeature_DataDrive")) &&
				    typedResult.Field<bool>("IsRestartRequired").Equals(typedRow.Field<bool>("IsRestartRequired")))
                {
                    // no change in row; don't make an update to the data row
                }
                else
                {
                    // Values are copied by column name from the scratch row. ReadOnly and
                    // AutoIncrement columns are skipped, so the live row keeps its own values for
                    // them.
                    foreach (DataColumn col in datasetToUpdate.Tables[TableName].Columns)
                    {
                        if ((!col.ReadOnly) && (!col.AutoIncrement))
                        {
                            result[col] = newRow[col.ColumnName];
                        }
                    }
                }
            }
            else
            {
                // NewRow is taken from the live table so the row matches its schema; skipped
                // columns keep their defaults or generated values.
                var tempRow = datasetToUpdate.Tables[TableName].NewRow();
                foreach (DataColumn col in datasetToUpdate.Tables[TableName].Columns)
                {
                    if ((!col.ReadOnly) && (!col.AutoIncrement))
                    {
                        tempRow[col] = newRow[col.ColumnName];
                    }
                }
                // Rows.Add enforces the table's constraints, so a row whose primary key already
                // exists throws.
                datasetToUpdate.Tables[TableName].Rows.Add(tempRow);
                result = tempRow;
            }

            // Only the scratch table is released here; the values were copied out of newRow, which
            // never joins the live table.
            tempTable.Clear();
            tempTable.Dispose();
            tempTable = null;
            newRow = null;

            return result;
        }
    }
}
