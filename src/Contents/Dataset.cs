/*
 * Turns raw reader memory into a Dataset made of a type byte, a local timestamp, a reader ID and a
 * list of Entry objects. One constructor parses a record whose entries carry their own lengths and
 * passes each entry slice to Entry for decoding. The other builds a fixed-layout UID record into a
 * UID entry and an optional temperature entry. Both chain to the default constructor first, so
 * EntryList is never null and unset fields stay zero.
 */
using System;
using System.Collections.Generic;

using caltatra.DevTools.Converter;
using caltatra.MPC.MPCParameters;

namespace caltatra.MPC.Contents
{
    /// <summary>
    /// An information set containing entries
    /// </summary>
    public class Dataset
    {
        /// <summary>
        /// Dataset Type
        /// 
        /// 0 = POCKETwork, POCKETmini UID
        /// 1 = POCKETmini UID + Temp
        /// </summary>
        public byte Type;

        /// <summary>
        /// Timestamp
        /// </summary>
        public DateTime Timestamp;

        /// <summary>
        /// Reader ID
        /// </summary>
        public int ReaderID;

        /// <summary>
        /// Dataset status
        /// </summary>
        private byte Status;

        /// <summary>
        /// List of all entries
        /// </summary>
        public List<Entry> EntryList;

        /// <summary>
        /// constructor
        /// </summary>
        public Dataset()
        {
            Type = 0;
            Timestamp = new DateTime();
            ReaderID = 0;
            Status = 0;
            EntryList = new List<Entry>();
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="_inData">Raw received poll data</param>
        public Dataset(byte[] _inData)
            : this()
        {
            // DatasetHeader always 0
            if (_inData[0] != 0)
                throw new Exception("DatasetHeader != 0 -> Not Implemented");
            // Not enough bytes
            if (_inData.Length < 16)
                throw new Exception("Not enough bytes");

            // get bytes to work with
            List<byte> recData = new List<byte>();
            // The copy lets the parser strip consumed bytes from the front without changing the
            // caller's array; the checks above guarantee at least 16 header bytes.
            recData.AddRange(_inData);

            // get type
            Type = recData[1];
            // get timestamp
            Timestamp = BCD.ArrayToDateTime(recData.GetRange(4, 7).ToArray()).ToLocalTime();
            // get reader id
            ReaderID = recData[11] + recData[12] * 256 + recData[13] * 65536;
            // get status
            Status = recData[14];
            // get entries
            byte _noOfEntries = recData[15];
            // With a zero entry count the header is the whole result. Header layout used above:
            // byte 1 is the type, bytes 4–10 a BCD timestamp, bytes 11–13 a little-endian reader
            // ID (0x10, 0x27, 0x00 gives 16 + 39 × 256 = 10000), byte 14 the status and byte 15
            // the entry count.
            if (_noOfEntries > 0)
            {
                // From here, recData[0] of each remaining entry is its counter and recData[1] is
                // its length without those two bytes, so an entry spans recData[1] + 2 bytes.
                recData.RemoveRange(0, 16);
                List<byte> _entry = new List<byte>();
                // The loop stops when the bytes run out, when a counter is not below the announced
                // count, or when fewer than six bytes remain, which is the minimum Entry accepts;
                // a length byte that reaches past the data makes GetRange throw.
                while (recData.Count > 0)
                {
                    // break while if number of entry is reached
                    if (recData[0] >= _noOfEntries)
                        break;
                    // if not enough bytes for even one entry
                    if (recData.Count < 6)
                        break;

                    # region Parse entry

                    // clear old data
                    _entry.Clear();
                    // add entry bytes
                    _entry.AddRange(recData.GetRange(0, (recData[1] + 2)));
                    // add new entry
                    EntryList.Add(new Entry(_entry.ToArray()));
                    // remove old entry
                    recData.RemoveRange(0, (recData[1] + 2));

                    # endregion Parse entry
                }
            }
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="_inData">Raw received UID data</param>
        /// <param name="_readerID">holds the reader id</param>
        public Dataset(int _readerID, byte[] _inData)
            : this()
        {
            // Accepts only the two fixed sizes, 16 or 32 bytes; these bytes carry no reader ID, so
            // the caller supplies it.
            if (_inData.Length != POCKETminiConstants.DatasetLength_UID && _inData.Length != POCKETminiConstants.DatasetLength_UID_Temp)
                throw new Exception("Not enough bytes");

            List<byte> inData = new List<byte>();
            inData.AddRange(_inData);

            // get type
            this.Type = inData[15];
            // Get Timestamp
            this.Timestamp = BCD.ArrayToDateTime(inData.GetRange(8, 6).ToArray(), false).ToLocalTime();
            // get reader id
            this.ReaderID = _readerID;
            // get status
            this.Status = 0;

            // Create new UID Entry
            Entry _e_Uid = new Entry();
            // Bytes 0–7 become the UID entry with counter 0 and format 0x10; bytes 8–13 supply the
            // timestamp and byte 15 the type.
            _e_Uid.CMDInfo = "UID";
            _e_Uid.Counter = 0;
            _e_Uid.Data.AddRange(inData.GetRange(0, 8));
            _e_Uid.Format = 0x10;
            this.EntryList.Add(_e_Uid);

            // Create Temperature Entry if needed
            if (inData[15] != 0)
            {
                // A nonzero type byte adds a second entry with counter 1 and format 0x1, taken
                // from bytes 16–17, which exist only in the 32-byte form.
                Entry _e_Temp = new Entry();
                _e_Temp.CMDInfo = "Temperature";
                _e_Temp.Counter = 1;
                _e_Temp.Data.AddRange(inData.GetRange(16, 2));
                _e_Temp.Format = 0x1;
                this.EntryList.Add(_e_Temp);
            }
        }

        /// <summary>
        /// Formats the class in one string
        /// </summary>
        /// <returns>one string containing the dataset</returns>
        public override string ToString()
        {
            // Builds newline-separated lines for type, timestamp and reader ID, followed by each
            // entry's own multi-line text; the Status field is not printed.
            string answer = "";

            answer += string.Format("Type: {0}\n", Type);
            answer += string.Format("Timestamp: {0}\n", Timestamp.ToString("yyyy-MM-dd HH:mm:ss"));
            answer += string.Format("Reader ID: {0}\n", ReaderID);
            answer += "Entries:";
            foreach (var item in EntryList)
            {
                answer += "\n";
                answer += item.ToString();
            }

            return answer;
        }
    }
}
