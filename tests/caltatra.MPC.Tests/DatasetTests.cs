/*
 * Feeds raw hex reader answers to the two Dataset constructors and checks the parsed timestamp,
 * reader ID, type and entries. The constructor that takes only bytes reads a POCKETwork log, which
 * carries its own header. The one that takes a reader ID reads a POCKETmini UID dataset. The
 * constants are laid out field by field, so a case can change one field, cut bytes or add bytes
 * and then expect a stop or a throw.
 */
using System;

using caltatra.MPC.Contents;
using Xunit;

namespace caltatra.MPC.Tests
{
    public class DatasetTests
    {
        // header: type 0, timestamp, reader id 513, status, 2 entries
        private const string LOG_HEADER = "00 00 0000 20261211093015 010200 00 02 ";

        // counter, length, format, status, info length, info, data length, data
        private const string ENTRY_0 = "00 06 01 00 00 02 AABB ";
        /// <summary>
        /// The length byte counts the bytes after it. Here 8 covers format, status, info length,
        /// three info bytes, data length and one data byte, just as 6 covers ENTRY_0 with its two
        /// data bytes.
        /// </summary>
        private const string ENTRY_1 = "01 08 02 00 03 476574 01 CC";

        // UID, timestamp (yy MM dd HH mm ss), type 0
        private const string UID_DATASET = "E004010012345678 261211093015 00 00";

        [Fact]
        public void POCKETworkLog_GivesDatasetWithEntries()
        {
            Dataset dataset = new Dataset(Raw.Hex(LOG_HEADER + ENTRY_0 + ENTRY_1));

            Assert.Equal(Raw.Timestamp, dataset.Timestamp);
            Assert.Equal(513, dataset.ReaderID);
            Assert.Equal(2, dataset.EntryList.Count);
            Assert.Equal(new byte[] { 0xAA, 0xBB }, dataset.EntryList[0].Data);
            // The expected text shows counter, format and status in decimal, the three info bytes
            // as the CMD Info text, and the data as hex.
            Assert.Equal("\tCounter: 1\n\tFormat: 2\n\tStatus: 0\n\tCMD Info: Get\n\tData: CC\n", dataset.EntryList[1].ToString());
        }

        [Theory]
        [InlineData(LOG_HEADER + ENTRY_0 + "010000")]
        [InlineData("00 00 0000 20261211093015 010200 00 01 " + ENTRY_0 + ENTRY_1)]
        public void POCKETworkLog_StopsAtEntryCountOrShortRest(string _hex)
        {
            // In the first case the header promises two entries, but only three bytes follow
            // ENTRY_0, too few for another entry. In the second case the count byte is 01, so
            // ENTRY_1 is never read.
            Assert.Single(new Dataset(Raw.Hex(_hex)).EntryList);
        }

        [Theory]
        [InlineData("01" + ENTRY_1 + ENTRY_1)]
        [InlineData("00 00 0000 20261211093015 010200 00")]
        public void POCKETworkLog_WrongHeaderOrTooShort_Throws(string _hex)
        {
            // xUnit's Assert.Throws needs the exact type, so a derived exception such as
            // FormatException would fail these cases. The first case starts with 01 where the
            // header has type 0. The second case ends before the entry count byte.
            Assert.Throws<Exception>(() => new Dataset(Raw.Hex(_hex)));
        }

        [Fact]
        public void POCKETminiUID_GivesUIDEntry()
        {
            // The input is 16 bytes: an 8-byte UID, a 6-byte timestamp without century and two
            // more bytes. The test expects the same Timestamp as the 7-byte form in the log
            // header.
            Dataset dataset = new Dataset(513, Raw.Hex(UID_DATASET));

            Assert.Equal(Raw.Timestamp, dataset.Timestamp);
            Assert.Equal(513, dataset.ReaderID);
            Entry uid = Assert.Single(dataset.EntryList);
            Assert.Equal("UID", uid.CMDInfo);
            Assert.Equal(Raw.Hex("E004010012345678"), uid.Data);
        }

        [Fact]
        public void POCKETminiUIDAndTemp_AddsTemperatureEntry()
        {
            // With the last byte set to 01 the input grows to 32 bytes, adding two temperature
            // bytes and 14 zero bytes. Type becomes 1, and the temperature bytes become the second
            // entry.
            Dataset dataset = new Dataset(513, Raw.Hex("E004010012345678 261211093015 00 01 1980" + new string('0', 28)));

            Assert.Equal(1, dataset.Type);
            Assert.Equal("Temperature", dataset.EntryList[1].CMDInfo);
            Assert.Equal(new byte[] { 0x19, 0x80 }, dataset.EntryList[1].Data);
        }

        [Fact]
        public void POCKETminiUID_OtherLength_Throws()
        {
            // One byte more than the 16 of UID_DATASET is expected to throw rather than be
            // ignored.
            Assert.Throws<Exception>(() => new Dataset(513, Raw.Hex(UID_DATASET + "00")));
        }
    }
}
