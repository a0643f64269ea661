/*
 * Gives the tests their input bytes and their expected timestamp.
 */
using System;

namespace caltatra.MPC.Tests
{
    /// <summary>
    /// Raw reader answers for the tests.
    /// </summary>
    internal static class Raw
    {
        /// <summary>
        /// The timestamp 20 26 12 11 09 30 15 (BCD) as the library gives it back: local time.
        /// </summary>
        public static readonly DateTime Timestamp = new DateTime(2026, 12, 11, 9, 30, 15, DateTimeKind.Utc).ToLocalTime();

        /// <summary>
        /// Converts a hex string that may hold spaces into bytes.
        /// </summary>
        /// <param name="_hex">hex string</param>
        /// <returns>bytes</returns>
        public static byte[] Hex(string _hex)
        {
            // Spaces are dropped so the constants can be grouped by field. Convert.FromHexString
            // throws FormatException on an odd digit count or a non-hex character.
            return Convert.FromHexString(_hex.Replace(" ", ""));
        }
    }
}
