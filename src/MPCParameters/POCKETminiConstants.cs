namespace caltatra.MPC.MPCParameters
{
    /// <summary>
    /// POCKETmini Constants
    /// </summary>
    internal struct POCKETminiConstants
    {
        /// <summary>
        /// Address of dataset in memory
        /// </summary>
        public const int DatasetAddress = 0x40;
        
        /// <summary>
        /// POCKETmini dataset lenght with UID only
        /// </summary>
        public const int DatasetLength_UID = 0x10;

        /// <summary>
        /// POCKETmini dataset lenght with UID + Temp
        /// </summary>
        public const int DatasetLength_UID_Temp = 0x20;
    }

    /// <summary>
    /// POCKETmini types
    /// </summary>
    internal enum POCKETminiTypes : int
    {
        /// <summary>
        /// UID Types 0x01
        /// </summary>
        UID = 0x21,
        /// <summary>
        /// UID Types 0x02
        /// </summary>
        UID_Temp = 0x41,
        /// <summary>
        /// Unknown
        /// </summary>
        Unknown = 0xFF,
    }
}
