/*
 * Describes a request to shrink the final partition of one disk by a byte count, built with
 * Create, checked by Validate and turned into a name/disk/bytesToShrink map by ToDictionary.
 * ToDictionary runs Validate first and throws the returned error, so an action without a disk or
 * byte count never serializes.
 */
using System;
using System.Collections.Generic;
using StorageCommon;

namespace PSI
{
    [Obsolete]
    public class ShrinkLastPartitionOnDiskAction : PsiAction
    {
        /// <summary>
        /// Private, so instances come only from Create.
        /// </summary>
        private ShrinkLastPartitionOnDiskAction() : base(UpdateReasonDomain.ShrinkLastPartitionOnDisk)
        {
        }

        public static ShrinkLastPartitionOnDiskAction Create()
        {
            var action = new ShrinkLastPartitionOnDiskAction();

            action.Disk = null;
            action.BytesToShrink = 0;

            return action;
        }

        public DiskData Disk
        {
            get;
            set;
        }

        public UInt64 BytesToShrink
        {
            get;
            set;
        }

        public override bool Validate(out PsiActionValidationException validationError)
        {
            if(Disk == null)
            {
                validationError = new PsiActionValidationException(Action, "Disk", "Shrink last partition on disk action requires disk");
                return false;
            }

            // BytesToShrink is unsigned, so this only rejects exactly zero.
            if(BytesToShrink <= 0)
            {
                validationError = new PsiActionValidationException(Action, "BytesToShrink", string.Format("Bytes to shrink must be grather than zero"));
                return false;
            }

            // Success still yields an exception object carrying just Action rather than null.
            validationError = new PsiActionValidationException(Action);
            return true;
        }

        public override Dictionary<string, object> ToDictionary()
        {
            PsiActionValidationException validationError;
            if (!Validate(out validationError))
            {
                throw validationError;
            }

            var dictionary = new Dictionary<string, object>();
            // Stores the enum member's name as a string, not its numeric value.
            dictionary.Add("name", Enum.GetName(Action.GetType(), Action));
            // Validate has already rejected a null Disk, so this always holds here.
            if(Disk != null)
            {
                var diskID = Disk.DeviceID;
                dictionary.Add("disk", diskID);
            }
            dictionary.Add("bytesToShrink", BytesToShrink);

            return dictionary;
        }
    }
}
