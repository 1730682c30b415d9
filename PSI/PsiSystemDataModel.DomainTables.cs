/*
 * Builds the read-only lookup tables of the PSI data model. Each table holds one set of allowed
 * string values with a description, and a DomainDomain table lists every one of them. One private
 * static method does all the work, table by table, in the same steps each time: create the table
 * with PsiDomainTable.Create, register it in DomainDomain, add it to the dataset, fill it row by
 * row, turn off changes through its DefaultView, and Lock it. DomainDomain itself is closed last,
 * after every other table has added its row to it. The method ends by checking that every name in
 * the ControllerFeaturesDomain enum also exists in the SystemFeaturesDomain enum.
 */
using System;
using System.Data;

namespace PSI
{
    /// <summary>
    /// Manages the static resources that are shared by all PSI systems.
    /// This is not intended for client applications.
    /// 
    /// Each domain table holds one record per value with a description of what the value represents.
    /// Descriptions are not programatic, they are for documentation only.
    /// </summary>
    public partial class PsiSystemDataModel : ILockForChanges, IDisposable
    {
        #region private methods

        /// <summary>
        /// Fills the given dataset in place and returns nothing. Only DomainDomain is removed
        /// beforehand, so none of the other domain table names may already be in the dataset.
        /// DataTableCollection.Add throws DuplicateNameException for a name already in the
        /// collection. That, or any other exception partway through, including the closing enum
        /// check, stops the method and leaves in the dataset every table added so far. Tables whose
        /// Lock call was not reached stay unlocked.
        /// </summary>
        private static void CreateDomainTables(PsiDataSet dataset)
        {
            // A null dataset is rejected before any table is touched, so nothing is left half
            // built in that case.
            if (dataset == null)
            {
                throw new ArgumentNullException("dataset");
            }

            //remove the domain domain table if it already exists
            if (dataset.Tables.Contains("DomainDomain"))
            {
                // Tables.Remove with a name throws ArgumentException when no table of that name
                // exists, which is why Contains is checked first. Removing the old DomainDomain
                // lets it be rebuilt with fresh rows instead of Tables.Add below failing on a
                // duplicate name.
                dataset.Tables.Remove("DomainDomain");
            }

            //Create the domain domain table
            //It gets a record for every domain table created below.
            PsiDomainTable domainDomain = PsiDomainTable.Create("DomainDomain", "Domain", typeof(String));
            // DomainDomain joins the dataset before any other table, so each later block can
            // register its table in it as it goes. Its rows are added with object arrays, and
            // DataRowCollection.Add(object[]) fills columns by position, not by name. Every array
            // given to domainDomain in this method therefore lists the table name first and its
            // description second. If Create put the columns in another order, the two strings
            // would land in each other's columns without any error.
            dataset.Tables.Add(domainDomain);
            // The self row takes its name from TableName, while every later DomainDomain row
            // repeats its table's name as a literal string. Those literals must be kept equal to
            // the name passed to Create, because nothing in this method compares them. When the
            // method finishes, DomainDomain holds 34 rows: this one plus one for each of the 33
            // tables built below.
            domainDomain.Rows.Add(new object[] { domainDomain.TableName, "Domain of known Domain Tables" });

            //Create the common domain tables
            PsiDomainTable targetTable = null;
            // These two variables are reused throughout. Each block points targetTable at a
            // freshly created table, and each entry points newRow at a fresh row. A reference
            // copied from them in an earlier block still refers to the earlier table or row.
            DataRow newRow = null;

            //Create the array state domain table
            targetTable = PsiDomainTable.Create("ArrayStateDomain", "ArrayState", typeof(String));
            // Each table is registered in DomainDomain just before it is added to the dataset and
            // filled. Swapping these two steps changes nothing, because the DomainDomain row is a
            // plain pair of strings and this method sets up no DataRelation between it and the
            // table it names.
            domainDomain.Rows.Add(new object[] { "ArrayStateDomain", "Valid states of a RAID Array" });
            // This is the first Tables.Add after DomainDomain. If the same dataset is passed in a
            // second time, this is where it fails, because ArrayStateDomain is not removed at the
            // start the way DomainDomain is.
            dataset.Tables.Add(targetTable);

            //Those arrays that are unknown
            newRow = targetTable.NewRow();
            // Values are set through the column-name indexer, which throws ArgumentException when
            // no column of that name exists. The string here must therefore equal the key column
            // name given to Create for this table, and "description" must match the description
            // column that Create makes. NewRow returns a detached row that already carries those
            // columns; it joins the table only when passed to Rows.Add.
            newRow["ArrayState"] = "Unknown";
            newRow["description"] = "Invalid, Unknown or unsupported RAID Array state";
            // Rows.Add attaches the row to targetTable, and the row stays there after newRow is
            // pointed at the next entry. Passing the same DataRow to Rows.Add a second time throws
            // ArgumentException because it already belongs to the table, which is why every entry
            // calls NewRow afresh.
            targetTable.Rows.Add(newRow);

            //Array is stable, no migrations
            newRow = targetTable.NewRow();
            newRow["ArrayState"] = "Stable";
            // ArrayStateDomain ends up with eight keys. Unknown comes first, then Stable, the only
            // state with no operation running. The other six (Migrating, Rebuilding, Expanding,
            // Contracting, Initializing and Replacing) each name an operation in progress on the
            // array.
            newRow["description"] = "RAID Array has no No migrations";
            targetTable.Rows.Add(newRow);

            //Array is migrating
            newRow = targetTable.NewRow();
            newRow["ArrayState"] = "Migrating";
            newRow["description"] = "RAID Array is undergoing a single volume transformation";
            targetTable.Rows.Add(newRow);

            //Array is rebuilding
            newRow = targetTable.NewRow();
            newRow["ArrayState"] = "Rebuilding";
            newRow["description"] = "RAID Array is rebuilding";
            targetTable.Rows.Add(newRow);

            //Array is expanding
            newRow = targetTable.NewRow();
            newRow["ArrayState"] = "Expanding";
            newRow["description"] = "RAID Array capacity is expanded by adding disk(s)";
            targetTable.Rows.Add(newRow);

            //Array is contracting
            newRow = targetTable.NewRow();
            newRow["ArrayState"] = "Contracting";
            // Contracting is added like every other key even though its description marks it as
            // not supported, so a reported value of Contracting still has a matching row in this
            // table.
            newRow["description"] = "RAID Array capacity is being reduced by deleting disks (not supported)";
            targetTable.Rows.Add(newRow);

            //Array is initializing
            newRow = targetTable.NewRow();
            newRow["ArrayState"] = "Initializing";
            newRow["description"] = "RAID Array is initializing parity on one or more volumes";
            targetTable.Rows.Add(newRow);

            //Array is replacing
            newRow = targetTable.NewRow();
            newRow["ArrayState"] = "Replacing";
            newRow["description"] = "RAID Array is replacing disk(s)";
            targetTable.Rows.Add(newRow);

            //do not allow client to make changes
            targetTable.DefaultView.AllowEdit = false;
            // AllowEdit, AllowDelete and AllowNew on DefaultView only govern changes made through
            // that DataView, such as by controls bound to it. Code that writes to targetTable.Rows
            // directly is not covered by these flags. Setting them after the rows are in does not
            // undo any row, because the view flags never blocked Rows.Add.
            targetTable.DefaultView.AllowDelete = false;
            // Every table in this method is closed with these three flags followed by Lock. A new
            // table added here needs the same four steps, or it stays editable through its view
            // and unlocked.
            targetTable.DefaultView.AllowNew = false;

            //lock this for changes
            targetTable.Lock();


            //Create the change trigger domain table
            targetTable = PsiDomainTable.Create("ChangeTriggerDomain", "ChangeTrigger", typeof(String));
            // ChangeTriggerDomain has four keys: Unknown, then User, System and Error as the
            // causes of a change.
            domainDomain.Rows.Add(new object[] { "ChangeTriggerDomain", "Reasons for a change event." });
            dataset.Tables.Add(targetTable);

            //Unknown Cause
            newRow = targetTable.NewRow();
            // As in most tables here, Unknown is the first key, so a cause that matches none of
            // the listed values still has a row to map to.
            newRow["ChangeTrigger"] = "Unknown";
            newRow["description"] = "Cause of change is unknown";
            targetTable.Rows.Add(newRow);

            //User Trigger
            newRow = targetTable.NewRow();
            newRow["ChangeTrigger"] = "User";
            newRow["description"] = "User action caused the change";
            targetTable.Rows.Add(newRow);

            //System trigger
            newRow = targetTable.NewRow();
            newRow["ChangeTrigger"] = "System";
            newRow["description"] = "A system event caused the change";
            targetTable.Rows.Add(newRow);

            //Error Trigger
            newRow = targetTable.NewRow();
            newRow["ChangeTrigger"] = "Error";
            newRow["description"] = "An error condition caused the change";
            targetTable.Rows.Add(newRow);

            //do not allow client to make changes
            targetTable.DefaultView.AllowEdit = false;
            targetTable.DefaultView.AllowDelete = false;
            targetTable.DefaultView.AllowNew = false;

            //lock this for changes
            targetTable.Lock();


            //Create the component domain table
            targetTable = PsiDomainTable.Create("ComponentDomain", "Component", typeof(String));
            // ComponentDomain is registered as serving version info. Its twelve keys, CLI through
            // NVMeDriver, each name a piece of software or hardware. Unlike most tables in this
            // method it has no Unknown row, so every value must be one of the twelve.
            domainDomain.Rows.Add(new object[] { "ComponentDomain", "All components for use with version info" });
            dataset.Tables.Add(targetTable);

            //CLI
            newRow = targetTable.NewRow();
            newRow["Component"] = "CLI";
            newRow["description"] = "Command Line User Interface";
            targetTable.Rows.Add(newRow);

            //Controller
            newRow = targetTable.NewRow();
            newRow["Component"] = "Controller";
            // Controller is also a key in DeviceTypeDomain below. Each table is separate, so the
            // same string means a component here and a device type there.
            newRow["description"] = "Hardware controller";
            targetTable.Rows.Add(newRow);

            //Driver
            newRow = targetTable.NewRow();
            newRow["Component"] = "Driver";
            newRow["description"] = "Device driver";
            targetTable.Rows.Add(newRow);

            //Help
            newRow = targetTable.NewRow();
            newRow["Component"] = "Help";
            newRow["description"] = "User Interface Help Application";
            targetTable.Rows.Add(newRow);

            //Interface
            newRow = targetTable.NewRow();
            newRow["Component"] = "Interface";
            newRow["description"] = "SSI Interface version";
            targetTable.Rows.Add(newRow);

            //Library
            newRow = targetTable.NewRow();
            newRow["Component"] = "Library";
            newRow["description"] = "Storage Driver Interface (a.k.a. ISDI, middlware)";
            targetTable.Rows.Add(newRow);

            //PreOs
            newRow = targetTable.NewRow();
            newRow["Component"] = "PreOs";
            newRow["description"] = "OROM or EFI software";
            targetTable.Rows.Add(newRow);

            //Service
            newRow = targetTable.NewRow();
            newRow["Component"] = "Service";
            newRow["description"] = "Logging Service";
            targetTable.Rows.Add(newRow);

            //TrayIcon
            newRow = targetTable.NewRow();
            newRow["Component"] = "TrayIcon";
            newRow["description"] = "Tray Icon Notification";
            targetTable.Rows.Add(newRow);

            //UI
            newRow = targetTable.NewRow();
            newRow["Component"] = "UI";
            newRow["description"] = "User Interface";
            targetTable.Rows.Add(newRow);

            //VMDdriver
            newRow = targetTable.NewRow();
            newRow["Component"] = "VMDdriver";
            newRow["description"] = "VMD device driver";
            targetTable.Rows.Add(newRow);

            // NVMeDriver is the last of the twelve Component keys, and the closing flags follow
            // right after it, so any further component belongs above the DefaultView lines.
            newRow = targetTable.NewRow();
            newRow["Component"] = "NVMeDriver";
            newRow["description"] = "NVMe device driver";
            targetTable.Rows.Add(newRow);

            //do not allow client to make changes
            targetTable.DefaultView.AllowEdit = false;
            targetTable.DefaultView.AllowDelete = false;
            targetTable.DefaultView.AllowNew = false;

            //lock this for changes
            targetTable.Lock();

            //Create the controller domain table
            targetTable = PsiDomainTable.Create("ControllerDomain", "ControllerType", typeof(String));
            // ControllerDomain keeps its values in a column named ControllerType, not Controller,
            // so any row lookup against this table must use that column name. It has four keys:
            // Unknown, AHCI, NVME and VMD. NVME is written the same way in DiskTypeDomain and
            // PhyProtocolDomain.
            domainDomain.Rows.Add(new object[] { "ControllerDomain", "Known controller types" });
            dataset.Tables.Add(targetTable);

            //Controllers of unknown type
            newRow = targetTable.NewRow();
            newRow["ControllerType"] = "Unknown";
            newRow["description"] = "Invalid, unknown or unsupported controller type.";
            targetTable.Rows.Add(newRow);

            //AHCI Controller
            newRow = targetTable.NewRow();
            newRow["ControllerType"] = "AHCI";
            newRow["description"] = "Controller is AHCI";
            targetTable.Rows.Add(newRow);

            //NVMe Controller
            newRow = targetTable.NewRow();
            newRow["ControllerType"] = "NVME";
            newRow["description"] = "Controller is NVMe";
            targetTable.Rows.Add(newRow);

            //VMD Controller
            newRow = targetTable.NewRow();
            newRow["ControllerType"] = "VMD";
            newRow["description"] = "Controller is VMD";
            targetTable.Rows.Add(newRow);

            //do not allow client to make changes
            targetTable.DefaultView.AllowEdit = false;
            targetTable.DefaultView.AllowDelete = false;
            targetTable.DefaultView.AllowNew = false;

            //lock this for changes
            targetTable.Lock();


            //Create the device type domain table
            targetTable = PsiDomainTable.Create("DeviceTypeDomain", "DeviceType", typeof(String));
            // DeviceTypeDomain has three keys: Unknown, Controller and EndDevice. The split of end
            // devices into disk, non-disk storage and non-storage is held separately in
            // EndDeviceTypeDomain further down.
            domainDomain.Rows.Add(new object[] { "DeviceTypeDomain", "Known device types" });
            dataset.Tables.Add(targetTable);

            //Devices of unknown type
            newRow = targetTable.NewRow();
            newRow["DeviceType"] = "Unknown";
            newRow["description"] = "Invalid, unknown or unsupported device type.";
            targetTable.Rows.Add(newRow);

            //Controller
            newRow = targetTable.NewRow();
            newRow["DeviceType"] = "Controller";
            newRow["description"] = "Device is a Controller (AHCI or SCU).";
            targetTable.Rows.Add(newRow);

            //End device
            newRow = targetTable.NewRow();
            newRow["DeviceType"] = "EndDevice";
            newRow["description"] = "Device is an end device Disk or  non-disk storage device such as an ATAPI device (table, CD-ROM, etc.";
            targetTable.Rows.Add(newRow);

            //do not allow client to make changes
            targetTable.DefaultView.AllowEdit = false;
            targetTable.DefaultView.AllowDelete = false;
            targetTable.DefaultView.AllowNew = false;

            //lock this for changes
            targetTable.Lock();

            //Create the Disk State domain table
            targetTable = PsiDomainTable.Create("DiskStateDomain", "DiskState", typeof(String));
            // DiskStateDomain holds twelve keys. Rows keep the order in which they are added, so
            // anything that lists this table shows Unknown first and Normal seventh, after five
            // problem states, with six more states following it.
            domainDomain.Rows.Add(new object[] { "DiskStateDomain", "Valid disk states" });
            dataset.Tables.Add(targetTable);

            //Unknown disk state
            newRow = targetTable.NewRow();
            newRow["DiskState"] = "Unknown";
            newRow["description"] = "Invalid, unknown or unsupported disk state";
            targetTable.Rows.Add(newRow);

            //Offline disk
            newRow = targetTable.NewRow();
            newRow["DiskState"] = "Offline";
            newRow["description"] = "Disk is is offline";
            targetTable.Rows.Add(newRow);

            //Missing disk
            newRow = targetTable.NewRow();
            newRow["DiskState"] = "Missing";
            newRow["description"] = "Disk is not present in system";
            targetTable.Rows.Add(newRow);

            //Failed disk
            newRow = targetTable.NewRow();
            newRow["DiskState"] = "Failed";
            newRow["description"] = "Disk is in failed state";
            targetTable.Rows.Add(newRow);

            //SmartEventTriggered disk
            newRow = targetTable.NewRow();
            // SmartEventTriggered has a counterpart in UpdateReasonDomain: DiskResetSmartEvent is
            // described there as the user action that ignores such an event.
            newRow["DiskState"] = "SmartEventTriggered";
            newRow["description"] = "A smart event has been triggered on the disk";
            targetTable.Rows.Add(newRow);

            //Config is Uprev disk
            newRow = targetTable.NewRow();
            newRow["DiskState"] = "ConfigIsUprev";
            newRow["description"] = "Disk contains a metadata revision that is higer than can be understood by the current driver";
            targetTable.Rows.Add(newRow);

            //Normal disk
            newRow = targetTable.NewRow();
            newRow["DiskState"] = "Normal";
            newRow["description"] = "Disk is in a normal state";
            targetTable.Rows.Add(newRow);

            // Locked disk
            newRow = targetTable.NewRow();
            // Locked relates by meaning to DiskUnlockStatusDomain and LockSecuritySettingsDomain,
            // which describe the result of an unlock attempt and the password setting of a disk.
            // The tables stand alone, and no relation links them.
            newRow["DiskState"] = "Locked";
            newRow["description"] = "Disk is locked";
            targetTable.Rows.Add(newRow);

            // Disk is accelerated
            newRow = targetTable.NewRow();
            newRow["DiskState"] = "Accelerated";
            newRow["description"] = "Disk is accelerated via RST caching";
            targetTable.Rows.Add(newRow);

            // Disk is manual offline
            newRow = targetTable.NewRow();
            // ManualOffline is a separate key from Offline above. Its description attributes the
            // state to user tools, while Offline carries no cause.
            newRow["DiskState"] = "ManualOffline";
            newRow["description"] = "Disk is marked offline by user tools";
            targetTable.Rows.Add(newRow);

            // Disk is unsupported
            newRow = targetTable.NewRow();
            newRow["DiskState"] = "Unsupported";
            newRow["description"] = "Disk is unsupported";
            targetTable.Rows.Add(newRow);

            // Disk is incompatible
            newRow = targetTable.NewRow();
            newRow["DiskState"] = "Incompatible";
            newRow["description"] = "Disk is incompatible";
            targetTable.Rows.Add(newRow);

            //do not allow client to make changes
            targetTable.DefaultView.AllowEdit = false;
            targetTable.DefaultView.AllowDelete = false;
            targetTable.DefaultView.AllowNew = false;

            //lock this for changes
            targetTable.Lock();

            //Create the Disk Type domain table
            targetTable = PsiDomainTable.Create("DiskTypeDomain", "DiskType", typeof(String));
            // DiskTypeDomain holds five keys: Unknown, SATA, SAS, NVME and VMD. The last two are
            // written exactly as in ControllerDomain.
            domainDomain.Rows.Add(new object[] { "DiskTypeDomain", "Valid disk types (SAS or SATA)" });
            dataset.Tables.Add(targetTable);

            //Unknown disk type
            newRow = targetTable.NewRow();
            newRow["DiskType"] = "Unknown";
            newRow["description"] = "Invalid, unknown or unsuported disk type";
            targetTable.Rows.Add(newRow);

            //SATA disk
            newRow = targetTable.NewRow();
            newRow["DiskType"] = "SATA";
            newRow["description"] = "The type of disk device is SATA";
            targetTable.Rows.Add(newRow);

            //SAS disk
            newRow = targetTable.NewRow();
            newRow["DiskType"] = "SAS";
            newRow["description"] = "The type of disk device is SAS";
            targetTable.Rows.Add(newRow);

            //NVMe disk
            newRow = targetTable.NewRow();
            newRow["DiskType"] = "NVME";
            newRow["description"] = "The type of disk device is NVMe";
            targetTable.Rows.Add(newRow);

            //VMD disk
            newRow = targetTable.NewRow();
            newRow["DiskType"] = "VMD";
            newRow["description"] = "The type of disk device is VMD";
            targetTable.Rows.Add(newRow);

            //do not allow client to make changes
            targetTable.DefaultView.AllowEdit = false;
            targetTable.DefaultView.AllowDelete = false;
            targetTable.DefaultView.AllowNew = false;

            //lock this for changes
            targetTable.Lock();

            //Create the Disk Unlock Status domain table
            targetTable = PsiDomainTable.Create("DiskUnlockStatusDomain", "DiskUnlockStatus", typeof(String));
            // DiskUnlockStatusDomain records the outcome of an unlock attempt as one of four keys.
            // Unknown comes first and is followed by the three outcomes Success, WrongPassword and
            // MaxRetriesReached.
            domainDomain.Rows.Add(new object[] { "DiskUnlockStatusDomain", "Disk unlock status" });
            dataset.Tables.Add(targetTable);

            //Unknown status - unlock has not been attempted yet
            newRow = targetTable.NewRow();
            newRow["DiskUnlockStatus"] = "Unknown";
            newRow["description"] = "Unknown disk unlock status (action not yet run)";
            targetTable.Rows.Add(newRow);

            //Disk unlocked successfully
            newRow = targetTable.NewRow();
            newRow["DiskUnlockStatus"] = "Success";
            newRow["description"] = "Disk unlocked successfully";
            targetTable.Rows.Add(newRow);

            //Wrong password
            newRow = targetTable.NewRow();
            newRow["DiskUnlockStatus"] = "WrongPassword";
            newRow["description"] = "Wrong password was supplied";
            targetTable.Rows.Add(newRow);

            //Max retries reached
            newRow = targetTable.NewRow();
            newRow["DiskUnlockStatus"] = "MaxRetriesReached";
            newRow["description"] = "Max retries limit reached";
            targetTable.Rows.Add(newRow);

            //do not allow client to make changes
            targetTable.DefaultView.AllowEdit = false;
            targetTable.DefaultView.AllowDelete = false;
            targetTable.DefaultView.AllowNew = false;

            //lock this for changes
            targetTable.Lock();

            //Create the Disk Usage domain table
            targetTable = PsiDomainTable.Create("DiskUsageDomain", "DiskUsage", typeof(String));
            // DiskUsageDomain has eleven keys and three kinds of fallback. Invalid covers an
            // unsupported value, Unknown covers a value the driver itself reports as unknown, and
            // None is described as a disk left claimed and not released. Code that maps values
            // into this table has to choose among the three.
            domainDomain.Rows.Add(new object[] { "DiskUsageDomain", "Valid disk usage states" });
            dataset.Tables.Add(targetTable);

            //Usage invalid or unsupported
            newRow = targetTable.NewRow();
            newRow["DiskUsage"] = "Invalid";
            newRow["description"] = "Invalid or unsupported disk usage state";
            targetTable.Rows.Add(newRow);

            //Usage reported as unknown by the driver
            newRow = targetTable.NewRow();
            newRow["DiskUsage"] = "Unknown";
            newRow["description"] = "Unknown state disk usage as reported by the driver ";
            targetTable.Rows.Add(newRow);

            //array member
            newRow = targetTable.NewRow();
            newRow["DiskUsage"] = "ArrayMember";
            newRow["description"] = "Disk is a member of an array";
            targetTable.Rows.Add(newRow);

            //None
            newRow = targetTable.NewRow();
            newRow["DiskUsage"] = "None";
            newRow["description"] = "Like unknown, something is not right.  This has occurred when middleware claimed a disk but wrongly did not release it";
            targetTable.Rows.Add(newRow);

            //Pass thru disk
            newRow = targetTable.NewRow();
            newRow["DiskUsage"] = "PassThru";
            newRow["description"] = "Disk is a passthrough--it is not a memeber of an array";
            targetTable.Rows.Add(newRow);

            //offline array
            newRow = targetTable.NewRow();
            newRow["DiskUsage"] = "OfflineArray";
            newRow["description"] = "Disk is an offline array memeber";
            targetTable.Rows.Add(newRow);

            //Spare for an array
            newRow = targetTable.NewRow();
            newRow["DiskUsage"] = "Spare";
            newRow["description"] = "Disk as marked as a spare";
            targetTable.Rows.Add(newRow);

            //Array member read only mount
            newRow = targetTable.NewRow();
            // ArrayMemberReadOnlyMount and PassThruReadOnlyMount cover the two mixed cases: an
            // array member mounted as pass-through, and a pass-through disk that still carries
            // metadata.
            newRow["DiskUsage"] = "ArrayMemberReadOnlyMount";
            newRow["description"] = "Disk is part of array but is mounted as pass thru";
            targetTable.Rows.Add(newRow);

            //Pass thru read only mount
            newRow = targetTable.NewRow();
            newRow["DiskUsage"] = "PassThruReadOnlyMount";
            newRow["description"] = "Disk is mounted as pass thru but has meta data";
            targetTable.Rows.Add(newRow);

            //Enhanced Disk
            newRow = targetTable.NewRow();
            newRow["DiskUsage"] = "EnhancedDisk";
            newRow["description"] = "Disk is really a single-disk Raid0 volume";
            targetTable.Rows.Add(newRow);

            //Journaling Drive
            newRow = targetTable.NewRow();
            // JournalingDrive is also a key in RaidWriteHoleDomain, where it names a write-hole
            // mode rather than a disk usage. The two rows belong to unrelated tables.
            newRow["DiskUsage"] = "JournalingDrive";
            newRow["description"] = "Disk is use as journaling Drive";
            targetTable.Rows.Add(newRow);

            //do not allow client to make changes
            targetTable.DefaultView.AllowEdit = false;
            targetTable.DefaultView.AllowDelete = false;
            targetTable.DefaultView.AllowNew = false;

            //lock this for changes
            targetTable.Lock();

            //Create the Expander domain table
            targetTable = PsiDomainTable.Create("ExpanderTypeDomain", "ExpanderType", typeof(String));
            // ExpanderTypeDomain has three keys: Unknown, EdgeExpander and FanoutExpander. Its key
            // column is named ExpanderType, without the Domain suffix the table name carries.
            domainDomain.Rows.Add(new object[] { "ExpanderTypeDomain", "Known types of SAS Expanders" });
            dataset.Tables.Add(targetTable);

            //Type unknown
            newRow = targetTable.NewRow();
            newRow["ExpanderType"] = "Unknown";
            newRow["description"] = "Expander type is unknown, invalid, or cannot be determined";
            targetTable.Rows.Add(newRow);

            //Edge Expander
            newRow = targetTable.NewRow();
            newRow["ExpanderType"] = "EdgeExpander";
            newRow["description"] = "Edge expander device.";
            targetTable.Rows.Add(newRow);

            //Fanout Expander
            newRow = targetTable.NewRow();
            newRow["ExpanderType"] = "FanoutExpander";
            newRow["description"] = "Fan out expander device.";
            targetTable.Rows.Add(newRow);

            //do not allow client to make changes
            targetTable.DefaultView.AllowEdit = false;
            targetTable.DefaultView.AllowDelete = false;
            targetTable.DefaultView.AllowNew = false;

            //lock this for changes
            targetTable.Lock();

            //Create the End Device domain table
            targetTable = PsiDomainTable.Create("EndDeviceTypeDomain", "EndDeviceType", typeof(String));
            // EndDeviceTypeDomain has four keys. Unknown is followed by Disk, which includes SSD
            // drives per its description, then NonDiskStorage and NonStorage, which divide the
            // remaining end devices by whether they store data.
            domainDomain.Rows.Add(new object[] { "EndDeviceTypeDomain", "Known types of end devices" });
            dataset.Tables.Add(targetTable);

            //Unknown device
            newRow = targetTable.NewRow();
            newRow["EndDeviceType"] = "Unknown";
            newRow["description"] = "Invalid, unknown or unsupported end device type.";
            targetTable.Rows.Add(newRow);

            //Disk storage device
            newRow = targetTable.NewRow();
            newRow["EndDeviceType"] = "Disk";
            newRow["description"] = "Device is a disk storage device (includes SSD drives).";
            targetTable.Rows.Add(newRow);

            //non disk storage device
            newRow = targetTable.NewRow();
            newRow["EndDeviceType"] = "NonDiskStorage";
            newRow["description"] = "Device is a non-disk storage device such as an ATAPI device (table, CD-ROM, etc.";
            targetTable.Rows.Add(newRow);

            //Non storage
            newRow = targetTable.NewRow();
            newRow["EndDeviceType"] = "NonStorage";
            newRow["description"] = "Device is a non storage device such as an power supply.";
            targetTable.Rows.Add(newRow);

            //do not allow client to make changes
            targetTable.DefaultView.AllowEdit = false;
            targetTable.DefaultView.AllowDelete = false;
            targetTable.DefaultView.AllowNew = false;

            //lock this for changes
            targetTable.Lock();

            //Create the IRRT Sync Type domain table
            targetTable = PsiDomainTable.Create("IrrtSyncDomain", "IrrtSyncType", typeof(String));
            // IrrtSyncDomain keeps its values in IrrtSyncType and starts with Invalid rather than
            // Unknown. By its description, that one key covers both an unsupported option and a
            // volume that is not of this kind at all.
            domainDomain.Rows.Add(new object[] { "IrrtSyncDomain", "Known type of synchronization used by IRRT volume" });
            dataset.Tables.Add(targetTable);

            //Invalid IRRT sync option
            newRow = targetTable.NewRow();
            newRow["IrrtSyncType"] = "Invalid";
            newRow["description"] = "Not an RRT volume, or invalid, unsupported IRRT synchronization option";
            targetTable.Rows.Add(newRow);

            //Manual sync option
            newRow = targetTable.NewRow();
            newRow["IrrtSyncType"] = "Manual";
            newRow["description"] = "IRRT volume is manually synchronized";
            targetTable.Rows.Add(newRow);

            //Automatic sync option
            newRow = targetTable.NewRow();
            newRow["IrrtSyncType"] = "Automatic";
            newRow["description"] = "IRRT volume is automatically synchronized";
            targetTable.Rows.Add(newRow);

            //do not allow client to make changes
            targetTable.DefaultView.AllowEdit = false;
            targetTable.DefaultView.AllowDelete = false;
            targetTable.DefaultView.AllowNew = false;

            //lock this for changes
            targetTable.Lock();


            //Create the raid size algorithms domain table
            targetTable = PsiDomainTable.Create("RaidSizeAlgorithmDomain", "RaidSizeAlgorithmType", typeof(String));
            // RaidSizeAlgorithmDomain has Unknown plus four keys. Each key's description gives a
            // capacity formula built from the smallest disk size and the number of disks. Nothing
            // in this method evaluates those formulas; they exist only as text.
            domainDomain.Rows.Add(new object[] { "RaidSizeAlgorithmDomain", "Known RAID size algorithms" });
            dataset.Tables.Add(targetTable);

            //Unknown or unsupported
            newRow = targetTable.NewRow();
            newRow["RaidSizeAlgorithmType"] = "Unknown";
            newRow["description"] = "Invalid, unknown or unsupported algorithm.";
            targetTable.Rows.Add(newRow);

            //R0
            newRow = targetTable.NewRow();
            newRow["RaidSizeAlgorithmType"] = "Rsa0";
            // Rsa0 worked through: for four disks whose smallest holds 1000 GB, 1000 × 4 = 4000
            // GB.
            newRow["description"] = "Volume size is smallest disk size times number of disks (i.e. R0)";
            targetTable.Rows.Add(newRow);

            //R1/10
            newRow = targetTable.NewRow();
            newRow["RaidSizeAlgorithmType"] = "Rsa1";
            // Rsa1 covers both RAID 1 and RAID 10. For two 500 GB disks it gives 500 × 2 / 2 = 500
            // GB; for four disks whose smallest is 1000 GB, 1000 × 4 / 2 = 2000 GB.
            newRow["description"] = "volume size is smallest disk size times numer of disks divided by 2 (i.e. R1, R10)";
            targetTable.Rows.Add(newRow);

            //R5
            newRow = targetTable.NewRow();
            newRow["RaidSizeAlgorithmType"] = "Rsa5";
            // Rsa5 subtracts one disk. For five disks whose smallest holds 2000 GB it gives 2000 ×
            // (5 − 1) = 8000 GB.
            newRow["description"] = "volume size is smallest disk size times (number of disks - 1) (i.e. R5)";
            targetTable.Rows.Add(newRow);

            //R6
            newRow = targetTable.NewRow();
            newRow["RaidSizeAlgorithmType"] = "Rsa6";
            // Rsa6 subtracts two disks. For six disks whose smallest holds 1000 GB it gives 1000 ×
            // (6 − 2) = 4000 GB, and for four such disks the result is 2000 GB, the same as Rsa1.
            newRow["description"] = "Volume size is smallest disk size times (number of disks - 2) (i.e. R6)";
            targetTable.Rows.Add(newRow);

            //do not allow client to make changes
            targetTable.DefaultView.AllowEdit = false;
            targetTable.DefaultView.AllowDelete = false;
            targetTable.DefaultView.AllowNew = false;

            //lock this for changes
            targetTable.Lock();

            //Create the system feature set domain table
            targetTable = PsiDomainTable.Create("SystemFeaturesDomain", "SystemFeature", typeof(String));
            // SystemFeaturesDomain ends up with 39 keys. The check at the end of this method
            // compares the ControllerFeaturesDomain and SystemFeaturesDomain enums, not these
            // rows. As filled here, each of the 32 keys of the ControllerFeaturesDomain table also
            // appears in this one. Seven keys are system-only: EmailNotification, Enterprise,
            // EnabledCloseRaidWriteHole, and the two EnabledHelp and two EnabledInformation keys.
            domainDomain.Rows.Add(new object[] { "SystemFeaturesDomain", "Features used by supported the system" });
            dataset.Tables.Add(targetTable);

            //Array adds a disk
            newRow = targetTable.NewRow();
            newRow["SystemFeature"] = "ArrayAddDisk";
            newRow["description"] = "System support for adding a disk to an array.";
            targetTable.Rows.Add(newRow);

            //Array Create
            newRow = targetTable.NewRow();
            newRow["SystemFeature"] = "ArrayCreate";
            newRow["description"] = "System support for creating an array.";
            targetTable.Rows.Add(newRow);

            //Assign storage pool
            newRow = targetTable.NewRow();
            newRow["SystemFeature"] = "AssignStoragePool";
            newRow["description"] = "System support for storage pool assigments.";
            targetTable.Rows.Add(newRow);

            //Volume cache tuning
            newRow = targetTable.NewRow();
            newRow["SystemFeature"] = "CacheTuning";
            newRow["description"] = "System support for volume cache tuning.";
            targetTable.Rows.Add(newRow);

            //Dedicated Spare
            newRow = targetTable.NewRow();
            newRow["SystemFeature"] = "DedicatedSpare";
            newRow["description"] = "System support for dedicated spare disk.";
            targetTable.Rows.Add(newRow);

            //Disk mark as normal
            newRow = targetTable.NewRow();
            newRow["SystemFeature"] = "DiskMarkNormal";
            newRow["description"] = "System support for marking a disk as normal.";
            targetTable.Rows.Add(newRow);

            //Disk mark as spare
            newRow = targetTable.NewRow();
            newRow["SystemFeature"] = "DiskMarkSpare";
            newRow["description"] = "System support for marking a disk as spare.";
            targetTable.Rows.Add(newRow);

            //Disk unlock
            newRow = targetTable.NewRow();
            newRow["SystemFeature"] = "DiskUnlock";
            newRow["description"] = "System support for hard disk password unlock.";
            targetTable.Rows.Add(newRow);

            //Email notification
            newRow = targetTable.NewRow();
            // EmailNotification is one of the seven system keys that have no row in
            // ControllerFeaturesDomain.
            newRow["SystemFeature"] = "EmailNotification";
            newRow["description"] = "System support for email notifications.";
            targetTable.Rows.Add(newRow);

            //Arrays without volumes allowed
            newRow = targetTable.NewRow();
            newRow["SystemFeature"] = "EmptyArraySupport";
            newRow["description"] = "System support for RAID Arrays without volumes";
            targetTable.Rows.Add(newRow);

            //Global spare
            newRow = targetTable.NewRow();
            newRow["SystemFeature"] = "GlobalSpare";
            newRow["description"] = "System support for global spare disk (not tied to a specific volume).";
            targetTable.Rows.Add(newRow);

            //IRRT
            newRow = targetTable.NewRow();
            newRow["SystemFeature"] = "IRRT";
            newRow["description"] = "System support for IRRT (also called 'Clone and Go' CnG).";
            targetTable.Rows.Add(newRow);

            //IRRT eSata port spanning
            newRow = targetTable.NewRow();
            newRow["SystemFeature"] = "LimitEsataPortSpanning";
            newRow["description"] = "System requires only IRRT volumes spanning internal and external ports.";
            targetTable.Rows.Add(newRow);

            //NVSRAM
            newRow = targetTable.NewRow();
            newRow["SystemFeature"] = "NvsramSupport";
            newRow["description"] = "System support for NVSRAM.";
            targetTable.Rows.Add(newRow);

            //Port multiplers
            newRow = targetTable.NewRow();
            // PortMultipler is written identically in both feature tables. Enum.IsDefined with a
            // string matches names exactly, case included, so any name the two enums share must
            // also be written identically in both for the closing check to pass.
            newRow["SystemFeature"] = "PortMultipler";
            newRow["description"] = "System support for SATA port multipliers.";
            targetTable.Rows.Add(newRow);

            //Pass-Through Commands
            newRow = targetTable.NewRow();
            newRow["SystemFeature"] = "PassthroughCommands";
            newRow["description"] = "System support for pass through commands.";
            targetTable.Rows.Add(newRow);

            //Raid Support
            newRow = targetTable.NewRow();
            newRow["SystemFeature"] = "RaidSupport";
            newRow["description"] = "System support for RAID.";
            targetTable.Rows.Add(newRow);

            //Read Patrol
            newRow = targetTable.NewRow();
            newRow["SystemFeature"] = "ReadPatrol";
            newRow["description"] = "System support for Read Patrol.";
            targetTable.Rows.Add(newRow);

            //SATA Caching
            newRow = targetTable.NewRow();
            newRow["SystemFeature"] = "SataCaching";
            newRow["description"] = "System support for SATA Caching.";
            targetTable.Rows.Add(newRow);

            //Socket Locate
            newRow = targetTable.NewRow();
            newRow["SystemFeature"] = "SocketLocate";
            newRow["description"] = "System support for socket location identification (blink LED).";
            targetTable.Rows.Add(newRow);

            //Disk removal
            newRow = targetTable.NewRow();
            newRow["SystemFeature"] = "RemoveDisk";
            newRow["description"] = "System support for removing disk.";
            targetTable.Rows.Add(newRow);

            //2 TB disk support
            newRow = targetTable.NewRow();
            // TwoTbDiskSupport and TwoTbVolumeSupport divide the 2 TB limit by target. Per their
            // descriptions, the first concerns boot disks larger than 2 TB and the second RAID
            // volumes larger than 2 TB.
            newRow["SystemFeature"] = "TwoTbDiskSupport";
            newRow["description"] = "System support for boot disks greater than 2 TB supported.";
            targetTable.Rows.Add(newRow);

            //2 TB volume support
            newRow = targetTable.NewRow();
            newRow["SystemFeature"] = "TwoTbVolumeSupport";
            newRow["description"] = "System support for RAID volumes greater than 2 TB.";
            targetTable.Rows.Add(newRow);

            //Volume Cancel Verify
            newRow = targetTable.NewRow();
            newRow["SystemFeature"] = "VolumeCancelVerify";
            newRow["description"] = "System support for canceling a RAID volume verify.";
            targetTable.Rows.Add(newRow);

            //Volume created from existing
            newRow = targetTable.NewRow();
            newRow["SystemFeature"] = "VolumeCreateFromExisting";
            newRow["description"] = "System support for creating a RAID volume from an existing disk.";
            targetTable.Rows.Add(newRow);

            //Volume Delete
            newRow = targetTable.NewRow();
            newRow["SystemFeature"] = "VolumeDelete";
            newRow["description"] = "System support for deleting a RAID volume.";
            targetTable.Rows.Add(newRow);

            //Volume Raid Level modify
            newRow = targetTable.NewRow();
            newRow["SystemFeature"] = "RaidLevelModify";
            newRow["description"] = "System support for modifing the RAID level of a volume.";
            targetTable.Rows.Add(newRow);

            //Volume Rename
            newRow = targetTable.NewRow();
            newRow["SystemFeature"] = "VolumeRename";
            newRow["description"] = "System support for renaming a RAID volume.";
            targetTable.Rows.Add(newRow);

            //Volume Cache Policy
            newRow = targetTable.NewRow();
            newRow["SystemFeature"] = "VolumeSetCachePolicy";
            newRow["description"] = "System support for setting a RAID volume's cache policy.";
            targetTable.Rows.Add(newRow);

            //Volume Raid Write Hole Policy
            newRow = targetTable.NewRow();
            // Both this key and the UpdateReason key of the same name are described in terms of
            // the raid write hole policy of a volume. The policies themselves are the keys of
            // RaidWriteHoleDomain.
            newRow["SystemFeature"] = "VolumeSetRwhPolicy";
            newRow["description"] = "System support for setting a RAID volume's raid write hole policy.";
            targetTable.Rows.Add(newRow);

            //XOR support
            newRow = targetTable.NewRow();
            newRow["SystemFeature"] = "XorSupport";
            newRow["description"] = "System support for hardware XOR.";
            targetTable.Rows.Add(newRow);

            //ROHI support
            newRow = targetTable.NewRow();
            newRow["SystemFeature"] = "RohiSupport";
            newRow["description"] = "System support for Rebuild on hot insert";
            targetTable.Rows.Add(newRow);

            //Is Enterprise
            newRow = targetTable.NewRow();
            // Enterprise is one key whose description covers both outcomes, Enterprise or Client,
            // so the two are not separate rows.
            newRow["SystemFeature"] = "Enterprise";
            newRow["description"] = "System is Enterprise or Client";
            targetTable.Rows.Add(newRow);

            //Supports NVC
            newRow = targetTable.NewRow();
            newRow["SystemFeature"] = "SupportsNvc";
            newRow["description"] = "System support for NVC";
            targetTable.Rows.Add(newRow);

            //Show Help For Read Patrol
            newRow = targetTable.NewRow();
            // EnabledHelpForReadPatrol and EnabledHelpForVolumeCachePolicy are described as
            // present when at least one controller supports the matching feature. Those features
            // appear as ReadPatrol and VolumeSetCachePolicy in ControllerFeaturesDomain, but these
            // two keys exist only in this table.
            newRow["SystemFeature"] = "EnabledHelpForReadPatrol";
            newRow["description"] = "System support for at least one controller supporting Read Patrol";
            targetTable.Rows.Add(newRow);

            //Show Help For Volume Cache Policy
            newRow = targetTable.NewRow();
            newRow["SystemFeature"] = "EnabledHelpForVolumeCachePolicy";
            newRow["description"] = "System support for at least one controller supporting volume's cache policy";
            targetTable.Rows.Add(newRow);

            //Supports VMD Controller
            newRow = targetTable.NewRow();
            // EnabledInformationAboutVmd and EnabledInformationAboutNvme are system-only keys.
            // Their descriptions refer to the controller types that ControllerDomain lists as VMD
            // and NVME.
            newRow["SystemFeature"] = "EnabledInformationAboutVmd";
            newRow["description"] = "System support for VMD Controller";
            targetTable.Rows.Add(newRow);

            //Supports NVMe Controller
            newRow = targetTable.NewRow();
            newRow["SystemFeature"] = "EnabledInformationAboutNvme";
            newRow["description"] = "System support for NVMe* Controller";
            targetTable.Rows.Add(newRow);

            //Supports to close raid write hole
            newRow = targetTable.NewRow();
            // EnabledCloseRaidWriteHole is the last system key and has no controller counterpart.
            // At controller level, the write hole appears only as VolumeSetRwhPolicy.
            newRow["SystemFeature"] = "EnabledCloseRaidWriteHole";
            newRow["description"] = "System support for closing RAID write hole.";
            targetTable.Rows.Add(newRow);

            //do not allow client to make changes
            targetTable.DefaultView.AllowEdit = false;
            targetTable.DefaultView.AllowDelete = false;
            targetTable.DefaultView.AllowNew = false;

            //lock this for changes
            targetTable.Lock();

            //Create the controller featuers domain table
            targetTable = PsiDomainTable.Create("ControllerFeaturesDomain", "ControllerFeature", typeof(String));
            // ControllerFeaturesDomain keeps its values in ControllerFeature and holds 32 keys,
            // each also present in SystemFeaturesDomain above. The closing check reads the enums,
            // not these tables. Adding a key here without adding it to SystemFeaturesDomain
            // therefore does not stop the method, while adding a name to the
            // ControllerFeaturesDomain enum without a matching SystemFeaturesDomain name makes it
            // throw.
            domainDomain.Rows.Add(new object[] { "ControllerFeaturesDomain", "Features used by supported individual controllers" });
            dataset.Tables.Add(targetTable);

            //Controller adds a disk
            newRow = targetTable.NewRow();
            newRow["ControllerFeature"] = "ArrayAddDisk";
            // The first controller key repeats the first system key by name. Only the description
            // changes, from system support to controller support, and the name is all that the
            // enum check compares.
            newRow["description"] = "Controller support for adding a disk to an array.";
            targetTable.Rows.Add(newRow);

            //Controller Create
            newRow = targetTable.NewRow();
            newRow["ControllerFeature"] = "ArrayCreate";
            newRow["description"] = "Controller support for creating an array.";
            targetTable.Rows.Add(newRow);

            //Assign storage pool
            newRow = targetTable.NewRow();
            newRow["ControllerFeature"] = "AssignStoragePool";
            newRow["description"] = "Controller support for storage pool assigments.";
            targetTable.Rows.Add(newRow);

            //Volume cache tuning
            newRow = targetTable.NewRow();
            newRow["ControllerFeature"] = "CacheTuning";
            newRow["description"] = "Controller support for volume cache tuning.";
            targetTable.Rows.Add(newRow);

            //Dedicated Spare
            newRow = targetTable.NewRow();
            newRow["ControllerFeature"] = "DedicatedSpare";
            newRow["description"] = "Controller support for dedicated spare disk.";
            targetTable.Rows.Add(newRow);

            //Disk mark as normal
            newRow = targetTable.NewRow();
            newRow["ControllerFeature"] = "DiskMarkNormal";
            newRow["description"] = "Controller support for marking a disk as normal.";
            targetTable.Rows.Add(newRow);

            //Disk mark as spare
            newRow = targetTable.NewRow();
            newRow["ControllerFeature"] = "DiskMarkSpare";
            newRow["description"] = "Controller support for marking a disk as spare.";
            targetTable.Rows.Add(newRow);

            //Disk unlock
            newRow = targetTable.NewRow();
            newRow["ControllerFeature"] = "DiskUnlock";
            newRow["description"] = "Controller support for hard disk password unlock.";
            targetTable.Rows.Add(newRow);

            //Global spare
            newRow = targetTable.NewRow();
            newRow["ControllerFeature"] = "GlobalSpare";
            // GlobalSpare has the same key in both feature tables, though the descriptions differ:
            // not tied to an array here, not tied to a specific volume in the system table.
            newRow["description"] = "Controller support for global spare (not tied to an array).";
            targetTable.Rows.Add(newRow);

            //Empty arrays support
            newRow = targetTable.NewRow();
            newRow["ControllerFeature"] = "EmptyArraySupport";
            newRow["description"] = "Controller support for RAID Arrays without volumes.";
            targetTable.Rows.Add(newRow);

            //IRRT eSata port spanning
            newRow = targetTable.NewRow();
            newRow["ControllerFeature"] = "LimitEsataPortSpanning";
            newRow["description"] = "Controller requires only IRRT volumes spanning internal and external ports.";
            targetTable.Rows.Add(newRow);

            //NVSRAM supported
            newRow = targetTable.NewRow();
            newRow["ControllerFeature"] = "NvsramSupport";
            newRow["description"] = "Controller support for NVSRAM.";
            targetTable.Rows.Add(newRow);

            //Port multiplers
            newRow = targetTable.NewRow();
            newRow["ControllerFeature"] = "PortMultipler";
            newRow["description"] = "Controller support for SATA port multipliers.";
            targetTable.Rows.Add(newRow);

            //Pass-Through Commands
            newRow = targetTable.NewRow();
            newRow["ControllerFeature"] = "PassthroughCommands";
            newRow["description"] = "Controller support for pass through commands";
            targetTable.Rows.Add(newRow);

            //Raid Support
            newRow = targetTable.NewRow();
            newRow["ControllerFeature"] = "RaidSupport";
            newRow["description"] = "Controller support for RAID.";
            targetTable.Rows.Add(newRow);

            //Read Patrol
            newRow = targetTable.NewRow();
            newRow["ControllerFeature"] = "ReadPatrol";
            newRow["description"] = "Controller support for Read Patrol.";
            targetTable.Rows.Add(newRow);

            //SATA Caching
            newRow = targetTable.NewRow();
            newRow["ControllerFeature"] = "SataCaching";
            newRow["description"] = "Controller support for SATA Caching.";
            targetTable.Rows.Add(newRow);

            //Socket Locate
            newRow = targetTable.NewRow();
            newRow["ControllerFeature"] = "SocketLocate";
            newRow["description"] = "Controller support for socket location identification (blink LED).";
            targetTable.Rows.Add(newRow);

            //Disk removal
            newRow = targetTable.NewRow();
            newRow["ControllerFeature"] = "RemoveDisk";
            newRow["description"] = "Controller support for removing disk.";
            targetTable.Rows.Add(newRow);

            //2 TB disk support
            newRow = targetTable.NewRow();
            newRow["ControllerFeature"] = "TwoTbDiskSupport";
            newRow["description"] = "Controller support for boot disks greater than 2 TB.";
            targetTable.Rows.Add(newRow);

            //2 TB volume support
            newRow = targetTable.NewRow();
            newRow["ControllerFeature"] = "TwoTbVolumeSupport";
            newRow["description"] = "Controller support for RAID volumes greater than 2 TB.";
            targetTable.Rows.Add(newRow);

            //Volume Cancel Verify
            newRow = targetTable.NewRow();
            newRow["ControllerFeature"] = "VolumeCancelVerify";
            newRow["description"] = "Controller support for canceling a volume verify.";
            targetTable.Rows.Add(newRow);

            //Volume created from existing
            newRow = targetTable.NewRow();
            newRow["ControllerFeature"] = "VolumeCreateFromExisting";
            newRow["description"] = "Controller support for creating a RAID volume from an existing disk.";
            targetTable.Rows.Add(newRow);

            //Volume Delete
            newRow = targetTable.NewRow();
            newRow["ControllerFeature"] = "VolumeDelete";
            newRow["description"] = "Controller support for deleting a volume.";
            targetTable.Rows.Add(newRow);

            //Volume Modify Raid Level
            newRow = targetTable.NewRow();
            newRow["ControllerFeature"] = "RaidLevelModify";
            newRow["description"] = "Controller support for modifing a volume RAID level.";
            targetTable.Rows.Add(newRow);

            //Volume Rename
            newRow = targetTable.NewRow();
            newRow["ControllerFeature"] = "VolumeRename";
            newRow["description"] = "Controller support for renaming a volume.";
            targetTable.Rows.Add(newRow);

            //Volume Cache Policy
            newRow = targetTable.NewRow();
            newRow["ControllerFeature"] = "VolumeSetCachePolicy";
            newRow["description"] = "Controller support for setting a volume's cache policy.";
            targetTable.Rows.Add(newRow);

            //Volume Raid Write Hole Policy
            newRow = targetTable.NewRow();
            newRow["ControllerFeature"] = "VolumeSetRwhPolicy";
            newRow["description"] = "Controller support for setting a volume's raid write hole policy.";
            targetTable.Rows.Add(newRow);

            //XOR support
            newRow = targetTable.NewRow();
            newRow["ControllerFeature"] = "XorSupport";
            newRow["description"] = "Controller support for hardware XOR.";
            targetTable.Rows.Add(newRow);

            //ROHI supported
            newRow = targetTable.NewRow();
            newRow["ControllerFeature"] = "RohiSupport";
            newRow["description"] = "Controller support for Rebuild on hot insert";
            targetTable.Rows.Add(newRow);

            //Supports NVC
            newRow = targetTable.NewRow();
            newRow["ControllerFeature"] = "SupportsNvc";
            newRow["description"] = "Controller support for NVC";
            targetTable.Rows.Add(newRow);

            //IRRT supported
            newRow = targetTable.NewRow();
            // IRRT is added last here, after SupportsNvc, while in the system table it sits
            // between GlobalSpare and LimitEsataPortSpanning. Rows keep insertion order, so the
            // two tables list their shared keys in different orders.
            newRow["ControllerFeature"] = "IRRT";
            newRow["description"] = "System support for IRRT (also called 'Clone and Go' CnG).";
            targetTable.Rows.Add(newRow);

            //do not allow client to make changes
            targetTable.DefaultView.AllowEdit = false;
            targetTable.DefaultView.AllowDelete = false;
            targetTable.DefaultView.AllowNew = false;

            //lock this for changes
            targetTable.Lock();

            //Create the Disk Unlock Lock Security Setting
            targetTable = PsiDomainTable.Create("LockSecuritySettingsDomain", "LockSecuritySetting", typeof(String));
            // LockSecuritySettingsDomain has four keys: Unknown, None, High and Max. Per their
            // descriptions, High and Max differ in which passwords can unlock the disk. The keys
            // are plain strings and carry no numeric rank.
            domainDomain.Rows.Add(new object[] { "LockSecuritySettingsDomain", "Indicates how disk (hardware) password protection is set on the disk." });
            dataset.Tables.Add(targetTable);

            //Unknown lock security setting
            newRow = targetTable.NewRow();
            newRow["LockSecuritySetting"] = "Unknown";
            newRow["description"] = "Unknown or unsupported disk lock security setting.";
            targetTable.Rows.Add(newRow);

            //No password security
            newRow = targetTable.NewRow();
            newRow["LockSecuritySetting"] = "None";
            newRow["description"] = "Password protection not enabled";
            targetTable.Rows.Add(newRow);

            //Both master and user passwords
            newRow = targetTable.NewRow();
            newRow["LockSecuritySetting"] = "High";
            newRow["description"] = "Password protection enabled, disk can be unlocked by user or master password.";
            targetTable.Rows.Add(newRow);

            //Maximum password security
            newRow = targetTable.NewRow();
            newRow["LockSecuritySetting"] = "Max";
            newRow["description"] = "Password protection enabled, disk can only be unloced by user password.";
            targetTable.Rows.Add(newRow);

            //do not allow client to make changes
            targetTable.DefaultView.AllowEdit = false;
            targetTable.DefaultView.AllowDelete = false;
            targetTable.DefaultView.AllowNew = false;

            //lock this for changes
            targetTable.Lock();


            //Create the numeric parity domain table
            targetTable = PsiDomainTable.Create("NumericParityDomain", "Parity", typeof(String));
            // NumericParityDomain has only Odd and Even and no Unknown row. Its key column is
            // named Parity rather than after the table.
            domainDomain.Rows.Add(new object[] { "NumericParityDomain", "Limits on number of disks in a RAID volume." });
            dataset.Tables.Add(targetTable);

            //Parity requires odd number of disks
            newRow = targetTable.NewRow();
            newRow["Parity"] = "Odd";
            newRow["description"] = "RAID volumes must have an odd number of disks.";
            targetTable.Rows.Add(newRow);

            //parity requires even number of disks
            newRow = targetTable.NewRow();
            newRow["Parity"] = "Even";
            newRow["description"] = "RAID volumes must have an even number of disks.";
            targetTable.Rows.Add(newRow);

            //do not allow client to make changes
            targetTable.DefaultView.AllowEdit = false;
            targetTable.DefaultView.AllowDelete = false;
            targetTable.DefaultView.AllowNew = false;

            //lock this for changes
            targetTable.Lock();


            //Create the Raid Level domain table
            targetTable = PsiDomainTable.Create("RaidLevelDomain", "RaidLevel", typeof(String));
            // RaidLevelDomain holds thirteen keys. RAID1e ends in a lower-case e, unlike the other
            // RAID keys, and IRRT appears among them as a level of its own.
            domainDomain.Rows.Add(new object[] { "RaidLevelDomain", "RAID Level devices" });
            dataset.Tables.Add(targetTable);

            //Unknown Raid Level
            newRow = targetTable.NewRow();
            newRow["RaidLevel"] = "Unknown";
            newRow["description"] = "Unknown or unsupported RAID type.";
            targetTable.Rows.Add(newRow);

            //RAID 0
            newRow = targetTable.NewRow();
            newRow["RaidLevel"] = "RAID0";
            newRow["description"] = "RAID 0";
            targetTable.Rows.Add(newRow);

            //RAID 1
            newRow = targetTable.NewRow();
            newRow["RaidLevel"] = "RAID1";
            newRow["description"] = "RAID 1";
            targetTable.Rows.Add(newRow);

            //RAID 10
            newRow = targetTable.NewRow();
            newRow["RaidLevel"] = "RAID10";
            newRow["description"] = "RAID 10";
            targetTable.Rows.Add(newRow);

            //RAID 1-E
            newRow = targetTable.NewRow();
            newRow["RaidLevel"] = "RAID1e";
            newRow["description"] = "RAID 1e";
            targetTable.Rows.Add(newRow);

            //RAID 5
            newRow = targetTable.NewRow();
            newRow["RaidLevel"] = "RAID5";
            newRow["description"] = "RAID 5";
            targetTable.Rows.Add(newRow);

            //IRRT
            newRow = targetTable.NewRow();
            newRow["RaidLevel"] = "IRRT";
            newRow["description"] = "Intel Rapid Recovery Technology";
            targetTable.Rows.Add(newRow);

            //RAID 3
            newRow = targetTable.NewRow();
            newRow["RaidLevel"] = "RAID3";
            newRow["description"] = "RAID 3";
            targetTable.Rows.Add(newRow);

            //RAID 6
            newRow = targetTable.NewRow();
            newRow["RaidLevel"] = "RAID6";
            newRow["description"] = "RAID 6";
            targetTable.Rows.Add(newRow);

            //RAID 30
            newRow = targetTable.NewRow();
            newRow["RaidLevel"] = "RAID30";
            newRow["description"] = "RAID 30";
            targetTable.Rows.Add(newRow);

            //RAID 50
            newRow = targetTable.NewRow();
            newRow["RaidLevel"] = "RAID50";
            newRow["description"] = "RAID 50";
            targetTable.Rows.Add(newRow);

            //RAID 60
            newRow = targetTable.NewRow();
            newRow["RaidLevel"] = "RAID60";
            newRow["description"] = "RAID 60";
            targetTable.Rows.Add(newRow);

            //RAID SDR 0
            newRow = targetTable.NewRow();
            // RAIDSDR0 is the single-disk RAID 0 key. DiskUsageDomain's EnhancedDisk is described
            // the same way, as a single-disk Raid0 volume, but the two keys sit in unrelated
            // tables.
            newRow["RaidLevel"] = "RAIDSDR0";
            newRow["description"] = "Single-disk RAID 0";
            targetTable.Rows.Add(newRow);

            //do not allow client to make changes
            targetTable.DefaultView.AllowEdit = false;
            targetTable.DefaultView.AllowDelete = false;
            targetTable.DefaultView.AllowNew = false;

            //lock this for changes
            targetTable.Lock();


            //Create the partition type domain table
            targetTable = PsiDomainTable.Create("PartitionTypeDomain", "PartitionType", typeof(String));
            // PartitionTypeDomain has three keys. Unknown also covers a disk whose partition type
            // is absent, and GPT and MBR follow.
            domainDomain.Rows.Add(new object[] { "PartitionTypeDomain", "Known Partition types" });
            dataset.Tables.Add(targetTable);

            //Partition type is unknown
            newRow = targetTable.NewRow();
            newRow["PartitionType"] = "Unknown";
            newRow["description"] = "Absent, invalid, unknown or unsupported partition type";
            targetTable.Rows.Add(newRow);

            //Partition type is GPT
            newRow = targetTable.NewRow();
            newRow["PartitionType"] = "GPT";
            newRow["description"] = "Partition type is GPT";
            targetTable.Rows.Add(newRow);

            //Partition type is MBR
            newRow = targetTable.NewRow();
            newRow["PartitionType"] = "MBR";
            newRow["description"] = "Partition type is MBR";
            targetTable.Rows.Add(newRow);

            //do not allow client to make changes
            targetTable.DefaultView.AllowEdit = false;
            targetTable.DefaultView.AllowDelete = false;
            targetTable.DefaultView.AllowNew = false;

            //lock this for changes
            targetTable.Lock();

            //Create the phy protocol domain table
            targetTable = PsiDomainTable.Create("PhyProtocolDomain", "Protocol", typeof(String));
            // PhyProtocolDomain keeps its values in a column named Protocol. Besides Unknown, it
            // lists SATA, the three SAS transport protocols SMP, STP and SSP, and NVME.
            domainDomain.Rows.Add(new object[] { "PhyProtocolDomain", "Phy (Physical Layer) Protocol " });
            dataset.Tables.Add(targetTable);

            //Unknown protocol
            newRow = targetTable.NewRow();
            newRow["Protocol"] = "Unknown";
            newRow["description"] = "Unknown Protocol";
            targetTable.Rows.Add(newRow);

            //SATA protocol
            newRow = targetTable.NewRow();
            newRow["Protocol"] = "SATA";
            newRow["description"] = "SATA Protocol";
            targetTable.Rows.Add(newRow);

            //SMP protocol
            newRow = targetTable.NewRow();
            newRow["Protocol"] = "SMP";
            newRow["description"] = "SMP - Serial Management Protocol";
            targetTable.Rows.Add(newRow);

            //STP Protocol
            newRow = targetTable.NewRow();
            newRow["Protocol"] = "STP";
            newRow["description"] = "STP - SATA Tunneled Protocol .";
            targetTable.Rows.Add(newRow);

            //SSP Protocol
            newRow = targetTable.NewRow();
            newRow["Protocol"] = "SSP";
            newRow["description"] = "SSP - Serial SCSI Protocol.";
            targetTable.Rows.Add(newRow);

            //NVMe* Protocol
            newRow = targetTable.NewRow();
            newRow["Protocol"] = "NVME";
            newRow["description"] = "NVMe* - Non-Volatile Memory Express Protocol.";
            targetTable.Rows.Add(newRow);

            //do not allow client to make changes
            targetTable.DefaultView.AllowEdit = false;
            targetTable.DefaultView.AllowDelete = false;
            targetTable.DefaultView.AllowNew = false;

            //lock this for changes
            targetTable.Lock();

            //Create the phy speed domain table
            targetTable = PsiDomainTable.Create("PhySpeedDomain", "Speed", typeof(String));
            // PhySpeedDomain has nine keys in one Speed column. GEN1 to GEN4 and PCI_GEN1 to
            // PCI_GEN4 are separate keys, so generation 3 on a PCI link is PCI_GEN3, not GEN3. The
            // rates appear only in the descriptions; for example, GEN1 to GEN3 go 1.5, 3.0, 6.0
            // Gbit/s, doubling each step.
            domainDomain.Rows.Add(new object[] { "PhySpeedDomain", "Phy (Physical Layer) Speed " });
            dataset.Tables.Add(targetTable);

            //Unknown speed
            newRow = targetTable.NewRow();
            newRow["Speed"] = "Unknown";
            newRow["description"] = "Unknown Protocol";
            targetTable.Rows.Add(newRow);

            //GEN1 Speed
            newRow = targetTable.NewRow();
            newRow["Speed"] = "GEN1";
            newRow["description"] = "Generation 1 - 1.5 GBits/sec";
            targetTable.Rows.Add(newRow);

            //GEN2 Speed
            newRow = targetTable.NewRow();
            newRow["Speed"] = "GEN2";
            newRow["description"] = "Generation 2 - 3.0 GBits/sec";
            targetTable.Rows.Add(newRow);

            //GEN3 Speed
            newRow = targetTable.NewRow();
            newRow["Speed"] = "GEN3";
            newRow["description"] = "Generation 3 - 6.0 GBits/sec";
            targetTable.Rows.Add(newRow);

            //GEN4 Speed
            newRow = targetTable.NewRow();
            newRow["Speed"] = "GEN4";
            newRow["description"] = "Generation 4 - 16.0 GBits/sec";
            targetTable.Rows.Add(newRow);

            //PCI GEN1 Speed
            newRow = targetTable.NewRow();
            newRow["Speed"] = "PCI_GEN1";
            newRow["description"] = "PCI Generation 1 - 2.5 GBits/sec";
            targetTable.Rows.Add(newRow);

            //PCI GEN2 Speed
            newRow = targetTable.NewRow();
            newRow["Speed"] = "PCI_GEN2";
            newRow["description"] = "PCI Generation 2 - 5 GBits/sec";
            targetTable.Rows.Add(newRow);

            //PCI GEN3 Speed
            newRow = targetTable.NewRow();
            newRow["Speed"] = "PCI_GEN3";
            newRow["description"] = "PCI Generation 3 - 8 GBits/sec";
            targetTable.Rows.Add(newRow);

            //PCI GEN4 Speed
            newRow = targetTable.NewRow();
            newRow["Speed"] = "PCI_GEN4";
            newRow["description"] = "PCI Generation 4 - 16 GBits/sec";
            targetTable.Rows.Add(newRow);

            //do not allow client to make changes
            targetTable.DefaultView.AllowEdit = false;
            targetTable.DefaultView.AllowDelete = false;
            targetTable.DefaultView.AllowNew = false;

            //lock this for changes
            targetTable.Lock();

            //Create the system status domain table
            targetTable = PsiDomainTable.Create("StorageStatusDomain", "StorageStatus", typeof(String));
            // StorageStatusDomain starts with Normal and has no Unknown row. Its description
            // frames Warning and Error as at least one of each. ActiveTrial and ExpiredTrial share
            // the same column, while TrialStateDomain at the end of this method keeps its own
            // separate set of trial states.
            domainDomain.Rows.Add(new object[] { "StorageStatusDomain", "Overall state of storage system" });
            dataset.Tables.Add(targetTable);

            //Normal status
            newRow = targetTable.NewRow();
            newRow["StorageStatus"] = "Normal";
            newRow["description"] = "Nomal, no errors";
            targetTable.Rows.Add(newRow);

            //Warning status
            newRow = targetTable.NewRow();
            newRow["StorageStatus"] = "Warning";
            newRow["description"] = "At least one warning";
            targetTable.Rows.Add(newRow);

            //Error status
            newRow = targetTable.NewRow();
            newRow["StorageStatus"] = "Error";
            newRow["description"] = "At least one error";
            targetTable.Rows.Add(newRow);

            //Active trial status
            newRow = targetTable.NewRow();
            newRow["StorageStatus"] = "ActiveTrial";
            newRow["description"] = "Trial is activated";
            targetTable.Rows.Add(newRow);

            //Expired trial status
            newRow = targetTable.NewRow();
            newRow["StorageStatus"] = "ExpiredTrial";
            newRow["description"] = "Trial is expired";
            targetTable.Rows.Add(newRow);

            //do not allow client to make changes
            targetTable.DefaultView.AllowEdit = false;
            targetTable.DefaultView.AllowDelete = false;
            targetTable.DefaultView.AllowNew = false;

            //lock this for changes
            targetTable.Lock();

            //Create the Strip Size Domain
            targetTable = PsiDomainTable.Create("StripSizeDomain", "StripSize", typeof(String));
            // StripSizeDomain keys put the size in the name, as SS followed by a number and a
            // unit. Seventeen sizes run from SS2KB to SS128MB, each double the one before, and
            // with Unknown the table has eighteen rows. The keys are strings, so nothing here
            // sorts or compares them by size.
            domainDomain.Rows.Add(new object[] { "StripSizeDomain", "Valid strip size of a RAID volume" });
            dataset.Tables.Add(targetTable);

            // Unknown strip size
            newRow = targetTable.NewRow();
            newRow["StripSize"] = "Unknown";
            newRow["description"] = "Invalid, Unknown or unsupported RAID strip size";
            targetTable.Rows.Add(newRow);

            // 2KB
            newRow = targetTable.NewRow();
            newRow["StripSize"] = "SS2KB";
            newRow["description"] = "Strip size of 2kb";
            targetTable.Rows.Add(newRow);

            // 4KB
            newRow = targetTable.NewRow();
            newRow["StripSize"] = "SS4KB";
            newRow["description"] = "Strip size of 4kb";
            targetTable.Rows.Add(newRow);

            // 8KB
            newRow = targetTable.NewRow();
            newRow["StripSize"] = "SS8KB";
            newRow["description"] = "Strip size of 8kb";
            targetTable.Rows.Add(newRow);

            // 16KB
            newRow = targetTable.NewRow();
            newRow["StripSize"] = "SS16KB";
            newRow["description"] = "Strip size of 16kb";
            targetTable.Rows.Add(newRow);

            // 32KB
            newRow = targetTable.NewRow();
            newRow["StripSize"] = "SS32KB";
            newRow["description"] = "Strip size of 32kb";
            targetTable.Rows.Add(newRow);

            // 64KB
            newRow = targetTable.NewRow();
            newRow["StripSize"] = "SS64KB";
            newRow["description"] = "Strip size of 64kb";
            targetTable.Rows.Add(newRow);

            // 128KB
            newRow = targetTable.NewRow();
            newRow["StripSize"] = "SS128KB";
            newRow["description"] = "Strip size of 128kb";
            targetTable.Rows.Add(newRow);

            // 256KB
            newRow = targetTable.NewRow();
            newRow["StripSize"] = "SS256KB";
            newRow["description"] = "Strip size of 256kb";
            targetTable.Rows.Add(newRow);

            // 512KB
            newRow = targetTable.NewRow();
            newRow["StripSize"] = "SS512KB";
            newRow["description"] = "Strip size of 512kb";
            targetTable.Rows.Add(newRow);

            // 1MB
            newRow = targetTable.NewRow();
            // SS1MB is the next doubling after SS512KB: 512 KB × 2 = 1024 KB = 1 MB. From here the
            // unit changes to MB, up to SS128MB.
            newRow["StripSize"] = "SS1MB";
            newRow["description"] = "Strip size of 1MB";
            targetTable.Rows.Add(newRow);

            // 2MB
            newRow = targetTable.NewRow();
            newRow["StripSize"] = "SS2MB";
            newRow["description"] = "Strip size of 2MB";
            targetTable.Rows.Add(newRow);

            // 4MB
            newRow = targetTable.NewRow();
            newRow["StripSize"] = "SS4MB";
            newRow["description"] = "Strip size of 4MB";
            targetTable.Rows.Add(newRow);

            // 8MB
            newRow = targetTable.NewRow();
            newRow["StripSize"] = "SS8MB";
            newRow["description"] = "Strip size of 8MB";
            targetTable.Rows.Add(newRow);

            // 16MB
            newRow = targetTable.NewRow();
            newRow["StripSize"] = "SS16MB";
            newRow["description"] = "Strip size of 16MB";
            targetTable.Rows.Add(newRow);

            // 32MB
            newRow = targetTable.NewRow();
            newRow["StripSize"] = "SS32MB";
            newRow["description"] = "Strip size of 32MB";
            targetTable.Rows.Add(newRow);

            // 64MB
            newRow = targetTable.NewRow();
            newRow["StripSize"] = "SS64MB";
            newRow["description"] = "Strip size of 64MB";
            targetTable.Rows.Add(newRow);

            // 128MB
            newRow = targetTable.NewRow();
            newRow["StripSize"] = "SS128MB";
            newRow["description"] = "Strip size of 128MB";
            targetTable.Rows.Add(newRow);

            //do not allow client to make changes
            targetTable.DefaultView.AllowEdit = false;
            targetTable.DefaultView.AllowDelete = false;
            targetTable.DefaultView.AllowNew = false;

            //lock this for changes
            targetTable.Lock();

            //Create the update reason domain table
            targetTable = PsiDomainTable.Create("UpdateReasonDomain", "UpdateReason", typeof(String));
            // UpdateReasonDomain is the longest table here. Its first six keys (Unknown, Error,
            // DataLoad, DriverPoll, DriverUpdate and UpdateData) describe where an update came
            // from. Every key after them is described as a user action on a disk, volume, array,
            // cache or the whole system.
            domainDomain.Rows.Add(new object[] { "UpdateReasonDomain", "Reason for table changes" });
            dataset.Tables.Add(targetTable);

            //Unknown update reason
            newRow = targetTable.NewRow();
            newRow["UpdateReason"] = "Unknown";
            newRow["description"] = "Unknown update reason";
            targetTable.Rows.Add(newRow);

            //Error update reason
            newRow = targetTable.NewRow();
            newRow["UpdateReason"] = "Error";
            newRow["description"] = "Update due to an error";
            targetTable.Rows.Add(newRow);

            //Data load update reason
            newRow = targetTable.NewRow();
            newRow["UpdateReason"] = "DataLoad";
            // DataLoad is described as the reason used while the system data model is first filled
            // during create. That makes it the one reason tied to building the model rather than
            // to a later change.
            newRow["description"] = "Data load of system data model during create.";
            targetTable.Rows.Add(newRow);

            //middleware polling update reason
            newRow = targetTable.NewRow();
            newRow["UpdateReason"] = "DriverPoll";
            newRow["description"] = "Data updated due to poll from middleware.";
            targetTable.Rows.Add(newRow);

            //driver update reason - notification from driver
            newRow = targetTable.NewRow();
            newRow["UpdateReason"] = "DriverUpdate";
            newRow["description"] = "data update from the driver.";
            targetTable.Rows.Add(newRow);

            //user update reason - client asked for data
            newRow = targetTable.NewRow();
            newRow["UpdateReason"] = "UpdateData";
            newRow["description"] = "data update request from client.";
            targetTable.Rows.Add(newRow);

            //Disk Action Clear Meta Data
            newRow = targetTable.NewRow();
            newRow["UpdateReason"] = "DiskClearMetadata";
            newRow["description"] = "User action to clear the metadata off of a disk.  ";
            targetTable.Rows.Add(newRow);

            //Disk Action mark disk as spare
            newRow = targetTable.NewRow();
            newRow["UpdateReason"] = "DiskMarkAsSpare";
            newRow["description"] = "User action to mark a disk to be used as a spare.";
            targetTable.Rows.Add(newRow);

            //Disk Action mark disk as journaling
            newRow = targetTable.NewRow();
            newRow["UpdateReason"] = "DiskMarkAsJournaling";
            newRow["description"] = "User action to mark a disk to be used as a spare.";
            targetTable.Rows.Add(newRow);

            //Disk Action remove journaling disk
            newRow = targetTable.NewRow();
            newRow["UpdateReason"] = "DiskUnmarkAsJournaling";
            newRow["description"] = "User action to reset a spare disk to no longer be used as a spare.  ";
            targetTable.Rows.Add(newRow);

            //Disk Action remove spare
            newRow = targetTable.NewRow();
            newRow["UpdateReason"] = "DiskUnmarkAsSpare";
            newRow["description"] = "User action to reset a spare disk to no longer be used as a spare.  ";
            targetTable.Rows.Add(newRow);

            //Disk Action mark failed disk as normal
            newRow = targetTable.NewRow();
            newRow["UpdateReason"] = "DiskMarkAsNormal";
            newRow["description"] = "User action to mark a failed disk as being normal.";
            targetTable.Rows.Add(newRow);

            //User Action Disk Unlock
            newRow = targetTable.NewRow();
            newRow["UpdateReason"] = "DiskUnlock";
            newRow["description"] = "User action to unlock a disk.";
            targetTable.Rows.Add(newRow);

            // Assign storage pool
            newRow = targetTable.NewRow();
            newRow["UpdateReason"] = "DiskAssignStoragePool";
            newRow["description"] = "User action to assign a storage pool to a disk.";
            targetTable.Rows.Add(newRow);

            // User Action Disk Smart event reset
            newRow = targetTable.NewRow();
            newRow["UpdateReason"] = "DiskResetSmartEvent";
            newRow["description"] = "User action to ignore a disk S.M.A.R.T. event.";
            targetTable.Rows.Add(newRow);

            // User Action Volume mark normal
            newRow = targetTable.NewRow();
            newRow["UpdateReason"] = "VolumeMarkAsNormal";
            newRow["description"] = "User action to make a failed volume as normal.";
            targetTable.Rows.Add(newRow);

            // User action Volume rebuild
            newRow = targetTable.NewRow();
            newRow["UpdateReason"] = "VolumeRebuild";
            newRow["description"] = "User action to rebuild a degraded volume using the specified disk.";
            targetTable.Rows.Add(newRow);

            // User action Volume Delete
            newRow = targetTable.NewRow();
            newRow["UpdateReason"] = "VolumeDelete";
            newRow["description"] = "User action to delete a volume.";
            targetTable.Rows.Add(newRow);

            // User action create volume rom disks not in an array
            newRow = targetTable.NewRow();
            newRow["UpdateReason"] = "VolumeCreateFromDisks";
            newRow["description"] = "User action to create a new array and new volume from a set of disks that are not in an array.";
            targetTable.Rows.Add(newRow);

            // User action create volume from disks in an existing array
            newRow = targetTable.NewRow();
            newRow["UpdateReason"] = "VolumeCreateFromArray";
            newRow["description"] = "User action to create a new volume from a set of disk in an existing array.";
            targetTable.Rows.Add(newRow);

            // User action modify volume's raid level
            newRow = targetTable.NewRow();
            newRow["UpdateReason"] = "RaidLevelModify";
            newRow["description"] = "User action to modify the RAID attributes of a volume.";
            targetTable.Rows.Add(newRow);

            // User action rename a volume
            newRow = targetTable.NewRow();
            newRow["UpdateReason"] = "VolumeRename";
            newRow["description"] = "User action to rename a volume.";
            targetTable.Rows.Add(newRow);

            // User action add disks to an existing array
            newRow = targetTable.NewRow();
            newRow["UpdateReason"] = "AddDisksToArray";
            newRow["description"] = "User action to add one or more unused disks to an existing array.";
            targetTable.Rows.Add(newRow);

            // User action expand volume
            newRow = targetTable.NewRow();
            newRow["UpdateReason"] = "ExpandVolume";
            newRow["description"] = "User action to expand the size of a volume by consuming more of the array space.";
            targetTable.Rows.Add(newRow);

            // User action can expand volume
            newRow = targetTable.NewRow();
            newRow["UpdateReason"] = "CanExpandVolume";
            // CanExpandVolume sits next to ExpandVolume but is described as checking whether the
            // expansion is possible, not as performing it.
            newRow["description"] = "User action to check if we can expand the size of a volume by consuming more of the array space.";
            targetTable.Rows.Add(newRow);

            // User action set volume's cache policy
            newRow = targetTable.NewRow();
            newRow["UpdateReason"] = "VolumeSetCachePolicy";
            newRow["description"] = "User action to set the cache policy for a given volume.";
            targetTable.Rows.Add(newRow);

            // User action set volume's raid write hole policy
            newRow = targetTable.NewRow();
            newRow["UpdateReason"] = "VolumeSetRwhPolicy";
            newRow["description"] = "User action to set the raid write hole policy for a given volume.";
            targetTable.Rows.Add(newRow);

            // User action initialize Volume 
            newRow = targetTable.NewRow();
            newRow["UpdateReason"] = "VolumeInitialize";
            newRow["description"] = "User action to initialize the (parity or mirroring) data on a volume.";
            targetTable.Rows.Add(newRow);

            // User action verify volume 
            newRow = targetTable.NewRow();
            newRow["UpdateReason"] = "VolumeVerify";
            newRow["description"] = "User action to look for bad blocks and conflicts in redundant data.";
            targetTable.Rows.Add(newRow);

            // User action cancel verify volume 
            newRow = targetTable.NewRow();
            newRow["UpdateReason"] = "VolumeCancelVerify";
            newRow["description"] = "User action to cancel a running verify.";
            targetTable.Rows.Add(newRow);

            // User action set write cache for all disks associated with an array 
            newRow = targetTable.NewRow();
            newRow["UpdateReason"] = "ArraySetWriteCacheState";
            newRow["description"] = "User action to set the write cache state for all disks associated with the given array.";
            targetTable.Rows.Add(newRow);

            // locate the device
            newRow = targetTable.NewRow();
            newRow["UpdateReason"] = "PhyLocate";
            newRow["description"] = "User action to trigger hardware-specific connector identification.";
            targetTable.Rows.Add(newRow);

            // user action remove device
            newRow = targetTable.NewRow();
            newRow["UpdateReason"] = "PhyRemove";
            newRow["description"] = "User action to trigger removing device.";
            targetTable.Rows.Add(newRow);

            // enable or disable read patrol
            newRow = targetTable.NewRow();
            newRow["UpdateReason"] = "SetReadPatrolState";
            newRow["description"] = "User action to set the set of the read patrol.";
            targetTable.Rows.Add(newRow);

            // rescan system
            newRow = targetTable.NewRow();
            newRow["UpdateReason"] = "Rescan";
            newRow["description"] = "User action to scan for storage hardware changes.";
            targetTable.Rows.Add(newRow);

            //pass-through commands
            newRow = targetTable.NewRow();
            newRow["UpdateReason"] = "PassthroughCommand";
            newRow["description"] = "User action to pass-through SCSI SES requests, SCSI disk requests, SATA requests, SMP requests.";
            targetTable.Rows.Add(newRow);

            //read storage area
            newRow = targetTable.NewRow();
            newRow["UpdateReason"] = "ReadStorageArea";
            newRow["description"] = "User action to read the buffer from the specified storage area in metadata.";
            targetTable.Rows.Add(newRow);

            //write storage area
            newRow = targetTable.NewRow();
            newRow["UpdateReason"] = "WriteStorageArea";
            newRow["description"] = "User action to write the buffer from the specified storage area in metadata.";
            targetTable.Rows.Add(newRow);

            // RefreshPartitionInfo is added the same way as every other row, between
            // WriteStorageArea and SetRohiState. Per its description, it acts on all disks in the
            // system rather than on one.
            newRow = targetTable.NewRow();
            newRow["UpdateReason"] = "RefreshPartitionInfo";
            newRow["description"] = "User action to Refresh partition info on all the disks in the system.";
            targetTable.Rows.Add(newRow);

            //ROHI set state
            newRow = targetTable.NewRow();
            newRow["UpdateReason"] = "SetRohiState";
            newRow["description"] = "User action to set the Rebuild on hot insert state of the system.";
            targetTable.Rows.Add(newRow);

            //IRRT sync
            newRow = targetTable.NewRow();
            // The IRRT keys, VolumeIrrtSync through VolumeConvertRaid1ToIrrt, cover syncing,
            // mounting and unmounting the partner, swapping disks, switching the sync mode,
            // creation, and conversion to and from RAID 1. The two sync modes they set match the
            // Manual and Automatic keys of IrrtSyncDomain.
            newRow["UpdateReason"] = "VolumeIrrtSync";
            newRow["description"] = "User action to sync the IRRT volume.";
            targetTable.Rows.Add(newRow);

            //Action mount partner
            newRow = targetTable.NewRow();
            newRow["UpdateReason"] = "VolumeIrrtMountPartner";
            newRow["description"] = "User action to mount the IRRT partner volume.";
            targetTable.Rows.Add(newRow);

            //Action unmount partner
            newRow = targetTable.NewRow();
            newRow["UpdateReason"] = "VolumeIrrtUnMountPartner";
            newRow["description"] = "User action to unmount the IRRT partner volume.";
            targetTable.Rows.Add(newRow);

            //IRRT swap disks
            newRow = targetTable.NewRow();
            newRow["UpdateReason"] = "VolumeIrrtSwapDisks";
            newRow["description"] = "User action to swap the IRRT disks.";
            targetTable.Rows.Add(newRow);

            //IRRT manual sync
            newRow = targetTable.NewRow();
            newRow["UpdateReason"] = "VolumeIrrtSetManualSync";
            newRow["description"] = "User action to set the IRRT volume to manual sync.";
            targetTable.Rows.Add(newRow);

            //IRRT automatic sync
            newRow = targetTable.NewRow();
            newRow["UpdateReason"] = "VolumeIrrtSetAutomaticSync";
            newRow["description"] = "User action to the IRRT volume to automatic sync.";
            targetTable.Rows.Add(newRow);

            //IRRT create 
            newRow = targetTable.NewRow();
            newRow["UpdateReason"] = "VolumeIrrtCreate";
            newRow["description"] = "User action to create IRRT volume.";
            targetTable.Rows.Add(newRow);

            //IRRT to RAID1
            newRow = targetTable.NewRow();
            newRow["UpdateReason"] = "VolumeConvertIrrtToRaid1";
            newRow["description"] = "User action to convert IRRT volume to RAID 1.";
            targetTable.Rows.Add(newRow);

            //RAID1 to IRRT
            newRow = targetTable.NewRow();
            newRow["UpdateReason"] = "VolumeConvertRaid1ToIrrt";
            newRow["description"] = "User action to convert RAID1 volume to IRRT.";
            targetTable.Rows.Add(newRow);

            // Nvc Disassociate A Volume
            newRow = targetTable.NewRow();
            newRow["UpdateReason"] = "NvcDisassociate";
            newRow["description"] = "User action to disassociate a missing accelerated volume from a cache volume.";
            targetTable.Rows.Add(newRow);

            // Create A Cache Volume From Disks
            newRow = targetTable.NewRow();
            newRow["UpdateReason"] = "CacheVolumeCreateFromDisks";
            newRow["description"] = "User action to create a cache volume from disks.";
            targetTable.Rows.Add(newRow);

            // Set Cache Mode For Volume
            newRow = targetTable.NewRow();
            newRow["UpdateReason"] = "VolumeSetCacheMode";
            newRow["description"] = "User action to set cache mode for a volume.";
            targetTable.Rows.Add(newRow);

            // Set Cache Mode For Disk
            newRow = targetTable.NewRow();
            newRow["UpdateReason"] = "DiskSetCacheMode";
            newRow["description"] = "User action to set cache mode for a disk.";
            targetTable.Rows.Add(newRow);

            // Create a cache volume from an existing array
            newRow = targetTable.NewRow();
            newRow["UpdateReason"] = "CacheVolumeCreateFromArray";
            newRow["description"] = "User action to create a cache volume from an array.";
            targetTable.Rows.Add(newRow);

            // Create a cache volume and a data volume
            newRow = targetTable.NewRow();
            // CreateCacheAndDataVolumeUpdateReason and the two SetSpindownPolicy keys below carry
            // the word UpdateReason inside the stored value. Anything matching them has to use the
            // full string, suffix included.
            newRow["UpdateReason"] = "CreateCacheAndDataVolumeUpdateReason";
            newRow["description"] = "User action to create a cache volume and a data volume.";
            targetTable.Rows.Add(newRow);

            // Set spindown policy for a volume
            newRow = targetTable.NewRow();
            newRow["UpdateReason"] = "SetSpindownPolicyVolumeUpdateReason";
            newRow["description"] = "User action to set the spindown policy for a volume.";
            targetTable.Rows.Add(newRow);

            // Set spindown policy for a disk
            newRow = targetTable.NewRow();
            newRow["UpdateReason"] = "SetSpindownPolicyDiskUpdateReason";
            newRow["description"] = "User action to set the spindown policy for a cache disk.";
            targetTable.Rows.Add(newRow);

            // Set buffer flush
            newRow = targetTable.NewRow();
            newRow["UpdateReason"] = "SetBufferFlush";
            newRow["description"] = "User action to set the buffer flush setting for a cache backed volume.";
            targetTable.Rows.Add(newRow);

            // NGSA enable concatenated disk
            newRow = targetTable.NewRow();
            newRow["UpdateReason"] = "NgsaEnableConcatenatedDisk";
            newRow["description"] = "User action to concatenate a fast disk and a slow disk.";
            targetTable.Rows.Add(newRow);

            // NGSA separate concatenated disk
            newRow = targetTable.NewRow();
            newRow["UpdateReason"] = "NgsaSeparateConcatenatedDisk";
            newRow["description"] = "User action to separate concatenated disks.";
            targetTable.Rows.Add(newRow);

            // NGSA switch to cache disk
            newRow = targetTable.NewRow();
            newRow["UpdateReason"] = "NgsaSwitchToCacheDisk";
            newRow["description"] = "User action to switch a hybrid disk to its cache disk sub class code.";
            targetTable.Rows.Add(newRow);

            // Shrink last partition on disk
            newRow = targetTable.NewRow();
            newRow["UpdateReason"] = "ShrinkLastPartitionOnDisk";
            newRow["description"] = "User action to shrink the last partition on a disk.";
            targetTable.Rows.Add(newRow);

            // Configure Lake Tiny
            newRow = targetTable.NewRow();
            // The last update reason row is followed directly by the closing flags and Lock, so a
            // new reason belongs above the DefaultView lines.
            newRow["UpdateReason"] = "ConfigureLakeTiny";
            newRow["description"] = "User action to configure Lake Tiny.";
            targetTable.Rows.Add(newRow);

            //do not allow client to make changes
            targetTable.DefaultView.AllowEdit = false;
            targetTable.DefaultView.AllowDelete = false;
            targetTable.DefaultView.AllowNew = false;

            //lock this for changes
            targetTable.Lock();

            //Create the volume State domain table
            targetTable = PsiDomainTable.Create("VolumeStateDomain", "VolumeState", typeof(String));
            // VolumeStateDomain holds the general volume states first, then the IRRT states. Keys
            // beginning with Manual describe manual mode, and the keys from DCPowerSave to the end
            // describe continuous mode, per their descriptions. Several keys are marked deprecated
            // in their descriptions but are still added, so an older stored value still has a row
            // to match.
            domainDomain.Rows.Add(new object[] { "VolumeStateDomain", "Valid volume states" });
            dataset.Tables.Add(targetTable);

            //Unknown volume state
            newRow = targetTable.NewRow();
            newRow["VolumeState"] = "Unknown";
            newRow["description"] = "Invalid, unknown or unsupported disk state";
            targetTable.Rows.Add(newRow);

            //Volume Normal state
            newRow = targetTable.NewRow();
            // Normal also serves an IRRT volume that is healthy in continuous mode, so there is no
            // separate continuous-mode normal key.
            newRow["VolumeState"] = "Normal";
            newRow["description"] = "Volume is normal and healthy. Also represents IRRT volume normal and healthy in continuous mode.";
            targetTable.Rows.Add(newRow);

            //Volume degraded state
            newRow = targetTable.NewRow();
            newRow["VolumeState"] = "Degraded";
            newRow["description"] = "Volume is degrated. It can be used, but redundancy has been compromised";
            targetTable.Rows.Add(newRow);

            //Volume failed state
            newRow = targetTable.NewRow();
            newRow["VolumeState"] = "Failed";
            newRow["description"] = "Volume is failed, it cannot currently be used to read or write to.";
            targetTable.Rows.Add(newRow);

            //Initializing state
            newRow = targetTable.NewRow();
            newRow["VolumeState"] = "Initializing";
            newRow["description"] = "Volume is initializing";
            targetTable.Rows.Add(newRow);

            //Rebuilding state
            newRow = targetTable.NewRow();
            newRow["VolumeState"] = "Rebuilding";
            newRow["description"] = "Volume is rebuilding";
            targetTable.Rows.Add(newRow);

            //Verifying state
            newRow = targetTable.NewRow();
            newRow["VolumeState"] = "Verifying";
            newRow["description"] = "Volume is verifying";
            targetTable.Rows.Add(newRow);

            //Verify and fix state
            newRow = targetTable.NewRow();
            newRow["VolumeState"] = "VerifyAndFix";
            newRow["description"] = "Volume is performing verify and repair operation";
            targetTable.Rows.Add(newRow);

            //General Migration state
            newRow = targetTable.NewRow();
            newRow["VolumeState"] = "GeneralMigration";
            newRow["description"] = "Volume is migrating, resizing, or adding disks";
            targetTable.Rows.Add(newRow);

            //Locked state
            newRow = targetTable.NewRow();
            newRow["VolumeState"] = "Locked";
            newRow["description"] = "Volume is locked";
            targetTable.Rows.Add(newRow);

            //Uninitialized state
            newRow = targetTable.NewRow();
            newRow["VolumeState"] = "Uninitialized";
            newRow["description"] = "Deprecated, volume has not been initialized";
            targetTable.Rows.Add(newRow);

            //Unknown driver state
            newRow = targetTable.NewRow();
            newRow["VolumeState"] = "UnknownMapState";
            newRow["description"] = "Driver reports state as unknown";
            targetTable.Rows.Add(newRow);

            //State changing
            newRow = targetTable.NewRow();
            newRow["VolumeState"] = "StateChanging";
            newRow["description"] = "Unknown when this occurs";
            targetTable.Rows.Add(newRow);

            //Disk replacing state
            newRow = targetTable.NewRow();
            // DiskReplace and UnknownMigrationType are both described as to be treated as
            // GeneralMigration. That equivalence exists only in the description text; the table
            // keeps them as distinct keys.
            newRow["VolumeState"] = "DiskReplace";
            newRow["description"] = "Depricated, treat as General Migration";
            targetTable.Rows.Add(newRow);

            //Unknown Migrate type
            newRow = targetTable.NewRow();
            newRow["VolumeState"] = "UnknownMigrationType";
            newRow["description"] = "Depricated, treat as General Migration";
            targetTable.Rows.Add(newRow);

            //Broken clone state
            newRow = targetTable.NewRow();
            newRow["VolumeState"] = "BrokenClone";
            newRow["description"] = "Depricated, volume is in broken clone state";
            targetTable.Rows.Add(newRow);

            // A volume is non-redundant and at least one disk is failed
            newRow = targetTable.NewRow();
            // NonRedundantVolumeFailedDisk is the last general state; the IRRT groups begin right
            // after it with ManualNormal.
            newRow["VolumeState"] = "NonRedundantVolumeFailedDisk";
            newRow["description"] = "Volume is non-redundant and at least one disk is failed";
            targetTable.Rows.Add(newRow);

            // Manual normal IRRT state
            newRow = targetTable.NewRow();
            // ManualNormal opens the manual-mode group. Key names in this group combine up to
            // three parts: RecoveryInUse when the volume runs from the recovery disk, NotPresent,
            // Failed or Mounted for the state of the other disk, and NoBackup when that disk lacks
            // coherent data.
            newRow["VolumeState"] = "ManualNormal";
            newRow["description"] = "IRRT volume in manual state, Both disks present, recovery disk has a coherent set of data, system may or may not be fast-sync logging";
            targetTable.Rows.Add(newRow);

            //Manual, recovery not present
            newRow = targetTable.NewRow();
            newRow["VolumeState"] = "ManualRecoveryNotPresent";
            newRow["description"] = "IRRT in manual state, and the recovery disk is not present in the system";
            targetTable.Rows.Add(newRow);

            //Manual, recovery failed
            newRow = targetTable.NewRow();
            newRow["VolumeState"] = "ManualRecoveryFailed";
            newRow["description"] = "IRRT is in manual state, both disks are present, but the recovery disk is failed";
            targetTable.Rows.Add(newRow);

            //Manual syncing state
            newRow = targetTable.NewRow();
            newRow["VolumeState"] = "ManualSyncing";
            newRow["description"] = "IRRT in manual state, in the proces of syncing from the master to the recovery";
            targetTable.Rows.Add(newRow);

            //Manual no backup
            newRow = targetTable.NewRow();
            newRow["VolumeState"] = "ManualNoBackup";
            newRow["description"] = "IRRT is in manual state, both disks are present, but the recovery disk does not have a coherent copy of the data.  user should perform an update so the recovery disk will have a valid copy of the data";
            targetTable.Rows.Add(newRow);

            //Manual, recovery not present, no backup
            newRow = targetTable.NewRow();
            newRow["VolumeState"] = "ManualRecoveryNotPresentNoBackup";
            newRow["description"] = "IRRT in manual state, running off master disk, the recovery disk is not in the system, and recovery disk has an incoherent set of data";
            targetTable.Rows.Add(newRow);

            //Manual, recovery mounted
            newRow = targetTable.NewRow();
            newRow["VolumeState"] = "ManualRecoveryMounted";
            newRow["description"] = "IRRT in manual state, the recovery disk is present and currently mounted as read-only";
            targetTable.Rows.Add(newRow);

            //Manual, recovery in use
            newRow = targetTable.NewRow();
            newRow["VolumeState"] = "ManualRecoveryInUse";
            newRow["description"] = "IRRT is in manual state, running off the recovery disk.";
            targetTable.Rows.Add(newRow);

            //Manual, recovery in use, master not present
            newRow = targetTable.NewRow();
            newRow["VolumeState"] = "ManualRecoveryInUseMasterNotPresent";
            newRow["description"] = "IRRT in manual state, running off recovery disk, and the master disk is not present";
            targetTable.Rows.Add(newRow);

            //Manual, recovery in use, master failed
            newRow = targetTable.NewRow();
            newRow["VolumeState"] = "ManualRecoveryInUseMasterFailed";
            newRow["description"] = "IRRT in manual state, running off recovery disk, and the master disk is failed";
            targetTable.Rows.Add(newRow);

            //Manual, recovery in use, no backup on master
            newRow = targetTable.NewRow();
            newRow["VolumeState"] = "ManualRecoveryInUseNoBackup";
            newRow["description"] = "IRRT in manual state, running off recovery disk, the master is present, but does not have coherent data";
            targetTable.Rows.Add(newRow);

            //Manual, recovery in use, master not present, no backup on master
            newRow = targetTable.NewRow();
            newRow["VolumeState"] = "ManualRecoveryInUseMasterNotPresentNoBackup";
            newRow["description"] = "IRRT in manual state, running off recovery disk, the master disk is not in the system, and the master disk has an incoherent set of data";
            targetTable.Rows.Add(newRow);

            //Manual, recovery in use, master mounted
            newRow = targetTable.NewRow();
            newRow["VolumeState"] = "ManualRecoveryInUseMasterMounted";
            newRow["description"] = "IRRT in manual state, running off recovery disk, the master is present and currently mounted as read-only";
            targetTable.Rows.Add(newRow);

            //Manual, reverse sync
            newRow = targetTable.NewRow();
            newRow["VolumeState"] = "ManualReverseSyncing";
            newRow["description"] = "IRRT in manual state, in the process of a reverse synchronization from the recovery disk to the master disk.";
            targetTable.Rows.Add(newRow);

            //DC Power Save 
            newRow = targetTable.NewRow();
            // DCPowerSave opens the continuous-mode group. Its keys drop the Manual prefix but
            // follow the same naming, and the power-save keys describe a disk spun down, or a sync
            // paused, while the computer runs on battery power.
            newRow["VolumeState"] = "DCPowerSave";
            newRow["description"] = "IRRT is in continuous mode, laptop is on battery power. As a result, the recovery disk is spun down and not in sync";
            targetTable.Rows.Add(newRow);

            // Recovery not present IRRT
            newRow = targetTable.NewRow();
            newRow["VolumeState"] = "RecoveryNotPresent";
            newRow["description"] = "IRRT in continuous state, running off master disk, recovery disk is not present in the system";
            targetTable.Rows.Add(newRow);

            //Recovery failed
            newRow = targetTable.NewRow();
            newRow["VolumeState"] = "RecoveryFailed";
            newRow["description"] = "IRRT in continuous state, running off the master, recovery disk is attached to the system and failed";
            targetTable.Rows.Add(newRow);

            // Recovery in use
            newRow = targetTable.NewRow();
            newRow["VolumeState"] = "RecoveryInUse";
            newRow["description"] = "IRRT in continuous state, running off master, with recovery mounted as read-only";
            targetTable.Rows.Add(newRow);

            //Syncing IRRT
            newRow = targetTable.NewRow();
            newRow["VolumeState"] = "Syncing";
            newRow["description"] = "IRRT in continuous state,  A volume update is in progress - syncing from master to recovery";
            targetTable.Rows.Add(newRow);

            // DC Power Save Mode with sync pending
            newRow = targetTable.NewRow();
            newRow["VolumeState"] = "SyncPausedDCPowerSave";
            newRow["description"] = "IRRT in continuous state,  A sync was in progress but is currently paused because the computer is running off battery power.  The data on the recovery disk is not coherent";
            targetTable.Rows.Add(newRow);

            //Recovery not present, no backup
            newRow = targetTable.NewRow();
            newRow["VolumeState"] = "RecoveryNotPresentNoBackup";
            newRow["description"] = "IRRT in continuous state, running off master disk and the recovery disk is not present in the system. The recovery disk does not have coherent data";
            targetTable.Rows.Add(newRow);

            // Recovery in use, master not present
            newRow = targetTable.NewRow();
            newRow["VolumeState"] = "RecoveryInUseMasterNotPresent";
            newRow["description"] = "IRRT in continuous state, running off recovery disk, master disk is not connected to the system";
            targetTable.Rows.Add(newRow);

            //Recovery in use, master failed
            newRow = targetTable.NewRow();
            newRow["VolumeState"] = "RecoveryInUseMasterFailed";
            newRow["description"] = "IRRT in continuous state, running off recovery disk, master disk is connected and in a failed state";
            targetTable.Rows.Add(newRow);

            // reverse sync
            newRow = targetTable.NewRow();
            newRow["VolumeState"] = "ReverseSyncing";
            newRow["description"] = "IRRT in continuous state, and is in the middle of a reverse sync operation, copying the data from the recovery disk to the master disk";
            targetTable.Rows.Add(newRow);

            // In use due to DC Power Save Mode
            newRow = targetTable.NewRow();
            newRow["VolumeState"] = "RecoveryInUseDCPowerSave";
            newRow["description"] = "IRRT in continuous state, running off recovery disk, master has incoherent data, a reverse sync has been paused because the user is running on DC power";
            targetTable.Rows.Add(newRow);

            //Recovery in use, master not present, no backup
            newRow = targetTable.NewRow();
            newRow["VolumeState"] = "RecoveryInUseMasterNotPresentNoBackup";
            newRow["description"] = "IRRT in continuous state, running off recovery disk, master disk is not connected to the system. The master does not have coherent data";
            targetTable.Rows.Add(newRow);

            //do not allow client to make changes
            targetTable.DefaultView.AllowEdit = false;
            targetTable.DefaultView.AllowDelete = false;
            targetTable.DefaultView.AllowNew = false;

            //lock this for changes
            targetTable.Lock();

            //Create the volume cache policy domain table
            targetTable = PsiDomainTable.Create("VolumeCachePolicyDomain", "VolumeCacheState", typeof(String));
            // VolumeCachePolicyDomain is registered with a note that its values must match another
            // enumeration. Each row's description gives the required number, in the order the rows
            // are added: Unknown 0, Disabled 1, WriteThroughCache 2, WriteBackCache 3. The
            // VolumeCacheState column stores only the names, so nothing in this method enforces
            // those numbers.
            domainDomain.Rows.Add(new object[] { "VolumeCachePolicyDomain", "Cache policies NOTE: values must match SSI_VolumeCachePolicy" });
            dataset.Tables.Add(targetTable);

            //Unknown volume cache policy
            newRow = targetTable.NewRow();
            newRow["VolumeCacheState"] = "Unknown";
            newRow["description"] = "Invalid, unknown or unsupported state [must be 0 to match SSI_VolumeCachePolicy]";
            targetTable.Rows.Add(newRow);

            //Volume cache is disabled
            newRow = targetTable.NewRow();
            newRow["VolumeCacheState"] = "Disabled";
            newRow["description"] = "Volume cache is disabled (OFF) [must be 1 to match SSI_VolumeCachePolicy]";
            targetTable.Rows.Add(newRow);

            //Volume cache is in write-through mode (safe)
            newRow = targetTable.NewRow();
            newRow["VolumeCacheState"] = "WriteThroughCache";
            newRow["description"] = "Volume cache is in write-through mode (no risk) [must be 2 to match SSI_VolumeCachePolicy]";
            targetTable.Rows.Add(newRow);

            //Volume cache is in write-back mode (unsafe)
            newRow = targetTable.NewRow();
            newRow["VolumeCacheState"] = "WriteBackCache";
            newRow["description"] = "Volume cache is in write-back mode (risk) [must be 3 to match SSI_VolumeCachePolicy]";
            targetTable.Rows.Add(newRow);

            //do not allow client to make changes
            targetTable.DefaultView.AllowEdit = false;
            targetTable.DefaultView.AllowDelete = false;
            targetTable.DefaultView.AllowNew = false;

            //lock this for changes
            targetTable.Lock();

            // Create nvc health domain table
            targetTable = PsiDomainTable.Create("NvcHealthDomain", "NvcHealth", typeof(String));
            // NvcHealthDomain has four keys and no Unknown row: Healthy, Failing, Failed and
            // Removed. As with the cache policy table, its registration text ties the values to
            // another enumeration, but the table holds names only, so that match is kept by hand.
            domainDomain.Rows.Add(new object[] { "NvcHealthDomain", "Nvc Health states NOTE: Values must match ISI_NvcHealth" });
            dataset.Tables.Add(targetTable);

            //Nvc is healthy
            newRow = targetTable.NewRow();
            newRow["NvcHealth"] = "Healthy";
            newRow["description"] = "Non-volatile cache is healthy";
            targetTable.Rows.Add(newRow);

            //Nvc is failing
            newRow = targetTable.NewRow();
            newRow["NvcHealth"] = "Failing";
            newRow["description"] = "Non-volatile cache is failing";
            targetTable.Rows.Add(newRow);

            // Nvc is failed
            newRow = targetTable.NewRow();
            newRow["NvcHealth"] = "Failed";
            newRow["description"] = "Non-volatile cache has failed";
            targetTable.Rows.Add(newRow);

            // Nvc is missing
            newRow = targetTable.NewRow();
            newRow["NvcHealth"] = "Removed";
            newRow["description"] = "Non-volatile cache is missing";
            targetTable.Rows.Add(newRow);

            //do not allow client to make changes
            targetTable.DefaultView.AllowEdit = false;
            targetTable.DefaultView.AllowDelete = false;
            targetTable.DefaultView.AllowNew = false;

            //lock this for changes
            targetTable.Lock();

            // Create nvc mode domain table
            targetTable = PsiDomainTable.Create("NvcModeDomain", "NvcMode", typeof(String));
            // NvcModeDomain has nine keys. Off, Safe and Performance are the steady modes. Four
            // transition keys are named after their starting and ending modes, such as OffToSafe.
            // Inconsistent and Unknown are last.
            domainDomain.Rows.Add(new object[] { "NvcModeDomain", "Nvc Modes NOTE: Values must match ISI_NvcMode" });
            dataset.Tables.Add(targetTable);

            //Nvc is off
            newRow = targetTable.NewRow();
            newRow["NvcMode"] = "Off";
            newRow["description"] = "Non-volatile cache mode set to off";
            targetTable.Rows.Add(newRow);

            //Nvc transitioning off to safe
            newRow = targetTable.NewRow();
            newRow["NvcMode"] = "OffToSafe";
            newRow["description"] = "Non-volatile cache mode transitioning from off to safe mode";
            targetTable.Rows.Add(newRow);

            // Nvc transitioning off to performance
            newRow = targetTable.NewRow();
            newRow["NvcMode"] = "OffToPerformance";
            newRow["description"] = "Non-volatile cache mode transitioning from off to performance mode";
            targetTable.Rows.Add(newRow);

            //Nvc is in safe mode
            newRow = targetTable.NewRow();
            newRow["NvcMode"] = "Safe";
            newRow["description"] = "Non-volatile cache mode set to safe mode";
            targetTable.Rows.Add(newRow);

            //Nvc is in performance mode
            newRow = targetTable.NewRow();
            newRow["NvcMode"] = "Performance";
            newRow["description"] = "Non-volatile cache mode set to performance mode";
            targetTable.Rows.Add(newRow);

            //Nvc transitioning from performance to off
            newRow = targetTable.NewRow();
            newRow["NvcMode"] = "PerformanceToOff";
            newRow["description"] = "Non-volatile cache mode transitioning from performance to off";
            targetTable.Rows.Add(newRow);

            //Nvc transitioning from performance to safe
            newRow = targetTable.NewRow();
            newRow["NvcMode"] = "PerformanceToSafe";
            newRow["description"] = "Non-volatile cache mode transitioning from performance to safe mode";
            targetTable.Rows.Add(newRow);

            //Nvc mode is inconsistent
            newRow = targetTable.NewRow();
            newRow["NvcMode"] = "Inconsistent";
            newRow["description"] = "Non-volatile cache mode is inconsistent";
            targetTable.Rows.Add(newRow);

            //Nvc mode is unknown
            newRow = targetTable.NewRow();
            newRow["NvcMode"] = "Unknown";
            newRow["description"] = "Non-volatile cache mode is unknown";
            targetTable.Rows.Add(newRow);

            //do not allow client to make changes
            targetTable.DefaultView.AllowEdit = false;
            targetTable.DefaultView.AllowDelete = false;
            targetTable.DefaultView.AllowNew = false;

            //lock this for changes
            targetTable.Lock();

            //Create the filter type domain table
            targetTable = PsiDomainTable.Create("StorageFilterDomain", "FilterType", typeof(String));
            // StorageFilterDomain holds a single row under the key column FilterType and has no
            // Unknown fallback, so it can match only that one value.
            domainDomain.Rows.Add(new object[] { "StorageFilterDomain", "Known filter types" });
            dataset.Tables.Add(targetTable);

            //RSTe supporting filter
            newRow = targetTable.NewRow();
            newRow["FilterType"] = "RsteSpanningFilterSupport";
            newRow["description"] = "VROC spanning filter present";
            targetTable.Rows.Add(newRow);

            //do not allow client to make changes
            targetTable.DefaultView.AllowEdit = false;
            targetTable.DefaultView.AllowDelete = false;
            targetTable.DefaultView.AllowNew = false;

            //lock this for changes
            targetTable.Lock();

            //Create the raid write hole domain table
            targetTable = PsiDomainTable.Create("RaidWriteHoleDomain", "RaidWriteHoleDomain", typeof(String));
            // RaidWriteHoleDomain is created with its table name as the key column name, so its
            // rows set newRow["RaidWriteHoleDomain"]. HardwareSkuVrocModeDomain, PrebootTypeDomain
            // and TrialStateDomain below follow the same pattern. The four keys are Off,
            // Distributed, JournalingDrive and, last, Invalid.
            domainDomain.Rows.Add(new object[] { "RaidWriteHoleDomain", "Modes for RAID Write Hole" });
            dataset.Tables.Add(targetTable);

            //Off
            newRow = targetTable.NewRow();
            newRow["RaidWriteHoleDomain"] = "Off";
            // Each description in this table repeats its key, so these rows record no detail
            // beyond the name.
            newRow["description"] = "Off";
            targetTable.Rows.Add(newRow);

            //Distributed
            newRow = targetTable.NewRow();
            newRow["RaidWriteHoleDomain"] = "Distributed";
            newRow["description"] = "Distributed";
            targetTable.Rows.Add(newRow);

            //journaling drive
            newRow = targetTable.NewRow();
            newRow["RaidWriteHoleDomain"] = "JournalingDrive";
            newRow["description"] = "JournalingDrive";
            targetTable.Rows.Add(newRow);

            //Invalid write-hole policy
            newRow = targetTable.NewRow();
            newRow["RaidWriteHoleDomain"] = "Invalid";
            // Invalid is added last here, whereas most tables open with their fallback key. Row
            // position is insertion order only.
            newRow["description"] = "Invalid";
            targetTable.Rows.Add(newRow);

            //do not allow client to make changes
            targetTable.DefaultView.AllowEdit = false;
            targetTable.DefaultView.AllowDelete = false;
            targetTable.DefaultView.AllowNew = false;

            //lock this for changes
            targetTable.Lock();

            //Create the hardware sku vroc modes 
            targetTable = PsiDomainTable.Create("HardwareSkuVrocModeDomain", "HardwareSkuVrocModeDomain", typeof(String));
            // HardwareSkuVrocModeDomain has five keys with Unknown first. The four other
            // descriptions repeat their keys word for word.
            domainDomain.Rows.Add(new object[] { "HardwareSkuVrocModeDomain", "Modes for hardware SKU mode" });
            dataset.Tables.Add(targetTable);

            //Unknown
            newRow = targetTable.NewRow();
            newRow["HardwareSkuVrocModeDomain"] = "Unknown";
            newRow["description"] = "Unknown.";
            targetTable.Rows.Add(newRow);

            //HardwareKey3story 
            newRow = targetTable.NewRow();
            newRow["HardwareSkuVrocModeDomain"] = "HardwareKey3story";
            newRow["description"] = "HardwareKey3story";
            targetTable.Rows.Add(newRow);

            // Standard mode
            newRow = targetTable.NewRow();
            newRow["HardwareSkuVrocModeDomain"] = "HardwareKeyVROCStandard";
            newRow["description"] = "HardwareKeyVROCStandard";
            targetTable.Rows.Add(newRow);

            // Premium mode
            newRow = targetTable.NewRow();
            newRow["HardwareSkuVrocModeDomain"] = "HardwareKeyVROCPremium";
            newRow["description"] = "HardwareKeyVROCPremium";
            targetTable.Rows.Add(newRow);

            // Intel SSD mode
            newRow = targetTable.NewRow();
            newRow["HardwareSkuVrocModeDomain"] = "HardwareKeyVROCIntelSSDonly";
            newRow["description"] = "HardwareKeyVROCIntelSSDonly";
            targetTable.Rows.Add(newRow);

            // Do not allow client to make changes
            targetTable.DefaultView.AllowEdit = false;
            targetTable.DefaultView.AllowDelete = false;
            targetTable.DefaultView.AllowNew = false;

            // Lock this for changes
            targetTable.Lock();

            //Create the preboot modes 
            targetTable = PsiDomainTable.Create("PrebootTypeDomain", "PrebootTypeDomain", typeof(String));
            // PrebootTypeDomain has three keys: Unknown, Legacy and EFI.
            domainDomain.Rows.Add(new object[] { "PrebootTypeDomain", "Modes for controller mode" });
            dataset.Tables.Add(targetTable);

            //Unknown
            newRow = targetTable.NewRow();
            newRow["PrebootTypeDomain"] = "Unknown";
            newRow["description"] = "Unknown";
            targetTable.Rows.Add(newRow);

            //Legacy
            newRow = targetTable.NewRow();
            newRow["PrebootTypeDomain"] = "Legacy";
            newRow["description"] = "Legacy";
            targetTable.Rows.Add(newRow);

            //EFI
            newRow = targetTable.NewRow();
            newRow["PrebootTypeDomain"] = "EFI";
            newRow["description"] = "EFI";
            targetTable.Rows.Add(newRow);

            //do not allow client to make changes
            targetTable.DefaultView.AllowEdit = false;
            targetTable.DefaultView.AllowDelete = false;
            targetTable.DefaultView.AllowNew = false;

            //lock this for changes
            targetTable.Lock();

            //Create the Trial State domain table
            targetTable = PsiDomainTable.Create("TrialStateDomain", "TrialStateDomain", typeof(String));
            // TrialStateDomain keeps the trial lifecycle as Unknown, NotStarted, Started and
            // Expired. It is separate from the ActiveTrial and ExpiredTrial keys of
            // StorageStatusDomain, and the two tables share no rows.
            domainDomain.Rows.Add(new object[] { "TrialStateDomain", "Trail state information" });
            dataset.Tables.Add(targetTable);

            // Unknown trial state
            newRow = targetTable.NewRow();
            newRow["TrialStateDomain"] = "Unknown";
            newRow["description"] = "Unknown.";
            targetTable.Rows.Add(newRow);

            //Trail not started
            newRow = targetTable.NewRow();
            newRow["TrialStateDomain"] = "NotStarted";
            newRow["description"] = "NotStarted";
            targetTable.Rows.Add(newRow);

            //Trial started
            newRow = targetTable.NewRow();
            newRow["TrialStateDomain"] = "Started";
            newRow["description"] = "Started";
            targetTable.Rows.Add(newRow);

            //Trial expired
            newRow = targetTable.NewRow();
            newRow["TrialStateDomain"] = "Expired";
            newRow["description"] = "Expired";
            targetTable.Rows.Add(newRow);

            //do not allow client to make changes
            targetTable.DefaultView.AllowEdit = false;
            targetTable.DefaultView.AllowDelete = false;
            targetTable.DefaultView.AllowNew = false;

            //lock this for changes
            targetTable.Lock();

            //Do not allow clients to add records to this table
            domainDomain.DefaultView.AllowEdit = false;
            // DomainDomain is closed only now, because every block above adds a row to it. It gets
            // the same view flags and Lock as each other table, applied once all 34 of its rows
            // are present.
            domainDomain.DefaultView.AllowDelete = false;
            domainDomain.DefaultView.AllowNew = false;

            //lock this for changes
            domainDomain.Lock();

            // Check that each individual controller feature is in the system features domain
            foreach (String s in Enum.GetNames(typeof(ControllerFeaturesDomain)))
            {
                // Enum.GetNames returns every name of the ControllerFeaturesDomain enum, and
                // Enum.IsDefined with a string argument matches names exactly. For example, a name
                // XorSupport in the controller enum passes only if SystemFeaturesDomain has a name
                // spelled exactly XorSupport. The tables filled above are not inspected here.
                if (!Enum.IsDefined(typeof(SystemFeaturesDomain), s))
                {
                    // The loop stops at the first missing name and throws a plain System.Exception
                    // naming it; for a name X the message reads "X" is missing from
                    // SystemFeaturesDomain. By then every table has been added to the dataset and
                    // locked, and they stay there.
                    throw new Exception(String.Format("\"{0}\" is missing from SystemFeaturesDomain", s));
                }
            }
        }
        #endregion
    }
}
