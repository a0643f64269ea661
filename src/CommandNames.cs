/*
 * Holds the display strings for each step of a reader session: identification, battery and mode
 * queries, header and log reads, and memory deletion. Both header classes label every memory-read
 * command with READ_LOG and close each command list with READ_LOG_COMPLETED, so these names also
 * serve as step labels.
 */
using System;

namespace caltatra.MPC
{
    internal struct CommandNames
    {
        // Names of the commands that are given to the user

        public const string READ_READER_ID_DETECT = "READ_READER_ID_DETECT";
        public const string UPDATE_DATETIME = "UPDATE DATE-TIME";
        public const string READ_READER_ID = "READ READER ID";
        public const string READ_BATTERY = "READ READER BATTERY";
        public const string READ_MODE = "READ READER MODE";
        public const string READER_STATUS_COMPLETE = "STATUS COMPLETE";

        public const string READ_SCRIPTNAME = "READ POCKETwork SCRIPT NAME";

        public const string READ_Pm_OPERATION = "READ POCKETmini Op Byte";
        public const string READ_Pm_ROVER_FLAG = "READ POCKETmini RollOver Flag";
        public const string READ_HEADER = "READ HEADER";
        public const string CHECK_STATUS = "CHECK Reader Status";
        public const string START_READ_CONTENTS = "Clear buffers and read Header";
        public const string PREPARE_READ_LOG = "HEADER Read -> Prepare to read";
        /// <summary>
        /// Changing READ_LOG or READ_LOG_COMPLETED changes the label on every generated read
        /// command and on the closing entry that marks the end of a read.
        /// </summary>
        public const string READ_LOG = "READ LOG";
        public const string READ_LOG_COMPLETED = "READ LOG COMPLETED";
        public const string NO_DATA = "NO DATASETS FOUND";

        public const string DELETE_FLASH_SECTOR_AFTER_READ = "DELETE FLASH SECTOR After read";
        public const string UPDATE_TIME_POINTERS = "UPDATE VALUES";
        public const string RESET_Pm_ROVER_FLAG = "RESET POCKETmini RollOver Flag";
        public const string PREPARE_DELETE_MEMORY = "HEADER Read -> Prepare to delete";
        public const string DELETE_FLASH_SECTOR = "DELETE FLASH SECTOR";
    }
}
