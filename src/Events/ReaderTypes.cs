namespace caltatra.MPC.Events
{
    /// <summary>
    /// Holds reader types.
    /// </summary>
    public enum ReaderTypes
    {
        /// <summary>
        /// POCKETwork Datalogger.
        /// </summary>
        POCKETwork = 0,
        /// <summary>
        /// POCKETwork Datalogger.
        /// </summary>
        POCKETwork_2017 = 1,
        /// <summary>
        /// POCKETmini Datalogger.
        /// </summary>
        POCKETmini = 2,
        /// <summary>
        /// Not supported Reader.
        /// </summary>
        NOT_SUPPORTED = 3,
        /// <summary>
        /// Unknown Reader error - maybe not enough bytes.
        /// </summary>
        UNKNOWN = 4,
        /// <summary>
        /// No Reader found.
        /// </summary>
        NO_READER = 5,
    }
}
