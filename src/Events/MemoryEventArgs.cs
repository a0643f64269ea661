/*
 * Summarizes a reader's memory header for event consumers: status, bytes used and in total,
 * percentage used, dataset count and last read time. The constructor picks a parser by reader
 * type, lets POCKETminiHeader or POCKETworkHeader decode the raw bytes, and copies their computed
 * properties across. ToString formats the result.
 */
using System;
using System.Collections.Generic;

using caltatra.MPC;
using caltatra.MPC.MPCParameters;


namespace caltatra.MPC.Events
{
    /// <summary>
    /// Holds memory information
    /// </summary>
    public class MemoryEventArgs : EventArgs
    {
        /// <summary>
        /// Status of the device (Errors)
        /// </summary>
        public int Status;

		/// <summary>
		/// Percentage of the memory used
		/// </summary>
		public int PercentageUsed;

		/// <summary>
		/// Dataset memory size
		/// </summary>
		public int DatasetMemSize;

        /// <summary>
        /// Dataset memory used in byte
        /// </summary>
        public int DatasetMemUsed;

		/// <summary>
		/// number of datasets
		/// </summary>
		public int DatasetsTotal;

        /// <summary>
        /// holds the last read time
        /// </summary>
        public DateTime LastRead;

        /// <summary>
        /// constructor
        /// </summary>
        public MemoryEventArgs()
        {
            Status = 0;
            PercentageUsed = 0;
            DatasetMemSize = 0;
            DatasetMemUsed = 0;
            DatasetsTotal = 0;
            LastRead = new DateTime();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="_type">device type</param>
        /// <param name="_readHeader">raw header bytes</param>
        public MemoryEventArgs(ReaderTypes _type, byte[] _readHeader)
            : this()
        {
            // Any type other than the three known models, including NOT_SUPPORTED, UNKNOWN and
            // NO_READER, throws instead of returning an empty summary.
            switch (_type)
            {
                case ReaderTypes.POCKETmini:
                    // POCKETmini header layout: byte 0 is the rollover flag, bytes 1–6 the write
                    // and read pointers, then 19 or 32 parameter bytes, so the whole header is 26
                    // or 39 bytes. Other lengths throw from SetParameterBytes or GetRange. The
                    // flag must be set before the values are copied below, because BytesUsed
                    // depends on it.
                    POCKETminiHeader _head = new POCKETminiHeader();
                    List<byte> workHeader = new List<byte>();
                    workHeader.AddRange(_readHeader);

                    // set rollover flag
                    _head.SetRollOverFlagByte(workHeader[0]);
                    workHeader.RemoveAt(0);

                    // set pointers
                    _head.SetPointersBytes(workHeader.GetRange(0, 6).ToArray());
                    workHeader.RemoveRange(0, 6);

                    // set parameters
                    _head.SetParameterBytes(workHeader.ToArray());

                    // Copy all needed to this class
                    this.Status = _head.ErrorDetected;
                    this.PercentageUsed = _head.PercentageUsed;
                    this.DatasetMemSize = _head.DatasetMemSize;
                    this.DatasetMemUsed = _head.BytesUsed;
                    this.DatasetsTotal = _head.DatasetCounter;
                    break;
                case ReaderTypes.POCKETwork:
                case ReaderTypes.POCKETwork_2017:
                    // The fields are zeroed and the exception is rethrown with its original stack,
                    // so an invalid flag byte or a short header reaches the caller unchanged.
                    try
                    {
                        POCKETworkHeader _pwrk = new POCKETworkHeader(_readHeader);
                        this.Status = _pwrk.Status;
                        this.PercentageUsed = _pwrk.PercentageUsed;
                        this.DatasetMemSize = _pwrk.DatasetMemSize;
                        this.DatasetMemUsed = _pwrk.BytesUsed;
                        this.DatasetsTotal = _pwrk.DatasetCounter;
                        this.LastRead = _pwrk.LastRead;
                    }
                    catch
                    {
                        this.Status = 0;
                        this.PercentageUsed = 0;
                        this.DatasetMemSize = 0;
                        this.DatasetMemUsed = 0;
                        this.DatasetsTotal = 0;
                        this.LastRead = new DateTime();
                        throw;
                    }
                    break;
                default:
                    throw new Exception("Reader not supported");
            }
        }

        #region to String

        /// <summary>
        /// Converts instance into string
        /// </summary>
        /// <returns>String containing information</returns>
        public override string ToString()
        {
            string answer = "";


            // A year of 2000 or earlier counts as no timestamp, which covers the default DateTime
            // left when no header set LastRead.
            if (LastRead.Year > 2000)
                answer += string.Format("Last Read: {0}\n", LastRead.ToString("yyyy-MM-dd HH:mm:ss"));
            else
                answer += "Last Read: No-Info\n";
            // A nonzero status prints as four hex digits; for example, 18 becomes 0x0012.
            if (Status == 0)
                answer += "Status: OK\n";
            else
                answer += string.Format("Status: Error 0x{0:X4}\n", Status);
            answer += string.Format("Datasets: {0}\n", DatasetsTotal);
            answer += string.Format("Percentage used: {0}\n", PercentageUsed);
            answer += string.Format("Total Memory: {0}", DatasetMemSize);

            return answer;
        }
        #endregion to String
    }
}
