/*
 * Builds MemoryEventArgs from raw memory headers of the two reader families and checks the derived
 * use figures and the status text. A POCKETmini header is a roll-over byte, two 3-byte pointers
 * and a parameter block of 19 or 32 bytes. The cases also pin which inputs throw: a not-valid
 * flag, an unsupported reader type and a header of another length.
 */
using System;

using caltatra.MPC.Events;
using Xunit;

namespace caltatra.MPC.Tests
{
    public class MemoryEventArgsTests
    {
        // roll-over byte, write and read pointer, 19 parameter bytes (last data address 0x0440, UID + Temp)
        private const string POCKETmini_HEADER = "00 000240 000040 000000 400400 3C 0A 03 05 00 00 FF03 00 00 01 01 00";

        // valid, dataset address 0x1000, max memory 0x20, last read, 16 datasets, write pointer 0x400
        private const string POCKETwork_HEADER = "0000 01 2000 1000 0020 0000 01 0000 0000 20261211093015 000010 000400 000000";

        [Fact]
        public void POCKETminiHeader_GivesMemoryUse()
        {
            // Read little-endian, the write pointer 0x400200 lies 0x200 = 512 bytes past the read
            // pointer 0x400000. That is half of the 1024 total, and 16 datasets of 32 bytes each,
            // the UID + Temp length from DatasetTests.
            MemoryEventArgs memory = new MemoryEventArgs(ReaderTypes.POCKETmini, Raw.Hex(POCKETmini_HEADER));

            Assert.Equal("Last Read: No-Info\nStatus: OK\nDatasets: 16\nPercentage used: 50\nTotal Memory: 1024", memory.ToString());
        }

        [Fact]
        public void POCKETminiHeader_With32ParameterBytesAndRollOver_IsFullAndShowsError()
        {
            string parameters = "000000 00000000000000000000000000 400400 3C 0A 03 05 00 00 FF03 05 00 00 01 00";
            // With the roll-over byte set to 01, all 1024 bytes count as used. The 64 datasets are
            // 1024 / 16, the UID-only dataset length, where the 19-byte header gave 32-byte
            // datasets. The 05 after FF03 shows as Error 0x0005.
            MemoryEventArgs memory = new MemoryEventArgs(ReaderTypes.POCKETmini, Raw.Hex("01 000240 000040 " + parameters));

            Assert.Equal(1024, memory.DatasetMemUsed);
            Assert.Equal(64, memory.DatasetsTotal);
            Assert.Equal(100, memory.PercentageUsed);
            Assert.Contains("Status: Error 0x0005", memory.ToString());
        }

        [Fact]
        public void POCKETworkHeader_GivesMemoryUseAndLastRead()
        {
            // Here the fields read big-endian. 0x1000 gives 4096 bytes of dataset memory, and the
            // write pointer 0x400 gives 1024 bytes used, so 1024 / 4096 is 25 percent. 0x10 gives
            // the 16 datasets.
            MemoryEventArgs memory = new MemoryEventArgs(ReaderTypes.POCKETwork, Raw.Hex(POCKETwork_HEADER));

            Assert.Equal(Raw.Timestamp, memory.LastRead);
            Assert.Equal(16, memory.DatasetsTotal);
            Assert.Equal(1024, memory.DatasetMemUsed);
            Assert.Equal(4096, memory.DatasetMemSize);
            Assert.Equal(25, memory.PercentageUsed);
        }

        [Fact]
        public void POCKETworkHeader_NotValid_Throws()
        {
            // POCKETwork_2017 is expected to read the same header layout as POCKETwork.
            // string.Replace changes every match, so the later 0000 01 becomes 0000 00 as well as
            // the valid flag. The message must match exactly.
            Exception error = Assert.Throws<Exception>(() => new MemoryEventArgs(ReaderTypes.POCKETwork_2017, Raw.Hex(POCKETwork_HEADER.Replace("0000 01", "0000 00"))));

            Assert.Equal("Valid is 0x00 -> Not valid!", error.Message);
        }

        [Fact]
        public void Header_OfUnsupportedReaderOrWrongLength_Throws()
        {
            // The POCKETmini parameter block is accepted at 19 and 32 bytes above, and one byte
            // more, 20, is expected to throw.
            Assert.Throws<Exception>(() => new MemoryEventArgs(ReaderTypes.NOT_SUPPORTED, Raw.Hex(POCKETwork_HEADER)));
            Assert.Throws<Exception>(() => new MemoryEventArgs(ReaderTypes.POCKETmini, Raw.Hex(POCKETmini_HEADER + "00")));
        }
    }
}
