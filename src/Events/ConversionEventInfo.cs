namespace caltatra.MPC.Events
{
    /// <summary>
    /// Holds conversion events.
    /// </summary>
    public enum ConversionEventInfo
    {
        /// <summary>
        /// Conversion Started.
        /// </summary>
        START,
        /// <summary>
        /// Caught new dataset.
        /// </summary>
        NewDataset,
        /// <summary>
        /// Conversion finished.
        /// </summary>
        COMPLETED,
        /// <summary>
        /// Conversion failed.
        /// </summary>
        FAILED,
        /// <summary>
        /// Error occurred.
        /// </summary>
        ERROR,
        /// <summary>
        /// No Datasets were found.
        /// </summary>
        NO_DATA
    }

}
