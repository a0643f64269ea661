/*
 * Parses a POCKETwork memory header of at least 32 bytes into big-endian fields and derives from
 * them the dataset area size, the bytes used and a list of read commands. The pointers are offsets
 * relative to DatasetAddress, so the commands add DatasetAddress to get absolute addresses. Reads
 * go in blocks of up to 128 bytes, and the list always ends with a completion entry.
 */
using System;
using System.Collections.Generic;

using caltatra.DevTools.Communication.InterfaceControl;
using caltatra.DevTools.Communication.Protocols.iIDv4;
using caltatra.DevTools.Converter;

namespace caltatra.MPC.MPCParameters
{
    class POCKETworkHeader
    {
        /// <summary>
        /// Version number
        /// </summary>
        public byte Version;

        /// <summary>
        /// Valid flag
        /// </summary>
        public bool Valid;

        /// <summary>
        /// Header value: Size of Flash memory
        /// </summary>
        public int MemSize;

        /// <summary>
        /// Header value: Dataset start address
        /// </summary>
        public int DatasetAddress;

        /// <summary>
        /// Header value: MaxDatasetMemory
        /// </summary>
        public int MaxDatasetMemory;

        /// <summary>
        /// Header value: Status
        /// </summary>
        public int Status;

        /// <summary>
        /// Header value: ReadyForStart
        /// </summary>
        public byte ReadyForStart;

        /// <summary>
        /// Header value: CRCHeader
        /// </summary>
        public int CRCHeader;

        /// <summary>
        /// Header value: CRCData
        /// </summary>
        public int CRCData;

        /// <summary>
        /// Header value: Last read - Timestamp
        /// </summary>
        public DateTime LastRead;

        /// <summary>
        /// Header value: Number of datasets
        /// </summary>
        public int DatasetCounter;

        /// <summary>
        /// Header value: Write Pointer
        /// </summary>
        public int WritePointer;

        /// <summary>
        /// Header value: Read Pointer
        /// </summary>
        public int ReadPointer;

        /// <summary>
        /// constructor
        /// </summary>
        public POCKETworkHeader()
        {
            // The defaults stand for an empty header: Valid is false and both pointers are 0, so a
            // default instance asks for no bytes.
            this.Version = 0;
            Valid = false;
            MemSize = 0x2000;
            DatasetAddress = 0x1000;
            MaxDatasetMemory = 0x2000;
            Status = 0;
            ReadyForStart = 0x01;
            CRCData = 0;
            CRCHeader = 0;
            DatasetCounter = 0;
            WritePointer = 0;
            ReadPointer = 0;
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="_inBytes">raw received bytes</param>
        public POCKETworkHeader(byte[] _inBytes)
            : this()
        {
            if (_inBytes.Length < 32)
                throw new Exception("Not enough bytes");

            // Byte 2 is the valid flag, and only the value 1 is accepted; any other value throws
            // with that byte in hex, so 0xFF gives "Valid is 0xFF".
            if (_inBytes[2] == 1)
            {
                this.Valid = true;
                // The 16-bit fields are big-endian, high byte first: 0x10, 0x00 gives 4096.
                this.MemSize = (_inBytes[3] * 256 + _inBytes[4]);
                this.DatasetAddress = (_inBytes[5] * 256 + _inBytes[6]);
                this.MaxDatasetMemory = (_inBytes[7] * 256 + _inBytes[8]);
                this.Status = (_inBytes[9] * 256 + _inBytes[10]);
                this.ReadyForStart = (_inBytes[11]);
                this.CRCHeader = (_inBytes[12] * 256 + _inBytes[13]);
                this.CRCData = (_inBytes[14] * 256 + _inBytes[15]);
                List<byte> buffer = new List<byte>();
                buffer.AddRange(_inBytes);
                // Bytes 16–22 are a BCD timestamp converted to local time. The three counters
                // after it are 24-bit big-endian, so 00 01 00 gives 256.
                this.LastRead = BCD.ArrayToDateTime(buffer.GetRange(16, 7).ToArray()).ToLocalTime();
                this.DatasetCounter = _inBytes[23] * 65536 + _inBytes[24] * 256 + _inBytes[25];
                this.WritePointer = _inBytes[26] * 65536 + _inBytes[27] * 256 + _inBytes[28];
                this.ReadPointer = _inBytes[29] * 65536 + _inBytes[30] * 256 + _inBytes[31];
            }
            else
                throw new Exception(string.Format("Valid is 0x{0:X2} -> Not valid!", _inBytes[2]));
        }

        /// <summary>
        /// Gets the needed bytes to read
        /// </summary>
        /// <param name="_onlyNewDatasets">just wait if you don't want to read the whole memory</param>
        /// <returns>Number of bytes</returns>
        public int GetNumBytesToRead(bool _onlyNewDatasets)
        {
            // WritePointer counts the bytes written since DatasetAddress, so a full read takes all
            // of them and a new-only read takes the span after ReadPointer. A ReadPointer above
            // WritePointer gives a negative count and no reads.
            if (_onlyNewDatasets)
                return WritePointer - ReadPointer;
            else
                return WritePointer;
        }

        /// <summary>
        /// Gets the total mem size for datasets
        /// </summary>
        public int DatasetMemSize
        {
            get
            {
                // MaxDatasetMemory is counted in units of 256 bytes, less the dataset start
                // offset: 0x0200 and 0x1000 give 131072 − 4096 = 126976 bytes.
                return (MaxDatasetMemory * 256 - DatasetAddress);
            }
        }

        /// <summary>
        /// Gets the dataset part used bytes
        /// </summary>
        public int BytesUsed
        {
            get
            {
                return WritePointer;
            }
        }

        /// <summary>
        /// Gets the percentage used 0-100
        /// </summary>
        public int PercentageUsed
        {
            get
            {
                // Truncated integer percentage of WritePointer over DatasetMemSize: 31744 of
                // 126976 bytes gives 25.
                return BytesUsed * 100 / DatasetMemSize;
            }
        }

        /// <summary>
        /// Gets the needed Read-commands
        /// </summary>
        /// <param name="_onlyNewDatasets">just get the new ones</param>
        /// <param name="_intControl">Holds the interface</param>
        /// <returns>all needed commands</returns>
        public List<Command> GetReadCommands(bool _onlyNewDatasets, InterfaceControl _intControl)
        {
            List<Command> answers = new List<Command>();

            // Each command payload is the get byte, a three-byte big-endian absolute address and a
            // one-byte length.
            if (GetNumBytesToRead(_onlyNewDatasets) > 0)
            {
                List<byte> cmd = new List<byte>();
                int startAdress;

                // Set Start address
                if (_onlyNewDatasets)
                    startAdress = ReadPointer + DatasetAddress;
                else
                    startAdress = DatasetAddress;

                // Fewer than 128 bytes fit into one command; exactly 128 goes through the loop as
                // a single full block.
                if (GetNumBytesToRead(_onlyNewDatasets) < 0x80)
                {
                    // Read less than 128 bytes -> Do it in one poll
                    cmd.Add(StdParams.GET_byte);
                    cmd.Add((byte)((startAdress & 0x00FF0000) >> 16));
                    cmd.Add((byte)((startAdress & 0x0000FF00) >> 8));
                    cmd.Add((byte)(startAdress & 0x000000FF));
                    cmd.Add((byte)(GetNumBytesToRead(_onlyNewDatasets) & 0x000000FF));
                    answers.Add(new Command(CommandNames.READ_LOG, _intControl.getv4Command(0x10, Reader_CMDs.ReadWriteDataMemory, cmd.ToArray())));
                }
                else
                {
                    // read in blocks from 128 bytes

                    int bytesNeed = GetNumBytesToRead(_onlyNewDatasets);
                    // Issues 128-byte blocks, stepping the address by 0x80, then the remainder:
                    // 300 bytes from 0x1000 give 128 at 0x1000, 128 at 0x1080 and 44 at 0x1100.
                    while (bytesNeed > 0)
                    {
                        cmd.Clear();
                        // prepare address bytees
                        cmd.Add(StdParams.GET_byte);
                        cmd.Add((byte)((startAdress & 0x00FF0000) >> 16));
                        cmd.Add((byte)((startAdress & 0x0000FF00) >> 8));
                        cmd.Add((byte)(startAdress & 0x000000FF));

                        // put number of bytes to this poll
                        if (bytesNeed > 0x80)
                        {
                            cmd.Add(0x80);
                            bytesNeed -= 0x80;
                        }
                        else
                        {
                            cmd.Add((byte)(bytesNeed & 0x000000FF));
                            bytesNeed = 0;
                        }

                        // set next address
                        startAdress += 0x80;

                        // create answer
                        answers.Add(new Command(CommandNames.READ_LOG, _intControl.getv4Command(0x10, Reader_CMDs.ReadWriteDataMemory, cmd.ToArray())));
                    }
                }
            }

            // APPEND FINISH POLL
            answers.Add(new Command(CommandNames.READ_LOG_COMPLETED));

            return answers;
        }
    }
}
