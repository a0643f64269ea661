/*
 * Static helpers that classify a reader from its raw identification bytes and turn raw mode bytes
 * into text. ReaderInfoEventArgs calls them in turn: GetReaderID for the number, IsPOCKETwork and
 * then IsPOCKETmini for the type, and the mode helper that matches that type.
 */
using System;
using System.Linq;

using caltatra.MPC.Events;

namespace caltatra.MPC
{
	/// <summary>
	/// Static class that contains functions for basic reader tests.
	/// </summary>
	public static class ReaderInfo
	{
        #region ReaderID

		/// <summary>
		/// Gets the reader ID from from given CID Collection.
		/// </summary>
        /// <param name="_received">RAW CID Collection.</param>
		/// <returns>Reader ID extracted from given array.</returns>
		public static int GetReaderID(byte[] _received)
        {
            if (_received != null)
                if (_received.Length >= 8)
                {
                    // If the top two bits of byte 7 are 10, the ID is three bytes, little-endian;
                    // otherwise only bytes 0 and 1 count. For 0x10, 0x27, 0x01 this gives 75536
                    // when byte 7 is 0x80 and 10000 when byte 7 is 0x00; null or fewer than 8
                    // bytes give -1.
                    if ((_received[7] & 0xC0) == 0x80)
                        return _received[0] + _received[1] * 256 + _received[2] * 65536;
                    else
                        return _received[0] + _received[1] * 256;
                }

            return -1;
        }

        #endregion ReaderID

		#region Type

		/// <summary>
		/// Check if reader type is supported by fenvaNor.
		/// </summary>
		/// <param name="_readerTyp">Reader type to check.</param>
		/// <returns>True if the reader type is supported.</returns>
		public static bool IsReaderSupported(ReaderTypes _readerTyp)
        {
            // Only the three known models count as supported; NOT_SUPPORTED, UNKNOWN and NO_READER
            // return false.
            switch (_readerTyp)
            {
                case ReaderTypes.POCKETwork:
                case ReaderTypes.POCKETwork_2017:
                case ReaderTypes.POCKETmini:
                    return true;
                default:
                    return false;
            }
        }

		/// <summary>
		/// Check if the given data includes a POCKETwork reader id.
		/// </summary>
        /// <param name="_received">RAW CID Collection.</param>
		/// <param name="_readerType">out: detected POCKETwork type</param>
		/// <returns>True if the given data constains a POCKETwork reader id.</returns>
		public static bool IsPOCKETwork(byte[] _received, out ReaderTypes _readerType)
        {
            // The out value is UNKNOWN whenever the method returns false, including for null or
            // short input.
            _readerType = ReaderTypes.UNKNOWN;

            if (_received != null)
            {
                // check if enough bytes are there
                if (_received.Length < 8)
                    return false;

                // Byte 3 alone decides the model: 0xA8 means POCKETwork and 0xCA means
                // POCKETwork_2017.
                switch (_received[3])
                {
                    case 0xA8:
                        _readerType = ReaderTypes.POCKETwork;
                        return true;
                    case 0xCA:
                        _readerType = ReaderTypes.POCKETwork_2017;
                        return true;
                    default:
                        return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Convert Mode byte to POCKETwork working mode.
        /// </summary>
        /// <param name="_modeByte">raw mode byte</param>
        /// <returns>"SPC" or "DOC"</returns>
		public static string GetPOCKETworkMode(byte _modeByte)
        {
            // Only bit 0 matters: set means SPC, as in 0x03; clear means DOC, as in 0x02.
            if ((_modeByte & 0x01) != 0)
                return "SPC";
            return "DOC";
        }

        /// <summary>
        /// Check if the given data includes a POCKETmini reader id.
        /// </summary>
        /// <param name="_received">RAW CID Collection.</param>
		/// <returns>True if the given data constains a POCKETmini reader id.</returns>
		public static bool IsPOCKETmini(byte[] _received)
        {
            if (_received != null)
            {
                // check if enough bytes are there
                if (_received.Length < 8)
                    return false;

                // Byte 5 identifies a POCKETmini. Three values qualify; every other value, and
                // null or short input, returns false.
                switch (_received[5])
                {
                    case 0x0C:
                    case 0x0D:
                    case 0x0F:
                        return true;
                }
            }

            return false;
        }

		/// <summary>
		/// Convert Tag Mode to POCKETmini working mode.
		/// </summary>
		/// <param name="_tagMode">Mode byte (RAW).</param>
		/// <returns>Working mode string.</returns>
		public static string GetPOCKETminiOperation(byte _tagMode)
        {
            // Only modes 0 and 1 have names; these match the operation modes POCKETminiHeader uses
            // to pick its record size.
            switch (_tagMode)
            {
                case 0x00:
                    return "UID";
                case 0x01:
                    return "UID + Temp";
                default:
                    return "Unknown";
            }
        }

		/// <summary>
		/// Convert Mode Flag to POCKETmini working mode.
		/// </summary>
		/// <param name="_modeFlag">Mode flag byte (RAW).</param>
		/// <returns>Working mode string.</returns>
		public static string GetPOCKETminiMode(byte _modeFlag)
        {
            // A clear bit 0 always means DOC, whatever bit 3 holds; with bit 0 set, bit 3 chooses
            // SPC over MPC. So 0x08 gives DOC, 0x09 SPC and 0x01 MPC.
            if ((_modeFlag & 0x01) == 0)    
            {
                return "DOC";
            }
            else if ((_modeFlag & 0x08) != 0)
            {
                return "SPC";
            }
            return "MPC";
        }

        #endregion Type
    }
}
