namespace PSI
{
    using System;

    /// <summary>
    /// PSI specific constants.
    /// </summary>
    public static class PsiConstants
    {
        /// <summary>
        /// A single kilobyte.  1000 bytes.
        ///  
        /// NOTE: This is a decimal constant.
        /// </summary>
        public const UInt32 KILOBYTE = 1000;

        /// <summary>
        /// A single Megabyte.  1,000 KBytes
        /// 
        /// NOTE: This is a decimal constant.
        /// </summary>
        public const UInt32 MEGABYTE = 1000000;

        /// <summary>
        /// A Gigabyte of storage in bytes.  1,000 Megabytes.
        /// 
        /// NOTE: This is a decimal constant.
        /// </summary>
        public const UInt32 GIGABYTE = 1000000000;

        /// <summary>
        /// A single Terabyte of storage in bytes.  1,000 Gigabytes.
        ///  
        /// NOTE: This is a decimal constant.
        /// </summary>
        public const UInt64 TERABYTE = 1000000000000;

        /// <summary>
        /// A single Petabyte of storage in bytes.  1000 Terabytes.
        /// 
        /// NOTE: This is a decimal constant.
        /// </summary>
        public const UInt64 PETABYTE = 1000000000000000;

        /// <summary>
        /// A single Exabyte of storage in bytes.  1000 Petabytes.
        /// 
        /// NOTE: This is a decimal constant.
        /// </summary>
        public const UInt64 EXABYTE = 1000000000000000000;

        /// <summary>
        /// A value for 2 terabytes.
        /// </summary>
        public const UInt64 TWO_TERABYTES = 2000000000000;

        /// <summary>
        /// A value for 4 terabytes.
        /// </summary>
        public const UInt64 FOUR_TERABYTES = 4000000000000;

        /// <summary>
        /// A value for 10 terabytes.
        /// </summary>
        public const UInt64 TEN_TERABYTES = 10000000000000;

        /// <summary>
        /// A value for the largest valid storage volume/disk. 10 terabytes.
        /// </summary>
        public const UInt64 LARGEST_VALID_STORAGE = 10000000000000;

        /// <summary>
        /// A value for the largest valid storage volume/disk expressed in Megabytes.  10,000,000 MB
        /// 
        /// NOTE: This is a decimal constant.
        /// </summary>
        public const UInt32 LARGEST_VALID_STORAGE_MEGABYTES = 10000000;

        /// <summary>
        /// the amount of megabytes in a single terabyte.  1 million.
        /// 
        /// NOTE: This is a decimal constant.
        /// </summary>
        public const UInt32 MEGABYTES_IN_A_TERABYTE = 1000000;

        /// <summary>
        /// A value for the number of megabytes in 2 terabytes.  2 million.
        /// 
        /// NOTE: This is a decimal constant.
        /// </summary>
        public const UInt32 MEGABYTES_IN_TWO_TERABYTES = 2000000;

        /// <summary>
        /// The amount of Gigabytes in a single Terabyte.  1000
        /// 
        /// NOTE: This is a decimal constant.
        /// </summary>
        public const UInt32 GIGIBYTES_IN_A_TERABYTE = 1000;

        /// <summary>
        /// The upper limit on the size of the partition that's being used as the Irrt MasterDisk.
        /// </summary>
        public const UInt32 IRRT_MASTER_DISK_LIMIT_MB = 1312500;
    }
}
