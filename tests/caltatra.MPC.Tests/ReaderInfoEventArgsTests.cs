/*
 * Builds ReaderInfoEventArgs from a raw CID answer, optionally with battery, mode and script-name
 * bytes, and checks the decoded type, reader ID, battery level, mode and script name. The CID
 * alone decides type and ID, and mode is read per reader type. Missing battery bytes give UNKNOWN,
 * and missing name bytes give an empty name.
 */
using System;

using caltatra.MPC.Events;
using Xunit;

namespace caltatra.MPC.Tests
{
    public class ReaderInfoEventArgsTests
    {
        private const string POCKETwork_CID = "01 02 03 A8 00 00 00 00";

        [Fact]
        public void ReaderStatus_IsDecodedFromTheRawAnswers()
        {
            // The name bytes end in zeros that do not appear in the expected text, and mode 0x01
            // on a POCKETwork reads as SPC.
            ReaderInfoEventArgs info = new ReaderInfoEventArgs(Raw.Hex(POCKETwork_CID), Raw.Hex("00 CC 00 00"), 0x01, Raw.Hex("54 45 53 54 00 00"));

            Assert.Equal("Reader Type: POCKETwork\nReader ID: 513\nCurrent mode: SPC\nBattery: PERFECT\nFunction Name: TEST", info.ToString());
        }

        /// <summary>
        /// Across these CIDs only the zero-based bytes 3, 5 and 7 differ. The ID is the first bytes
        /// read little-endian: 0x0201 = 513, but for POCKETwork_2017 three bytes are read, giving
        /// 0x030201 = 197121.
        /// </summary>
        [Theory]
        [InlineData(POCKETwork_CID, ReaderTypes.POCKETwork, 513)]
        [InlineData("01 02 03 CA 00 00 00 80", ReaderTypes.POCKETwork_2017, 197121)]
        [InlineData("01 02 03 00 00 0F 00 C0", ReaderTypes.POCKETmini, 513)]
        [InlineData("01 02 03 00 00 0E 00 00", ReaderTypes.NOT_SUPPORTED, 513)]
        public void Identify_TypeAndReaderID(string _cid, ReaderTypes _type, int _readerID)
        {
            ReaderInfoEventArgs info = new ReaderInfoEventArgs(Raw.Hex(_cid));

            Assert.Equal(_type, info.Type);
            Assert.Equal(_readerID, info.ReaderID);
        }

        [Fact]
        public void Identify_FewerThanEightBytes_Throws()
        {
            // Seven bytes, one short of the eight-byte CIDs that the other cases use.
            Assert.Throws<Exception>(() => new ReaderInfoEventArgs(Raw.Hex("01 02 03 A8 00 00 00")));
        }

        /// <summary>
        /// A nonzero first byte gives UNKNOWN even with the CC that reads as PERFECT elsewhere. A
        /// five-byte answer is accepted too, and null battery bytes give UNKNOWN.
        /// </summary>
        [Theory]
        [InlineData("09 CC 00 00", "UNKNOWN")]
        [InlineData("00 80 00 00", "LOW")]
        [InlineData("00 04 2D 03 E8", "GOOD")]
        [InlineData(null, "UNKNOWN")]
        public void Battery_FromFourOrFiveBytes(string _battery, string _status)
        {
            byte[] battery = _battery == null ? null : Raw.Hex(_battery);

            Assert.Equal(_status, new ReaderInfoEventArgs(Raw.Hex(POCKETwork_CID), battery).BatteryStatus);
        }

        /// <summary>
        /// Mode bytes map per type. A POCKETwork reads 0x00 as DOC. The reader with 0C in byte 5
        /// reads 0x00, 0x09 and 0x01 as DOC, SPC and MPC. An unsupported reader gives an empty
        /// mode.
        /// </summary>
        [Theory]
        [InlineData(POCKETwork_CID, 0x00, "DOC")]
        [InlineData("01 02 03 00 00 0C 00 00", 0x00, "DOC")]
        [InlineData("01 02 03 00 00 0C 00 00", 0x09, "SPC")]
        [InlineData("01 02 03 00 00 0C 00 00", 0x01, "MPC")]
        [InlineData("01 02 03 00 00 0E 00 00", 0x01, "")]
        public void Mode_PerReaderType_AndNoScriptLeavesNameEmpty(string _cid, byte _mode, string _expected)
        {
            ReaderInfoEventArgs info = new ReaderInfoEventArgs(Raw.Hex(_cid), null, _mode, null);

            Assert.Equal(_expected, info.Mode);
            Assert.Equal("", info.ScriptName);
        }
    }
}
