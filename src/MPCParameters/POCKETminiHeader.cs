/*
 * Models a POCKETmini memory header: the rollover flag, big-endian write and read pointers, and a
 * block of little-endian parameters, each filled by its own setter. From these it derives the
 * dataset area size, bytes used, percentage and dataset count. It also builds a list of read
 * commands of at most 64 bytes each, which walk the circular dataset area starting at address 64
 * and are followed by a completion entry. The setters must run before any derived property or
 * GetReadCommands is used.
 */
using System;
using System.Collections.Generic;

using caltatra.DevTools.Communication.InterfaceControl;

namespace caltatra.MPC.MPCParameters
{
    /// <summary>
    /// POCKETmini memory header
    /// </summary>
    class POCKETminiHeader
    {
        public int LastAddress;
        public byte SPC_OutputFormat;
        public byte SPC_OptionFlag;
        public byte SPC_BlockAddr;
        public byte SPC_Key1Function;
        public byte SPC_Key2Function;
        public int LastDataAddress;
        public byte MaxScanTime;
        public byte LEDOnTime;
        public byte DeviceMPCTimeout;
        public byte ScanInterval;
        public byte KeyIDRed;
        public byte KeyIDBlue;
        public int SystemMask;
        public byte ErrorDetected;
        public byte OperationMode;
        public byte RepeatOption;
        public byte ModeByte;
        public int WritePointer;
        public int ReadPointer;
        public bool RollOverFlag;

        /// <summary>
        /// constructor
        /// </summary>
        public POCKETminiHeader()
        {
            // The defaults describe an empty area: LastDataAddress equals the dataset start of 64,
            // so DatasetMemSize is 0 until SetParameterBytes runs, and both pointers start at 0.
            LastAddress = 64;
            SPC_OutputFormat = 1;
            SPC_OptionFlag = 0;
            SPC_BlockAddr = 0;
            SPC_Key1Function = 0;
            SPC_Key2Function = 0;
            LastDataAddress = 64;
            MaxScanTime = 60;
            LEDOnTime = 10;
            DeviceMPCTimeout = 3;
            ScanInterval = 5;
            KeyIDRed = 0;
            KeyIDBlue = 0;
            SystemMask = 1023;
            ErrorDetected = 0;
            OperationMode = 0;
            RepeatOption = 1;
            ModeByte = 0;
            RollOverFlag = false;
        }

        /// <summary>
        /// Sets all parameter bytes
        /// </summary>
        /// <param name="_paramBytes">parameter data</param>
        public void SetParameterBytes(byte[] _paramBytes)
        {
            // Accepts a 32-byte or 19-byte block. LastAddress comes from the first three bytes,
            // little-endian. The block is then cut from the front down to its last 16 bytes, so
            // the fields below read bytes 16–31 of the long form or 3–18 of the short one. Byte 12
            // of that tail is skipped.
            if (_paramBytes.Length != 32 && _paramBytes.Length != 19)
                throw new Exception("Not enough Bytes");

            List<byte> buffer = new List<byte>();
            buffer.AddRange(_paramBytes);

            LastAddress = buffer[0] + buffer[1] * 256 + buffer[2] * 65536;

            while (buffer.Count > 16)
            {
                buffer.RemoveAt(0);
            }

            // Little-endian like LastAddress: 0x40, 0x10, 0x00 gives 64 + 16 × 256 = 4160.
            LastDataAddress = buffer[0] + buffer[1] * 256 + buffer[2] * 65536;
            MaxScanTime = buffer[3];
            LEDOnTime = buffer[4];
            DeviceMPCTimeout = buffer[5];
            ScanInterval = buffer[6];
            KeyIDRed = buffer[7];
            KeyIDBlue = buffer[8];
            SystemMask = buffer[9] + buffer[10] * 256;
            ErrorDetected = buffer[11];
            OperationMode = buffer[13];
            RepeatOption = buffer[14];
            ModeByte = buffer[15];
        }

        /// <summary>
        /// sets the pointer
        /// </summary>
        /// <param name="_pointerBytes">raw bytes</param>
        public void SetPointersBytes(byte[] _pointerBytes)
        {
            if (_pointerBytes.Length < 6)
                throw new Exception("Not enough Bytes");

            // Unlike the parameters, the pointers are big-endian: 00 04 40 gives 4 × 256 + 64 =
            // 1088.
            WritePointer = _pointerBytes[0] * 65536 + _pointerBytes[1] * 256 + _pointerBytes[2];
            ReadPointer = _pointerBytes[3] * 65536 + _pointerBytes[4] * 256 + _pointerBytes[5];
        }

        /// <summary>
        /// Sets the roll over flag
        /// </summary>
        /// <param name="_roFlag">raw byte</param>
        public void SetRollOverFlagByte(byte _roFlag)
        {
            // check rolloverflag
            if (_roFlag == 0)
                RollOverFlag = false;
            else
                RollOverFlag = true;
        }

        /// <summary>
        /// Gets the needed bytes to read
        /// </summary>
        /// <param name="_onlyNewDatasets">just wait if you don't want to read the whole memory</param>
        /// <returns>Number of bytes</returns>
        public int GetNumBytesToRead(bool _onlyNewDatasets)
        {
            // With rollover, a full read returns DatasetMemSize. A read of new data only takes the
            // wrapped span when ReadPointer is above WritePointer: LastDataAddress 4096,
            // ReadPointer 4000 and WritePointer 200 give 96 + 136 = 232; otherwise the whole area
            // is returned. Without rollover the data runs linearly from 64, or from ReadPointer
            // for new data only, up to WritePointer, and a ReadPointer beyond WritePointer gives a
            // negative count.
            if (RollOverFlag)
            {
                // rollover flag is true

                if (_onlyNewDatasets && ReadPointer > WritePointer)
                {
                    /* len total = LastDataAddress - ReadPointer + ( WritePointer - DatasetAddress )
                         *                                                    |____________________| -> Second part
                         * |__________________________________________________| -> First part
                         */
                    return LastDataAddress - ReadPointer + (WritePointer - POCKETminiConstants.DatasetAddress);
                }
                else
                    return DatasetMemSize;
            }

            // no rollover flag
            if (_onlyNewDatasets)
                return WritePointer - ReadPointer;
            else
                return WritePointer - POCKETminiConstants.DatasetAddress;
        }

        /// <summary>
        /// Gets the total mem size for datasets
        /// </summary>
        public int DatasetMemSize
        {
            get
            {
                // The area runs from DatasetAddress 64 up to LastDataAddress, so 4160 gives 4096
                // bytes.
                return (LastDataAddress - POCKETminiConstants.DatasetAddress);
            }
        }

        /// <summary>
        /// Gets the dataset part used bytes
        /// </summary>
        public int BytesUsed
        {
            get
            {
                // After a rollover every byte counts as used; otherwise the used part is the span
                // from 64 to WritePointer.
                if (RollOverFlag)
                    return DatasetMemSize;
                else
                    return WritePointer - POCKETminiConstants.DatasetAddress;
            }
        }

        /// <summary>
        /// Gets the percentage used 0-100
        /// </summary>
        public int PercentageUsed
        {
            get
            {
                // Truncated integer percentage: 1024 of 4096 bytes gives 25.
                return BytesUsed * 100 / DatasetMemSize;
            }
        }

        /// <summary>
        /// Gets the number of datasets in the memory
        /// </summary>
        public int DatasetCounter
        {
            get
            {
                // The operation mode sets the record size, 16 bytes for UID only and 32 with
                // temperature, so 1024 used bytes give 64 or 32 datasets; any other mode gives 0.
                switch (OperationMode)
                {
                    case 0:
                        return BytesUsed / POCKETminiConstants.DatasetLength_UID;
                    case 1:
                        return BytesUsed / POCKETminiConstants.DatasetLength_UID_Temp;
                    default:
                        return 0;
                }
            }
        }

        /// <summary>
        /// Gets the POCKETmini type
        /// </summary>
        /// <returns>Type or Unknown</returns>
        public POCKETminiTypes GetPOCKETminiType()
        {
            // Maps the same operation mode byte to the type enum; unrecognized modes give Unknown.
            switch (OperationMode)
            {
                case 0:
                    return POCKETminiTypes.UID;
                case 1:
                    return POCKETminiTypes.UID_Temp;
                default:
                    return POCKETminiTypes.Unknown;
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

            // Each command carries a three-byte big-endian address and a one-byte length; a count
            // of zero or less produces only the completion entry.
            if (GetNumBytesToRead(_onlyNewDatasets) > 0)
            {
                List<byte> cmd = new List<byte>();
                int startAdress;
                // With rollover, the oldest data starts at WritePointer for a full read, or at
                // ReadPointer when only the wrapped new span is wanted.
                if (RollOverFlag)
                {
                    // rollover flag set

                    int bytesNeed = GetNumBytesToRead(_onlyNewDatasets);

                    // set start address
                    if (_onlyNewDatasets && ReadPointer > WritePointer)
                        startAdress = ReadPointer;
                    else
                        startAdress = WritePointer;

                    // Loops until bytesNeed reaches zero: full 64-byte reads while they fit before
                    // LastDataAddress, a short read of the tail up to LastDataAddress, otherwise
                    // the remainder. The address always advances by 64 and wraps to 64 once it
                    // reaches LastDataAddress. Tracing 232 bytes from 4000 with an end of 4096
                    // gives 64 at 4000, 32 at 4064, then 64 at 64, 64 at 128 and 8 at 192.
                    do
                    {
                        cmd.Clear();

                        // prepare address bytees
                        cmd.Add((byte)((startAdress & 0x00FF0000) >> 16));
                        cmd.Add((byte)((startAdress & 0x0000FF00) >> 8));
                        cmd.Add((byte)(startAdress & 0x000000FF));

                        // put number of bytes to this poll
                        if (bytesNeed > 64 && startAdress + 64 <= LastDataAddress)
                        {
                            cmd.Add(64);
                            bytesNeed -= 64;
                        }
                        else if (startAdress + 64 > LastDataAddress)
                        {
                            // Taken only once per wrap: the tail is below 64 bytes, so the cast
                            // keeps its exact value, and the next address steps past the end and
                            // wraps.
                            cmd.Add((byte)((LastDataAddress - startAdress) & 0x000000FF));
                            bytesNeed -= (LastDataAddress - startAdress);
                            // nothing to check end of while since bytesNeed will not be zero (first part smaller than 64)
                        }
                        else
                        {
                            cmd.Add((byte)(bytesNeed & 0x000000FF));
                            bytesNeed = 0;
                        }

                        // set next address
                        startAdress += 0x40;

                        // Second part of rollover
                        if (startAdress >= LastDataAddress)
                            startAdress = POCKETminiConstants.DatasetAddress;

                        // create answer
                        answers.Add(new Command(CommandNames.READ_LOG, _intControl.get3000Command(0xE3, cmd.ToArray())));

                    } while (bytesNeed > 0);
                }
                else
                {
                    // Set Start address
                    // read only new datasets
                    if (_onlyNewDatasets)
                        startAdress = ReadPointer;
                    else
                        startAdress = POCKETminiConstants.DatasetAddress;// 64

                    int bytesNeed = GetNumBytesToRead(_onlyNewDatasets);

                    // Linear case: 64-byte chunks from the start address. A full read with
                    // WritePointer 200 needs 136 bytes, issued as 64 at 64, 64 at 128 and 8 at
                    // 192.
                    while (bytesNeed > 0)
                    {
                        cmd.Clear();
                        // prepare address bytees
                        cmd.Add((byte)((startAdress & 0x00FF0000) >> 16));
                        cmd.Add((byte)((startAdress & 0x0000FF00) >> 8));
                        cmd.Add((byte)(startAdress & 0x000000FF));

                        // put number of bytes to this poll
                        if (bytesNeed > 64)
                        {
                            cmd.Add(64);
                            bytesNeed -= 64;
                        }
                        else
                        {
                            cmd.Add((byte)(bytesNeed & 0x000000FF));
                            bytesNeed = 0;
                        }

                        // set next address
                        startAdress += 0x40;

                        // create answer
                        answers.Add(new Command(CommandNames.READ_LOG, _intControl.get3000Command(0xE3, cmd.ToArray())));
                    }
                }
            }

            // APPEND FINISH POLL
            answers.Add(new Command(CommandNames.READ_LOG_COMPLETED));

            return answers;
        }
    }
}
