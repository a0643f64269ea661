/*
 * Decodes one entry slice into counter, format, status, an optional ASCII info string and the
 * trailing data bytes, and prints the result as tab-indented lines. Dataset supplies the slices,
 * while the UID path fills the fields directly through the default constructor.
 */
using System;
using System.Collections.Generic;

using caltatra.DevTools.Converter;

namespace caltatra.MPC.Contents
{
    /// <summary>
    /// Dataset part
    /// </summary>
    public class Entry
    {
        /// <summary>
        /// Counter
        /// </summary>
        public byte Counter;

        /// <summary>
        /// Format byte
        /// </summary>
        public byte Format;

        /// <summary>
        /// Status byte
        /// </summary>
        public byte Status;

        /// <summary>
        /// Holds the e.g. announcement function name
        /// </summary>
        public string CMDInfo;

        /// <summary>
        /// Holds the result data from e.g. announcement function
        /// </summary>
        public List<byte> Data;

        /// <summary>
        /// Constructor
        /// </summary>
        public Entry()
        {
            Counter = 0;
            Format = 0;
            Status = 0;
            CMDInfo = "";
            Data = new List<byte>();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="_inData">Raw Entry</param>
        public Entry(byte[] _inData)
            : this()
        {
            // not enough bytes
            if (_inData.Length < 6)
                throw new Exception("Not enough bytes");

            // copy received data into working list
            List<byte> buffer = new List<byte>();
            // Layout: byte 0 is the counter, byte 1 the length (read by Dataset and skipped here),
            // 2 the format, 3 the status, 4 the info length n, then n info bytes, one more length
            // byte, and the data. For 02 09 01 00 03 41 42 43 02 AA BB, the counter is 2, CMDInfo
            // is ABC and Data is AA BB. The second length byte is dropped and is not used to bound
            // Data.
            buffer.AddRange(_inData);

            // Entry Info (0-3) -------------------------------------------------
            // Get counter
            Counter = buffer[0];
            // Get Format
            Format = buffer[2];
            // Get Status
            Status = buffer[3];
            // Delete first 4 bytes
            buffer.RemoveRange(0, 4);
            // ------------------------------------------------------------------
            // Get Entry information if exists
            if (buffer[0] > 0)
            {
                // If the ASCII conversion fails, CMDInfo stays empty, but the info bytes are still
                // removed below, so the data starts at the right offset.
                try
                {
                    CMDInfo = ASCII.FromByteArray(buffer.GetRange(1, buffer[0]).ToArray());
                }
                catch { }

                // Delete info length byte and info
                buffer.RemoveRange(0, buffer[0] + 1);
            }
            else
                // Delete first byte
                buffer.RemoveAt(0);

            // Delete length byte
            buffer.RemoveAt(0);
            // ------------------------------------------------------------------

            // EntryData (4-n) --------------------------------------------------
            Data.AddRange(buffer);
            // ------------------------------------------------------------------
        }

        /// <summary>
        /// Gets all data from entry in on string to print
        /// </summary>
        /// <returns>One string containing the entry</returns>
        public override string ToString()
        {
            string answer = "";

            answer += string.Format("\tCounter: {0}\n", Counter);
            answer += string.Format("\tFormat: {0:X}\n", Format);
            answer += string.Format("\tStatus: {0:X}\n", Status);
            answer += string.Format("\tCMD Info: {0}\n", CMDInfo);
            try
            {
                // Only the data line is guarded; a null Data or a failing hex conversion simply
                // leaves that line out.
                if (Data != null)
                    answer += string.Format("\tData: {0}\n", HEXString.FromByteArray(Data.ToArray(), " "));
            }
            catch { }

            return answer;
        }
    }
}
