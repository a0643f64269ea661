/*
 * Exception for a failed conversion that also reports how far it got: the number of bytes to
 * process, the number already processed, and the number of datasets finished before the failure.
 */
using System;

namespace caltatra.MPC.Exceptions
{
    /// <summary>
    /// Is Thrown if there was a convert error
    /// </summary>
    public class ConvertException : Exception
    {
        #region Properties

        /// <summary>
        /// Needed bytes
        /// </summary>
        public int StartBytes;

        /// <summary>
        /// Converted bytes
        /// </summary>
        public int ProcessedBytes;

        /// <summary>
        /// Converted datasets
        /// </summary>
        public int ProcessedDatasets;

        #endregion Properties

        #region Methodes

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="_message">Error message</param>
        /// <param name="_startTotalBytes">holds the needed bytes</param>
        /// <param name="_processedBytes">holds the bytes that are processed</param>
        /// <param name="_processedDatasets">holds the converted datasets</param>
        public ConvertException(string _message, int _startTotalBytes, int _processedBytes, int _processedDatasets)
            : base(_message)
        {
            // The three counts are stored as given; nothing checks that the processed values stay
            // within StartBytes.
            StartBytes = _startTotalBytes;
            ProcessedBytes = _processedBytes;
            ProcessedDatasets = _processedDatasets;
        }

        #endregion Methodes
    }
}
