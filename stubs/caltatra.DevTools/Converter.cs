// Stand-in for the maker's caltatra.DevTools library, written from what src/ calls.
using System;
using System.Text;

namespace caltatra.DevTools.Converter
{
    /// <summary>
    /// Converts BCD coded timestamps.
    /// </summary>
    public static class BCD
    {
        /// <summary>
        /// Converts 7 BCD bytes (century, year, month, day, hour, minute, second) into a UTC timestamp.
        /// </summary>
        /// <param name="_bcd">raw BCD bytes</param>
        /// <returns>UTC timestamp</returns>
        public static DateTime ArrayToDateTime(byte[] _bcd)
        {
            return ArrayToDateTime(_bcd, true);
        }

        /// <summary>
        /// Converts BCD bytes into a UTC timestamp.
        /// </summary>
        /// <param name="_bcd">raw BCD bytes</param>
        /// <param name="_withCentury">true: 7 bytes starting with the century; false: 6 bytes starting with the year of 20xx</param>
        /// <returns>UTC timestamp</returns>
        public static DateTime ArrayToDateTime(byte[] _bcd, bool _withCentury)
        {
            int i = _withCentury ? 1 : 0;
            int century = _withCentury ? ToInt(_bcd[0]) : 20;

            return new DateTime(century * 100 + ToInt(_bcd[i]), ToInt(_bcd[i + 1]), ToInt(_bcd[i + 2]),
                ToInt(_bcd[i + 3]), ToInt(_bcd[i + 4]), ToInt(_bcd[i + 5]), DateTimeKind.Utc);
        }

        /// <summary>
        /// Converts one BCD byte (high nibble tens, low nibble ones).
        /// </summary>
        /// <param name="_bcd">raw BCD byte</param>
        /// <returns>value 0 - 99</returns>
        private static int ToInt(byte _bcd)
        {
            if ((_bcd >> 4) > 9 || (_bcd & 0x0F) > 9)
                throw new FormatException(string.Format("0x{0:X2} is no BCD byte", _bcd));
            return (_bcd >> 4) * 10 + (_bcd & 0x0F);
        }
    }

    /// <summary>
    /// Converts ASCII bytes.
    /// </summary>
    public static class ASCII
    {
        /// <summary>
        /// Gets the ASCII text of the bytes up to the first zero byte.
        /// </summary>
        /// <param name="_data">raw bytes</param>
        /// <returns>text</returns>
        public static string FromByteArray(byte[] _data)
        {
            int end = Array.IndexOf(_data, (byte)0);
            return Encoding.ASCII.GetString(_data, 0, end < 0 ? _data.Length : end);
        }
    }

    /// <summary>
    /// Converts bytes into hex strings.
    /// </summary>
    public static class HEXString
    {
        /// <summary>
        /// Gets two upper-case hex digits a byte, joined by the separator.
        /// </summary>
        /// <param name="_data">raw bytes</param>
        /// <param name="_separator">put between two bytes</param>
        /// <returns>hex string</returns>
        public static string FromByteArray(byte[] _data, string _separator)
        {
            return string.Join(_separator, Array.ConvertAll(_data, _b => _b.ToString("X2")));
        }
    }
}
